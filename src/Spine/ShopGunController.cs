using UnityEngine;

namespace Spine
{
    public class ShopGunController : ShopController
    {
        public GameObject shopSkin;

        public void SetAgainInfo(int id)
        {
            SetLevelLabel(id, GameManager.levelGun[id]);
        }

        public void SetEquipGun(int id)
        {
            GameManager.equipGun = id;
        }

        /// <summary>
        /// Tutorial step 3 ends with the gun shop: step 4 shows the skin shop.
        /// </summary>
        public void StartTutorialSkin()
        {
            GameManager.Tutorial = 4;
            shopSkin.SetActive(true);
        }
    }
}
