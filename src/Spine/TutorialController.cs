using UnityEngine;

namespace Spine
{
    /// <summary>
    /// The tutorial hand.
    /// </summary>
    public class TutorialController : MonoBehaviour
    {
        public GameObject _target;
    }
}
