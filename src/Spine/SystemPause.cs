/*
 * Resumes a paused battle: OnclickResume plays the button sound, sets Time.timeScale back to 1,
 * shows the joystick again and destroys this pause object.
 */
using UnityEngine;

namespace Spine
{
    /// <summary>
    /// The pause screen over a battle.
    /// </summary>
    public class SystemPause : MonoBehaviour
    {
        public int crStage;
        public GameObject _UIGamePlay;

        private void OnclickResume()
        {
            AudioController.Instance.SoundButtonAll();
            Time.timeScale = 1f;
            _UIGamePlay.GetComponent<UIGamePlayController>().ShowJoytick();
            Destroy(gameObject);
        }
    }
}
