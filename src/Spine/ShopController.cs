using UnityEngine;

namespace Spine
{
    /// <summary>
    /// What the weapon, gun and skin shops on the Upgrade object share: the "Lv.N" label of each
    /// item in their list, and the shop's gem and coin prompts.
    /// </summary>
    public class ShopController : MonoBehaviour
    {
        public tk2dTextMesh[] textMeshLevel;
        public GameObject gemPrompt, coinPrompt;

        protected void SetLevelLabel(int id, int level)
        {
            textMeshLevel[id].text = "Lv." + level;
            textMeshLevel[id].Commit();
        }

        public void ChangeGem()
        {
            gemPrompt.SetActive(true);
        }

        public void ChangeCoin()
        {
            coinPrompt.SetActive(true);
        }
    }
}
