using UnityEngine;

namespace Spine
{
    public class PlayerController : MonoBehaviour
    {
        /// <summary>
        /// Shows the level-up effect on the player.
        /// </summary>
        public void LevelUp()
        {
            GameObject eff = Instantiate(Resources.Load("Eff/EffLevelUp")) as GameObject;
            eff.transform.parent = transform;
            eff.transform.localPosition = Vector3.zero;
        }
    }
}
