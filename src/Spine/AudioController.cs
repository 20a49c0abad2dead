/*
 * Plays four interface clips as one-shots through one AudioSource. Awake stores the waking
 * instance in the static Instance, so it stays null until one activates and afterwards points at
 * the latest.
 */
using UnityEngine;

namespace Spine
{
    public class AudioController : MonoBehaviour
    {
        public static AudioController Instance;
        public AudioSource audioSource;
        public AudioClip clipButton, clipError, clipWin, clipLose;

        private void Awake()
        {
            Instance = this;
        }

        public void SoundButtonAll()
        {
            audioSource.PlayOneShot(clipButton);
        }

        public void SoundError()
        {
            audioSource.PlayOneShot(clipError);
        }

        public void SoundWin()
        {
            audioSource.PlayOneShot(clipWin);
        }

        public void SoundLose()
        {
            audioSource.PlayOneShot(clipLose);
        }
    }
}
