/*
 * Runs a pop-up dialog that lets the player buy, and then level up, one weapon, gun or skin,
 * chosen by the public type and idWp fields before Start runs. Start scales the board in and calls
 * one of three SetUpgrade methods, which fill the price, level labels, stat texts and icons from
 * GameManager levels and Data tables. OnclickUpgrade pays in gems or coins from the GameManager
 * totals using the private price tables. SetWeapon, SetGun or SetSkin then raise the stored level,
 * ask the shop controller on the Upgrade object to refresh, and either redraw the dialog or
 * destroy it at the level cap. Closing scales the board out, may start the next tutorial step when
 * the tween completes, and then destroys the dialog.
 */
using DG.Tweening;
using UnityEngine;

namespace Spine
{
    /// <summary>
    /// type, idWp and Upgrade must be set before Start. idWp must be a valid row for the chosen
    /// type: 0–5 for weapons and guns, 0–7 for skins, matching the row counts of the price and
    /// sprite-name arrays below.
    /// </summary>
    public class DialogUpgradeController : MonoBehaviour
    {
        /// <summary>
        /// Root of the visible panel; Start and OnclickClose tween its scale between 0.1 and full
        /// size.
        /// </summary>
        public Transform board;
        /// <summary>
        /// Active only when the item is already owned (level above zero), so a current/next pair is
        /// shown; it is hidden for the first purchase.
        /// </summary>
        public GameObject Next;
        /// <summary>
        /// Tutorial pointer created by tutorial1 during early tutorial steps. It is moved onto the
        /// close button after an upgrade click and destroyed on close; outside the tutorial it
        /// stays null.
        /// </summary>
        private GameObject tu;

        /// <summary>
        /// Its sprite switches between Btn_green for a first purchase and Btn_blue for upgrades,
        /// and the tutorial pointer is first parented to it.
        /// </summary>
        public tk2dSprite btnUpgrade;
        public tk2dSprite SpriteItemNow;
        public tk2dSprite SpriteItemAfter;
        public tk2dSprite FrameItemNow;
        public tk2dSprite FrameItemAfter;
        public tk2dSprite spriteCoinAndGem;
        /// <summary>
        /// Stat icons, four per side. Slot 3 is the variable slot whose icon depends on item type
        /// and idWp; slots 0–2 come from the fixed three- or four-name arrays.
        /// </summary>
        public tk2dSprite[] spriteInfoNow, spriteInfoAfter;

        public tk2dTextMesh textMeshUpgrade, textMeshPrice, textMeshLevelNow, textMeshLevelAfter;
        public tk2dTextMesh[] textMeshInfoNow, textMeshInfoAfter;
        public BoxCollider btnclose;
        /// <summary>
        /// Row index into the price tables and the Data stat tables, used by all three item types.
        /// </summary>
        public int idWp;
        public int type;/// 0 wp 1 gun 2skin
        /// <summary>
        /// Object carrying the shop controller for the current type (ShopWeaponController,
        /// ShopGunController or ShopSkinController); the component is looked up with GetComponent
        /// on each use.
        /// </summary>
        public GameObject Upgrade;

        //  setting
        private int[][] priceWp = {
        new int[]{ 0, 1200, 2000, 3600, 25, 5700, 7500, 10000, 13000, 40, 16500, 20200, 24400, 28800, 55, 37200, 48600, 62300, 80000, 75},
        new int[]{140, 2500, 3700, 4800, 43, 6000, 8200, 10500, 13700, 65, 16500, 23300, 27800, 31800, 81, 38700, 51000, 64800, 75600, 115},
        new int[]{350, 3800, 5700, 8600, 80, 13000, 15500, 17000, 21000, 105, 27500, 35500, 46400, 52600, 150, 75000, 98600, 115500, 135000, 235},
        new int[]{750, 5300, 8200, 12500, 145, 16500, 19400, 24800, 32000, 187, 37800, 45700, 52900, 58500, 265, 88700, 120200, 162100, 185000, 365},
        new int[]{1350, 8400, 13900, 17500, 215, 22600, 27400, 35500, 42400, 295, 60000, 79800, 85000, 96200, 376, 126500, 169300, 190300, 235000, 530},
        new int[]{2000, 12400, 19800, 27200, 320, 36400, 48400, 63500, 74000, 420, 86600, 109800, 124400, 150700, 550, 181600, 218400, 271600, 375000, 750},
        };
        /// <summary>
        /// Same layout as priceWp: one row per gun id and one column per current level 0–19, read
        /// as priceGun[idWp][levelGun[idWp]]. OnclickUpgrade charges a column in gems when the
        /// level is 0 or when level+1 is a multiple of 5 (columns 0, 4, 9, 14, 19), and in coins
        /// otherwise. Those gem columns hold much smaller values than their neighbours.
        /// </summary>
        private int[][] priceGun = {
        new int[]{ 0, 1100, 1300, 2300, 20, 3200, 5000, 6500, 8500, 35, 12000, 13400, 18500, 20000, 54, 24300, 28600, 33900, 41900, 70},
        new int[]{100, 1500, 2800, 4000, 32, 5800, 7500, 9600, 13500, 45, 15500, 18500, 22800, 28500, 78, 32700, 43000, 60800, 74600, 135},
        new int[]{250, 2800, 4700, 6800, 62, 8400, 11300, 13500, 18500, 97, 23500, 30500, 42400, 56600, 125, 61000, 83000, 95500, 116000, 165},
        new int[]{520, 5000, 7400, 10500, 105, 13500, 15400, 20900, 28000, 175, 35800, 43700, 49900, 53500, 235, 81700, 100200, 132100, 165000, 320},
        new int[]{1170, 7500, 11000, 15500, 145, 19600, 24400, 32000, 39400, 190, 48000, 56800, 68000, 79200, 285, 98500, 135300, 170300, 210000, 480},
        new int[]{1600, 10400, 17000, 24200, 206, 32500, 41500, 50400, 61200, 315, 73900, 87000, 101900, 118100, 435, 159200, 204400, 248600, 320000, 600},
    };
        /// <summary>
        /// One row per skin id and ten columns for levels 0–9. Only column 0 is paid in gems; every
        /// later level is paid in coins.
        /// </summary>
        private int[][] priceSkin =
    {
        new int[]{120, 1500, 3800, 6400, 9400, 12800, 18400, 23800, 29800, 36000 },
      new int[]{ 225, 2500, 4200, 7000, 10000, 13800, 19000, 26900, 36800, 48000 },
      new int[]{ 380, 4000, 6000, 9000, 12600, 17500, 24000, 34800, 45600, 60000 },
      new int[]{ 630, 7000, 9500, 14000, 19500, 25800, 34000, 46500, 62000, 80000 },
      new int[]{ 950, 11500, 15000, 19500, 27000, 37600, 49200, 66600, 84600, 110000 },
      new int[]{ 1380, 16000, 20000, 25600, 35200, 48800, 69400, 92800, 120700, 160000 },
      new int[]{ 1750, 24000, 30500, 40400, 58000, 75500, 95500, 135800, 182400, 220000 },
      new int[]{ 2100, 36000, 48000, 62700, 80900, 116300, 149200, 200000, 250000, 320000 }
    };

        /// <summary>
        /// Frame sprite per tier, indexed by level/5. With levels kept below 20 the index reaches
        /// at most 4. Skins always use entry 0.
        /// </summary>
        private string[] nameFrame = { "khung-1", "khung-2", "khung-3", "khung-4", "khung-5", "khung-5" };
        /// <summary>
        /// One gun sprite per idWp. The gun picture does not change with level; only its frame
        /// does.
        /// </summary>
        private string[] nameSpriteGun = { "pistol", "mp5", "shootgun", "sniper", "laze", "phao" };
        /// <summary>
        /// One skin sprite per idWp; its eight entries line up with the eight priceSkin rows.
        /// </summary>
        private string[] nameSpriteSkin = { "iron", "hittle", "uncle Ho", "daxua", "santa", "hentai", "songoku", "sparta" };
        /// <summary>
        /// Icons for weapon stat slots 0–2, in the same order as the damage, crit chance and attack
        /// speed texts filled below.
        /// </summary>
        private string[] nameSprite3IconInfoWp = { "attack", "crit", "att speed" };
        private string[] nameSprite3IconInfoSkin = { "attack", "heath", "dodge" };
        private string[] nameSprite4IconInfoGun = { "attack", "crit", "att speed", "numberbullet" };
        /// <summary>
        /// Icon for a weapon's fourth stat slot, indexed by idWp. For idWp 0 the slot shows None
        /// with a transparent icon and SetSprite is not called, so entry 0 is never drawn.
        /// </summary>
        private string[] nameSpriteLastIconInfoWp = { "attack", "stun", "slow", "fire", "ice", "stun" };
        /// <summary>
        /// Icon for a skin's fourth stat slot, indexed by idWp. It pairs with Data.specialSkin for
        /// ids above 0 and with showatkspeedShop for id 0.
        /// </summary>
        private string[] nameSpriteLastIconInfoSkin = { "att speed", "crit", "heath", "heath", "crit", "attack", "attack", "heath" };
        /// <summary>
        /// Fourth-slot values shown only for skin 0. The current side reads index level-1 and the
        /// next side reads index level, so the ten entries cover displayed levels 1–10.
        /// </summary>
        private float[] showatkspeedShop = { 0.1f, 0.1f, 0.1f, 0.2f, 0.2f, 0.3f, 0.3f, 0.4f, 0.4f, 0.5f };

        /// <summary>
        /// Runs once after the spawner has set type and idWp. The board starts at a tenth of its
        /// size and grows to full size over half a second with an OutBack ease. A type outside 0–2
        /// fills nothing.
        /// </summary>
        private void Start()
        {
            board.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            board.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
            if (type == 0)
            {
                SetUpgradeWeapon();
            }
            else if (type == 1)
            {
                SetUpgradeGun();
            }
            else if (type == 2)
            {
                SetUpgradeSkin();
            }
            // Tutorial steps below 3 attach the pointer to the upgrade button.
            if (GameManager.Tutorial < 3) { tutorial1(); }
        }

        /// <summary>
        /// Loads the Tutorial prefab from Resources and parents it under the upgrade button at a
        /// local z offset of -2 and unit scale. Its TutorialController receives this dialog as its
        /// target.
        /// </summary>
        private void tutorial1()
        {
            tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
            tu.transform.parent = btnUpgrade.gameObject.transform;
            tu.transform.localPosition = new Vector3(0.0f, 0.0f, -2.0f);
            tu.transform.localScale = Vector3.one;
            tu.GetComponent<TutorialController>()._target = gameObject;
        }

        /// <summary>
        /// Disabling the close collider first blocks a second click while the half-second shrink
        /// tween runs. Delete is called only when that tween completes, while the tutorial pointer
        /// is destroyed immediately.
        /// </summary>
        public void OnclickClose()
        {
            AudioController.Instance.SoundButtonAll();
            btnclose.enabled = false;
            board.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.5f).SetEase(Ease.InBack).OnComplete(Delete);
            if (tu != null)
            {
                Destroy(tu);
            }
        }

        /// <summary>
        /// Completion callback of the close tween. At tutorial step 2 it starts the weapon shop's
        /// gun tutorial, and at step 3 the gun shop's skin tutorial, before destroying the dialog.
        /// Upgrade must carry the matching controller at those steps.
        /// </summary>
        private void Delete()
        {
            if (GameManager.Tutorial == 2)
            {
                Upgrade.GetComponent<ShopWeaponController>().StartTutorialGun();
            }
            else if (GameManager.Tutorial == 3)
            {
                Upgrade.GetComponent<ShopGunController>().StartTutorialSkin();
            }
            Destroy(gameObject);
        }

        /// <summary>
        /// Every branch follows one pattern. It checks the level cap and picks gems or coins by
        /// level. It then either pays, advances the level and counts mission progress, or plays the
        /// error sound and calls the shop controller's ChangeGem or ChangeCoin. The price is read
        /// before the level rises, so it matches the price shown on the dialog.
        /// </summary>
        public void OnclickUpgrade()//nang cap, mua,...
        {
            AudioController.Instance.SoundButtonAll();
            if (type == 0)
            {
                // At level 20 or above the click only plays the button sound and runs the tutorial
                // step at the end.
                if (GameManager.levelWeapon[idWp] < 20)
                {
                    // Gems are charged at level 0 and at levels 4, 9, 14 and 19. Example: at level
                    // 9, (9+1)%5 is 0, so priceWp[idWp][9] is taken from totalGem.
                    if ((GameManager.levelWeapon[idWp] + 1) % 5 == 0 || GameManager.levelWeapon[idWp] == 0)
                    {
                        if (GameManager.totalGem >= priceWp[idWp][GameManager.levelWeapon[idWp]])
                        {
                            GameManager.totalGem -= priceWp[idWp][GameManager.levelWeapon[idWp]];
                            // The effect burst is skipped on the first purchase, so it appears
                            // only when going from one owned level to the next.
                            if (GameManager.levelWeapon[idWp] > 0)
                            { InstanceEffBtn(); }
                            // SetWeapon raises the level and redraws, so the checks after this
                            // call see the new value.
                            SetWeapon();
                            // After SetWeapon the level is at least 1, so this holds only for the
                            // purchase that took it from 0 to 1, which equips the newly bought
                            // weapon.
                            if (GameManager.levelWeapon[idWp] < 2)
                            {
                                Upgrade.GetComponent<ShopWeaponController>().SetEquipWeapon(idWp);
                            }
                            // progressMission[9] rises by one on each successful purchase or
                            // upgrade, for all three item types.
                            GameManager.progressMission[9] += 1;
                        }
                        else
                        {
                            AudioController.Instance.SoundError();
                            Upgrade.GetComponent<ShopWeaponController>().ChangeGem();
                        }
                    }
                    else
                    {
                        // Coin branch for every level that is not a first purchase or a
                        // multiple-of-5 step.
                        if (GameManager.totalCoin >= priceWp[idWp][GameManager.levelWeapon[idWp]])
                        {
                            GameManager.totalCoin -= priceWp[idWp][GameManager.levelWeapon[idWp]];
                            InstanceEffBtn();
                            SetWeapon();
                            GameManager.progressMission[9] += 1;
                        }
                        else
                        {
                            AudioController.Instance.SoundError();
                            Upgrade.GetComponent<ShopWeaponController>().ChangeCoin();
                        }
                    }
                }
            }
            else if (type == 1)
            {
                // Same flow as weapons, using levelGun, priceGun and the gun shop controller.
                if (GameManager.levelGun[idWp] < 20)
                {
                    if ((GameManager.levelGun[idWp] + 1) % 5 == 0 || GameManager.levelGun[idWp] == 0)
                    {
                        if (GameManager.totalGem >= priceGun[idWp][GameManager.levelGun[idWp]])
                        {
                            GameManager.totalGem -= priceGun[idWp][GameManager.levelGun[idWp]];
                            if (GameManager.levelGun[idWp] > 0)
                            { InstanceEffBtn(); }
                            SetGun();
                            if (GameManager.levelGun[idWp] < 2)
                            {
                                Upgrade.GetComponent<ShopGunController>().SetEquipGun(idWp);
                            }
                            GameManager.progressMission[9] += 1;
                        }
                        else
                        {
                            AudioController.Instance.SoundError();
                            Upgrade.GetComponent<ShopGunController>().ChangeGem();
                        }
                    }
                    else
                    {
                        if (GameManager.totalCoin >= priceGun[idWp][GameManager.levelGun[idWp]])
                        {
                            GameManager.totalCoin -= priceGun[idWp][GameManager.levelGun[idWp]];
                            InstanceEffBtn();
                            SetGun();
                            GameManager.progressMission[9] += 1;
                        }
                        else
                        {
                            AudioController.Instance.SoundError();
                            Upgrade.GetComponent<ShopGunController>().ChangeCoin();
                        }
                    }
                }
            }
            else
            {
                // Skins cap at 10. Only the first purchase costs gems, and it equips the skin
                // through the shop; later levels cost coins and show the effect burst.
                if (GameManager.levelSkin[idWp] < 10)
                {
                    if (GameManager.levelSkin[idWp] == 0)
                    {
                        if (GameManager.totalGem >= priceSkin[idWp][GameManager.levelSkin[idWp]])
                        {
                            GameManager.totalGem -= priceSkin[idWp][GameManager.levelSkin[idWp]];
                            SetSkin();
                            // Runs only in the level-0 branch, so every newly bought skin is
                            // applied at once with no further level check.
                            Upgrade.GetComponent<ShopSkinController>().SetSkin(idWp);
                            GameManager.progressMission[9] += 1;
                        }
                        else
                        {
                            AudioController.Instance.SoundError();
                            Upgrade.GetComponent<ShopSkinController>().ChangeGem();
                        }
                    }
                    else
                    {
                        if (GameManager.totalCoin >= priceSkin[idWp][GameManager.levelSkin[idWp]])
                        {
                            GameManager.totalCoin -= priceSkin[idWp][GameManager.levelSkin[idWp]];
                            InstanceEffBtn();
                            SetSkin();
                            GameManager.progressMission[9] += 1;
                        }
                        else
                        {
                            AudioController.Instance.SoundError();
                            Upgrade.GetComponent<ShopSkinController>().ChangeCoin();
                        }
                    }
                }
            }
            // During tutorial steps below 4, the pointer moves from the upgrade button to the
            // close button after any click, paid or not.
            if (GameManager.Tutorial < 4 && tu != null)
            {
                tu.transform.parent = btnclose.gameObject.transform;
                tu.transform.localPosition = new Vector3(0.0f, 0.0f, -2.0f);
            }
        }

        /// <summary>
        /// Raises the stored level before calling SetAgainInfo, so the shop refreshes with the new
        /// value. At the cap of 10 the dialog is destroyed instead of redrawn, because
        /// SetUpgradeSkin would index column 10 of the ten-column priceSkin row. Destroy takes
        /// effect at frame end, so the caller's remaining steps still run.
        /// </summary>
        private void SetSkin()
        {
            GameManager.levelSkin[idWp]++;
            Upgrade.GetComponent<ShopSkinController>().SetAgainInfo(idWp);
            if (GameManager.levelSkin[idWp] == 10)
            {
                Destroy(gameObject);
            }
            else
            {
                SetUpgradeSkin();
            }
        }

        /// <summary>
        /// Same order as SetSkin, with a cap of 20. priceWp rows hold columns 0–19, so the dialog
        /// is destroyed rather than redrawn at 20.
        /// </summary>
        private void SetWeapon()
        {
            GameManager.levelWeapon[idWp]++;
            Upgrade.GetComponent<ShopWeaponController>().SetAgainInfo(idWp);
            if (GameManager.levelWeapon[idWp] == 20)
            {
                Destroy(gameObject);
            }
            else
            {
                SetUpgradeWeapon();
            }
        }

        /// <summary>
        /// Gun counterpart of SetWeapon, with the same cap of 20 and the same deferred Destroy.
        /// </summary>
        private void SetGun()
        {
            GameManager.levelGun[idWp]++;
            Upgrade.GetComponent<ShopGunController>().SetAgainInfo(idWp);
            if (GameManager.levelGun[idWp] == 20)
            {
                Destroy(gameObject);
            }
            else
            {
                SetUpgradeGun();
            }
        }

        /// <summary>
        /// Fills the dialog for the current weapon level. At level 0 only the current side is
        /// shown: it is centred, shows column-0 stats labelled Lv.1, and has a green Buy button
        /// with a gem icon. Above level 0 both sides are shown and the current frame shifts left.
        /// The button reads Evolve with a gem icon when the next level is a multiple of 5, and
        /// Upgrade with a coin icon otherwise.
        /// </summary>
        private void SetUpgradeWeapon()
        {
            textMeshPrice.text = priceWp[idWp][GameManager.levelWeapon[idWp]].ToString();
            textMeshPrice.Commit();
            if (GameManager.levelWeapon[idWp] == 0)
            {
                Next.SetActive(false);
                FrameItemNow.gameObject.transform.localPosition = new Vector3(0.0f, 1.4f, 0.0f);
                FrameItemNow.SetSprite(nameFrame[0]);
                SpriteItemNow.SetSprite(GameManager.nameSpriteWeapon[idWp][0]);
                textMeshLevelNow.text = "Lv.1";
                textMeshLevelNow.Commit();
                textMeshInfoNow[0].text = Data.damageWp[idWp][0].ToString();
                textMeshInfoNow[1].text = Data.critchanceWp[idWp][0].ToString() + "%";
                textMeshInfoNow[2].text = Data.atkSpeedWpShop[idWp][0].ToString();
                // Weapon 0 has no fourth stat, so its text reads None and its icon is made fully
                // transparent rather than deactivated.
                if (idWp == 0)
                {
                    textMeshInfoNow[3].text = "None";
                    spriteInfoNow[3].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                }
                else
                {
                    textMeshInfoNow[3].text = Data.EffChanceWp[idWp][0].ToString() + "%";
                    spriteInfoNow[3].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                    spriteInfoNow[3].SetSprite(nameSpriteLastIconInfoWp[idWp]);
                }
                for (int i = 0; i < nameSprite3IconInfoWp.Length; i++)
                {
                    spriteInfoNow[i].SetSprite(nameSprite3IconInfoWp[i]);
                }
                btnUpgrade.SetSprite("Btn_green");
                textMeshUpgrade.text = "Buy";
                textMeshUpgrade.Commit();
                spriteCoinAndGem.SetSprite("gem");
            }
            else
            {
                Next.SetActive(true);
                FrameItemNow.gameObject.transform.localPosition = new Vector3(-1.5f, 1.4f, 0.0f);
                SetTextInfoWeapon();
                // Tier of each side: i comes from the current level and j from the next. Example:
                // level 4 gives i = 0 and j = 1, so the Evolve view shows the tier-1 sprite and
                // frame on the after side; level 7 gives i = j = 1.
                int i = GameManager.levelWeapon[idWp] / 5, j = (GameManager.levelWeapon[idWp] + 1) / 5;
                SpriteItemNow.SetSprite(GameManager.nameSpriteWeapon[idWp][i]);
                FrameItemNow.SetSprite(nameFrame[i]);

                SpriteItemAfter.SetSprite(GameManager.nameSpriteWeapon[idWp][j]);
                FrameItemAfter.SetSprite(nameFrame[j]);
                btnUpgrade.SetSprite("Btn_blue");
                if ((GameManager.levelWeapon[idWp] + 1) % 5 == 0)
                {
                    textMeshUpgrade.text = "Evolve";
                    spriteCoinAndGem.SetSprite("gem");
                }
                else
                {
                    textMeshUpgrade.text = "Upgrade";
                    spriteCoinAndGem.SetSprite("coin copy");
                }
                textMeshUpgrade.Commit();
            }
        }

        /// <summary>
        /// Stat tables are zero-based by displayed level: column level-1 holds the current stats
        /// and column level holds the next stats. Example: at level 3 the current side reads column
        /// 2 labelled Lv.3, and the after side reads column 3 labelled Lv.4. Callers reach this
        /// only with level at least 1.
        /// </summary>
        private void SetTextInfoWeapon()
        {
            textMeshLevelNow.text = "Lv." + GameManager.levelWeapon[idWp].ToString();
            textMeshLevelNow.Commit();
            textMeshLevelAfter.text = "Lv." + (GameManager.levelWeapon[idWp] + 1).ToString();
            textMeshLevelAfter.Commit();
            textMeshInfoNow[0].text = Data.damageWp[idWp][GameManager.levelWeapon[idWp] - 1].ToString();
            textMeshInfoNow[1].text = Data.critchanceWp[idWp][GameManager.levelWeapon[idWp] - 1].ToString() + "%";
            textMeshInfoNow[2].text = Data.atkSpeedWpShop[idWp][GameManager.levelWeapon[idWp] - 1].ToString();

            textMeshInfoAfter[0].text = Data.damageWp[idWp][GameManager.levelWeapon[idWp]].ToString();
            textMeshInfoAfter[1].text = Data.critchanceWp[idWp][GameManager.levelWeapon[idWp]].ToString() + "%";
            textMeshInfoAfter[2].text = Data.atkSpeedWpShop[idWp][GameManager.levelWeapon[idWp]].ToString();
            if (idWp == 0)
            {
                textMeshInfoNow[3].text = textMeshInfoAfter[3].text = "None";
                // The chained assignment hides the fourth icon on both sides at once.
                spriteInfoNow[3].color = spriteInfoAfter[3].color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
            }
            else
            {
                textMeshInfoNow[3].text = Data.EffChanceWp[idWp][GameManager.levelWeapon[idWp] - 1].ToString() + "%";
                textMeshInfoAfter[3].text = Data.EffChanceWp[idWp][GameManager.levelWeapon[idWp]].ToString() + "%";
                spriteInfoNow[3].color = spriteInfoAfter[3].color = new Color(1.0f, 1.0f, 1.0f, 1.0f);

                spriteInfoNow[3].SetSprite(nameSpriteLastIconInfoWp[idWp]);
                spriteInfoAfter[3].SetSprite(nameSpriteLastIconInfoWp[idWp]);
            }
            for (int i = 0; i < nameSprite3IconInfoWp.Length; i++)
            {
                spriteInfoNow[i].SetSprite(nameSprite3IconInfoWp[i]);
                spriteInfoAfter[i].SetSprite(nameSprite3IconInfoWp[i]);
            }
        }

        //  set upgrade
        private void SetUpgradeGun()
        {
            // Gun counterpart of SetUpgradeWeapon. The sprite comes from nameSpriteGun and is the
            // same on both sides; only the tier frame differs. The fourth slot always shows bullet
            // count.
            textMeshPrice.text = priceGun[idWp][GameManager.levelGun[idWp]].ToString();
            textMeshPrice.Commit();
            if (GameManager.levelGun[idWp] == 0)
            {
                Next.SetActive(false);

                FrameItemNow.gameObject.transform.localPosition = new Vector3(0.0f, 1.4f, 0.0f);
                FrameItemNow.SetSprite(nameFrame[0]);
                SpriteItemNow.SetSprite(nameSpriteGun[idWp]);
                textMeshLevelNow.text = "Lv.1";
                textMeshLevelNow.Commit();
                textMeshInfoNow[0].text = Data.damageGun[idWp][0].ToString();
                textMeshInfoNow[1].text = Data.critchanceGun[idWp][0].ToString() + "%";
                textMeshInfoNow[2].text = Data.atkSpeedGunShop[idWp][0].ToString();
                textMeshInfoNow[3].text = Data.numberBulletGun[idWp][0].ToString();
                for (int i = 0; i < nameSprite4IconInfoGun.Length; i++)
                {
                    spriteInfoNow[i].SetSprite(nameSprite4IconInfoGun[i]);
                }
                btnUpgrade.SetSprite("Btn_green");
                textMeshUpgrade.text = "Buy";
                textMeshUpgrade.Commit();
                spriteCoinAndGem.SetSprite("gem");
            }

            else
            {
                Next.SetActive(true);
                FrameItemNow.gameObject.transform.localPosition = new Vector3(-1.5f, 1.4f, 0.0f);
                SetTextInfoGun();
                SpriteItemNow.SetSprite(nameSpriteGun[idWp]);
                SpriteItemAfter.SetSprite(nameSpriteGun[idWp]);
                // Same tier rule as weapons, but used only for the frames.
                int i = GameManager.levelGun[idWp] / 5, j = (GameManager.levelGun[idWp] + 1) / 5;
                FrameItemNow.SetSprite(nameFrame[i]);
                FrameItemAfter.SetSprite(nameFrame[j]);
                btnUpgrade.SetSprite("Btn_blue");
                if ((GameManager.levelGun[idWp] + 1) % 5 == 0)
                {
                    textMeshUpgrade.text = "Evolve";
                    spriteCoinAndGem.SetSprite("gem");
                }
                else
                {
                    textMeshUpgrade.text = "Upgrade";
                    spriteCoinAndGem.SetSprite("coin copy");
                }
                textMeshUpgrade.Commit();
            }
        }

        /// <summary>
        /// Same column rule as SetTextInfoWeapon (level-1 for now, level for next), with four stat
        /// tables and the fixed four gun icons on both sides.
        /// </summary>
        private void SetTextInfoGun()
        {
            textMeshLevelNow.text = "Lv." + GameManager.levelGun[idWp].ToString();
            textMeshLevelNow.Commit();
            textMeshLevelAfter.text = "Lv." + (GameManager.levelGun[idWp] + 1).ToString();
            textMeshLevelAfter.Commit();
            textMeshInfoNow[0].text = Data.damageGun[idWp][GameManager.levelGun[idWp] - 1].ToString();
            textMeshInfoNow[1].text = Data.critchanceGun[idWp][GameManager.levelGun[idWp] - 1].ToString() + "%";
            textMeshInfoNow[2].text = Data.atkSpeedGunShop[idWp][GameManager.levelGun[idWp] - 1].ToString();
            textMeshInfoNow[3].text = Data.numberBulletGun[idWp][GameManager.levelGun[idWp] - 1].ToString();

            textMeshInfoAfter[0].text = Data.damageGun[idWp][GameManager.levelGun[idWp]].ToString();
            textMeshInfoAfter[1].text = Data.critchanceGun[idWp][GameManager.levelGun[idWp]].ToString() + "%";
            textMeshInfoAfter[2].text = Data.atkSpeedGunShop[idWp][GameManager.levelGun[idWp]].ToString();
            textMeshInfoAfter[3].text = Data.numberBulletGun[idWp][GameManager.levelGun[idWp]].ToString();
            for (int i = 0; i < nameSprite4IconInfoGun.Length; i++)
            {
                spriteInfoNow[i].SetSprite(nameSprite4IconInfoGun[i]);
                spriteInfoAfter[i].SetSprite(nameSprite4IconInfoGun[i]);
            }
        }

        /// <summary>
        /// Skins use the base frame at every level and never show Evolve. FrameItemAfter is not set
        /// here, so it keeps its current sprite.
        /// </summary>
        private void SetUpgradeSkin()
        {
            textMeshPrice.text = priceSkin[idWp][GameManager.levelSkin[idWp]].ToString();
            textMeshPrice.Commit();
            FrameItemNow.SetSprite(nameFrame[0]);
            if (GameManager.levelSkin[idWp] == 0)
            {
                Next.SetActive(false);
                FrameItemNow.gameObject.transform.localPosition = new Vector3(0.0f, 1.4f, 0.0f);
                SpriteItemNow.SetSprite(nameSpriteSkin[idWp]);
                textMeshLevelNow.text = "Lv.1";
                textMeshLevelNow.Commit();
                textMeshInfoNow[0].text = Data.damageSkin[idWp][0].ToString();
                textMeshInfoNow[1].text = Data.hpSkin[idWp][0].ToString();
                textMeshInfoNow[2].text = Data.dodgeSkin[idWp][0].ToString() + "%";
                // Skin 0 takes its fourth value from showatkspeedShop instead of Data.specialSkin.
                if (idWp != 0)
                {
                    textMeshInfoNow[3].text = Data.specialSkin[idWp][0].ToString() + "%";
                }
                else
                {
                    // Entry 0 is 0.1f, shown as 0.1%.
                    textMeshInfoNow[3].text = showatkspeedShop[0].ToString() + "%";
                }

                for (int i = 0; i < nameSprite3IconInfoSkin.Length; i++)
                {
                    spriteInfoNow[i].SetSprite(nameSprite3IconInfoSkin[i]);
                }
                // The fourth icon is set from idWp for every skin, including skin 0, unlike weapon
                // 0, whose fourth icon is transparent.
                spriteInfoNow[3].SetSprite(nameSpriteLastIconInfoSkin[idWp]);
                btnUpgrade.SetSprite("Btn_green");
                textMeshUpgrade.text = "Buy";
                textMeshUpgrade.Commit();
                spriteCoinAndGem.SetSprite("gem");
            }
            else
            {
                Next.SetActive(true);
                FrameItemNow.gameObject.transform.localPosition = new Vector3(-1.5f, 1.4f, 0.0f);
                SpriteItemNow.SetSprite(nameSpriteSkin[idWp]);
                SpriteItemAfter.SetSprite(nameSpriteSkin[idWp]);
                SetTextInfoSkin();
                btnUpgrade.SetSprite("Btn_blue");
                textMeshUpgrade.text = "Upgrade";
                spriteCoinAndGem.SetSprite("coin copy");
                textMeshUpgrade.Commit();
            }
        }

        /// <summary>
        /// Same now/next column rule as the weapon version. Levels 1–9 reach this method, so the
        /// after side reads at most column 9.
        /// </summary>
        private void SetTextInfoSkin()
        {
            textMeshLevelNow.text = "Lv." + GameManager.levelSkin[idWp].ToString();
            textMeshLevelNow.Commit();
            textMeshLevelAfter.text = "Lv." + (GameManager.levelSkin[idWp] + 1).ToString();
            textMeshLevelAfter.Commit();
            textMeshInfoNow[0].text = Data.damageSkin[idWp][GameManager.levelSkin[idWp] - 1].ToString();
            textMeshInfoNow[1].text = Data.hpSkin[idWp][GameManager.levelSkin[idWp] - 1].ToString();
            textMeshInfoNow[2].text = Data.dodgeSkin[idWp][GameManager.levelSkin[idWp] - 1].ToString() + "%";
            if (idWp != 0)
            {
                textMeshInfoNow[3].text = Data.specialSkin[idWp][GameManager.levelSkin[idWp] - 1].ToString() + "%";
            }
            else
            {
                // Skin 0 example: at level 3 the current side shows showatkspeedShop[2] = 0.1 and
                // the after side shows showatkspeedShop[3] = 0.2, both without a percent sign.
                textMeshInfoNow[3].text = showatkspeedShop[GameManager.levelSkin[idWp] - 1].ToString();
            }
            textMeshInfoAfter[0].text = Data.damageSkin[idWp][GameManager.levelSkin[idWp]].ToString();
            textMeshInfoAfter[1].text = Data.hpSkin[idWp][GameManager.levelSkin[idWp]].ToString();
            textMeshInfoAfter[2].text = Data.dodgeSkin[idWp][GameManager.levelSkin[idWp]].ToString() + "%";
            if (idWp != 0)
            {
                textMeshInfoAfter[3].text = Data.specialSkin[idWp][GameManager.levelSkin[idWp]].ToString() + "%";
            }
            else
            {
                textMeshInfoAfter[3].text = showatkspeedShop[GameManager.levelSkin[idWp]].ToString();
            }

            for (int i = 0; i < nameSprite3IconInfoSkin.Length; i++)
            {
                spriteInfoNow[i].SetSprite(nameSprite3IconInfoSkin[i]);
                spriteInfoAfter[i].SetSprite(nameSprite3IconInfoSkin[i]);
            }
            spriteInfoNow[3].SetSprite(nameSpriteLastIconInfoSkin[idWp]);
            spriteInfoAfter[3].SetSprite(nameSpriteLastIconInfoSkin[idWp]);
        }

        /// <summary>
        /// Spawns two Eff/EffBtn instances from Resources, one at the centre of each item frame,
        /// parented there so they move with the dialog. The local tu is separate from the field of
        /// the same name, so the tutorial pointer is left untouched.
        /// </summary>
        private void InstanceEffBtn()
        {
            GameObject tu = Instantiate(Resources.Load("Eff/EffBtn")) as GameObject;
            tu.transform.parent = FrameItemNow.transform;
            tu.transform.localPosition = Vector3.zero;
            tu = Instantiate(Resources.Load("Eff/EffBtn")) as GameObject;
            tu.transform.parent = FrameItemAfter.transform;
            tu.transform.localPosition = Vector3.zero;
        }
    }
}
