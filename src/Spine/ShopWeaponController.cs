using UnityEngine;

namespace Spine
{
    public class ShopWeaponController : ShopController
    {
        public GameObject shopGun;

        public void SetAgainInfo(int id)
        {
            SetLevelLabel(id, GameManager.levelWeapon[id]);
        }

        public void SetEquipWeapon(int id)
        {
            GameManager.equipWeapon = id;
        }

        /// <summary>
        /// Tutorial step 2 ends with the weapon shop: step 3 shows the gun shop.
        /// </summary>
        public void StartTutorialGun()
        {
            GameManager.Tutorial = 3;
            shopGun.SetActive(true);
        }
    }
}
