/*
 * Labels a skin with its GameManager.levelSkin entry and stores the equipped skin id in
 * GameManager.equipSkin.
 */
namespace Spine
{
    public class ShopSkinController : ShopController
    {
        public void SetAgainInfo(int id)
        {
            SetLevelLabel(id, GameManager.levelSkin[id]);
        }

        public void SetSkin(int id)
        {
            GameManager.equipSkin = id;
        }
    }
}
