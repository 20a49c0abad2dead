/*
 * Holds the whole game state in public static fields that start at a new player's values and last
 * for the run, since nothing here resets them. Program.SetField writes any of them from a
 * Name=value argument, converting ints and bools and splitting int arrays on commas.
 * Program.Snapshot reads every one after each step, printing arrays item by item and the enemy
 * list as a count. The level arrays hold one entry per item. DataInstace lists each stage's waves
 * as Enemy prefab ids, which Scenes.Battle registers for ids 0 to 28.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    /// <summary>
    /// The game's shared state, with a new player's values.
    /// </summary>
    public static class GameManager
    {
        //  player
        public static int stage = 0;
        public static int key_stage = 0;
        /// <summary>
        /// Starts at 1 because ExpMaxlevelPlayer is indexed by level - 1: level 1 reads index 0,
        /// which is 300, and level 2 reads 600.
        /// </summary>
        public static int levelPlayer = 1;
        public static int Exp = 0;
        /// <summary>
        /// Program.Battle treats a battle as the tutorial when this is 0 and stage is below 80, and
        /// calls StartInstanceStage1 three seconds in.
        /// </summary>
        public static int Tutorial = 0;
        public static int idZodiac = -1;
        /// <summary>
        /// Scenes.Battle registers Pet/idPet only when this is 0 or more, so the starting -1 leaves
        /// no pet prefab; idZodiac also starts at -1, unlike the equip fields.
        /// </summary>
        public static int idPet = -1;
        public static int equipWeapon = 0;
        public static int equipGun = 0;
        public static int equipSkin = 0;
        /// <summary>
        /// Plain ints that start at 0 and can be set from the command line, e.g. totalCoin=500.
        /// </summary>
        public static int totalCoin = 0;
        public static int totalGem = 0;
        public static int countEnemy = 0;
        public static int ExpSpecial = 0;
        /// <summary>
        /// Six entries, matching the six WeaponLevel texts Scenes.Upgrade builds and the six rows
        /// of nameSpriteWeapon. With five names per row, the tier level / 5 stays in range for
        /// levels 0 to 24; level 12, for example, gives tier 2. A command-line value replaces the
        /// array, so levelWeapon=1,2 leaves only two entries.
        /// </summary>
        public static int[] levelWeapon = new int[6];
        /// <summary>
        /// Six gun levels, one per GunLevel text in the upgrade scene.
        /// </summary>
        public static int[] levelGun = new int[6];
        /// <summary>
        /// Eight skin levels, one per SkinLevel text in the upgrade scene.
        /// </summary>
        public static int[] levelSkin = new int[8];
        public static int[] levelTalentDef = new int[8];
        /// <summary>
        /// Ten mission entries, with three daily ones below. Snapshot prints each array
        /// comma-joined, such as 0,0,0 for the daily one.
        /// </summary>
        public static int[] progressMission = new int[10];
        public static int[] progressMissionDaily = new int[3];

        //  settings, ads and rating
        public static int key_music = 1;
        /// <summary>The bought "no ads" flag: 1 when the player has paid to remove ads.</summary>
        public static int isShowAds = 0;
        public static int rate = 0;
        public static int countAds = 0;

        //  battle
        public static bool isMSGamePlay = false;
        /// <summary>
        /// While true, Program.Battle stops hitting enemies even if timeScale is above zero.
        /// </summary>
        public static bool isStop = false;
        public static bool isDmg = false;
        public static bool isCrazy = false;
        public static bool isLion = false;
        public static bool isCR = false;
        public static bool isZodiac = false;
        /// <summary>
        /// The battle tallies below start at 0 and are not reset here between battles.
        /// </summary>
        public static int coinDrop = 0;
        public static int gemDrop = 0;
        public static int numberDmgCombo = 0;
        public static int BonusGift = 0;
        /// <summary>
        /// Scenes.Skill adds each enemy of its scene here directly, and Program.Battle hits every
        /// entry once per second through a copy. Snapshot prints the list only as a count, such as
        /// "3 items", so additions and removals show as that count changing.
        /// </summary>
        public static List<GameObject> AllEnemy = new List<GameObject>();

        /// <summary>
        /// Waves of enemy ids for stages 0-79: DataInstace[stage][wave][n] is the prefab Enemy/id.
        /// </summary>
        public static int[][][] DataInstace = {
        new int[][]{ new int[]{0, 1}, new int[]{1, 2, 0} },
        new int[][]{ new int[]{0, 1, 2}, new int[]{1, 2, 0, 1}, new int[]{2, 0} },
        new int[][]{ new int[]{0, 1, 2, 0}, new int[]{1, 2}, new int[]{2, 0, 1}, new int[]{0, 1, 2, 0} },
        new int[][]{ new int[]{0, 1}, new int[]{1, 2, 0} },
        new int[][]{ new int[]{0, 1, 2}, new int[]{1, 2, 0, 1}, new int[]{2, 0} },
        new int[][]{ new int[]{0, 1, 2, 0}, new int[]{1, 2}, new int[]{2, 0, 1}, new int[]{0, 1, 2, 0} },
        new int[][]{ new int[]{0, 1}, new int[]{1, 2, 0} },
        new int[][]{ new int[]{0, 1, 2}, new int[]{1, 2, 0, 1}, new int[]{2, 0} },
        new int[][]{ new int[]{0, 1, 2, 0}, new int[]{1, 2}, new int[]{2, 0, 1}, new int[]{0, 1, 2, 0} },
        new int[][]{ new int[]{0, 1}, new int[]{1, 2, 0} },
        new int[][]{ new int[]{2, 3, 4}, new int[]{3, 4, 2, 3}, new int[]{4, 2} },
        new int[][]{ new int[]{2, 3, 4, 2}, new int[]{3, 4}, new int[]{4, 2, 3}, new int[]{2, 3, 4, 2} },
        new int[][]{ new int[]{2, 3}, new int[]{3, 4, 2} },
        new int[][]{ new int[]{2, 3, 4}, new int[]{3, 4, 2, 3}, new int[]{4, 2} },
        new int[][]{ new int[]{2, 3, 4, 2}, new int[]{3, 4}, new int[]{4, 2, 3}, new int[]{2, 3, 4, 2} },
        new int[][]{ new int[]{2, 3}, new int[]{3, 4, 2} },
        new int[][]{ new int[]{2, 3, 4}, new int[]{3, 4, 2, 3}, new int[]{4, 2} },
        new int[][]{ new int[]{2, 3, 4, 2}, new int[]{3, 4}, new int[]{4, 2, 3}, new int[]{2, 3, 4, 2} },
        new int[][]{ new int[]{2, 3}, new int[]{3, 4, 2} },
        new int[][]{ new int[]{2, 3, 4}, new int[]{3, 4, 2, 3}, new int[]{4, 2} },
        new int[][]{ new int[]{4, 5, 6, 4}, new int[]{5, 6}, new int[]{6, 4, 5}, new int[]{4, 5, 6, 4} },
        new int[][]{ new int[]{4, 5}, new int[]{5, 6, 4} },
        new int[][]{ new int[]{4, 5, 6}, new int[]{5, 6, 4, 5}, new int[]{6, 4} },
        new int[][]{ new int[]{4, 5, 6, 4}, new int[]{5, 6}, new int[]{6, 4, 5}, new int[]{4, 5, 6, 4} },
        new int[][]{ new int[]{4, 5}, new int[]{5, 6, 4} },
        new int[][]{ new int[]{4, 5, 6}, new int[]{5, 6, 4, 5}, new int[]{6, 4} },
        new int[][]{ new int[]{4, 5, 6, 4}, new int[]{5, 6}, new int[]{6, 4, 5}, new int[]{4, 5, 6, 4} },
        new int[][]{ new int[]{4, 5}, new int[]{5, 6, 4} },
        new int[][]{ new int[]{4, 5, 6}, new int[]{5, 6, 4, 5}, new int[]{6, 4} },
        new int[][]{ new int[]{4, 5, 6, 4}, new int[]{5, 6}, new int[]{6, 4, 5}, new int[]{4, 5, 6, 4} },
        new int[][]{ new int[]{6, 7}, new int[]{7, 8, 6} },
        new int[][]{ new int[]{6, 7, 8}, new int[]{7, 8, 6, 7}, new int[]{8, 6} },
        new int[][]{ new int[]{6, 7, 8, 6}, new int[]{7, 8}, new int[]{8, 6, 7}, new int[]{6, 7, 8, 6} },
        new int[][]{ new int[]{6, 7}, new int[]{7, 8, 6} },
        new int[][]{ new int[]{6, 7, 8}, new int[]{7, 8, 6, 7}, new int[]{8, 6} },
        new int[][]{ new int[]{6, 7, 8, 6}, new int[]{7, 8}, new int[]{8, 6, 7}, new int[]{6, 7, 8, 6} },
        new int[][]{ new int[]{6, 7}, new int[]{7, 8, 6} },
        new int[][]{ new int[]{6, 7, 8}, new int[]{7, 8, 6, 7}, new int[]{8, 6} },
        new int[][]{ new int[]{6, 7, 8, 6}, new int[]{7, 8}, new int[]{8, 6, 7}, new int[]{6, 7, 8, 6} },
        new int[][]{ new int[]{6, 7}, new int[]{7, 8, 6} },
        new int[][]{ new int[]{8, 9, 10}, new int[]{9, 10, 8, 9}, new int[]{10, 8} },
        new int[][]{ new int[]{8, 9, 10, 8}, new int[]{9, 10}, new int[]{10, 8, 9}, new int[]{8, 9, 10, 8} },
        new int[][]{ new int[]{8, 9}, new int[]{9, 10, 8} },
        new int[][]{ new int[]{8, 9, 10}, new int[]{9, 10, 8, 9}, new int[]{10, 8} },
        new int[][]{ new int[]{8, 9, 10, 8}, new int[]{9, 10}, new int[]{10, 8, 9}, new int[]{8, 9, 10, 8} },
        new int[][]{ new int[]{8, 9}, new int[]{9, 10, 8} },
        new int[][]{ new int[]{8, 9, 10}, new int[]{9, 10, 8, 9}, new int[]{10, 8} },
        new int[][]{ new int[]{8, 9, 10, 8}, new int[]{9, 10}, new int[]{10, 8, 9}, new int[]{8, 9, 10, 8} },
        new int[][]{ new int[]{8, 9}, new int[]{9, 10, 8} },
        new int[][]{ new int[]{8, 9, 10}, new int[]{9, 10, 8, 9}, new int[]{10, 8} },
        new int[][]{ new int[]{10, 11, 12, 10}, new int[]{11, 12}, new int[]{12, 10, 11}, new int[]{10, 11, 12, 10} },
        new int[][]{ new int[]{10, 11}, new int[]{11, 12, 10} },
        new int[][]{ new int[]{10, 11, 12}, new int[]{11, 12, 10, 11}, new int[]{12, 10} },
        new int[][]{ new int[]{10, 11, 12, 10}, new int[]{11, 12}, new int[]{12, 10, 11}, new int[]{10, 11, 12, 10} },
        new int[][]{ new int[]{10, 11}, new int[]{11, 12, 10} },
        new int[][]{ new int[]{10, 11, 12}, new int[]{11, 12, 10, 11}, new int[]{12, 10} },
        new int[][]{ new int[]{10, 11, 12, 10}, new int[]{11, 12}, new int[]{12, 10, 11}, new int[]{10, 11, 12, 10} },
        new int[][]{ new int[]{10, 11}, new int[]{11, 12, 10} },
        new int[][]{ new int[]{10, 11, 12}, new int[]{11, 12, 10, 11}, new int[]{12, 10} },
        new int[][]{ new int[]{10, 11, 12, 10}, new int[]{11, 12}, new int[]{12, 10, 11}, new int[]{10, 11, 12, 10} },
        new int[][]{ new int[]{12, 13}, new int[]{13, 14, 12} },
        new int[][]{ new int[]{12, 13, 14}, new int[]{13, 14, 12, 13}, new int[]{14, 12} },
        new int[][]{ new int[]{12, 13, 14, 12}, new int[]{13, 14}, new int[]{14, 12, 13}, new int[]{12, 13, 14, 12} },
        new int[][]{ new int[]{12, 13}, new int[]{13, 14, 12} },
        new int[][]{ new int[]{12, 13, 14}, new int[]{13, 14, 12, 13}, new int[]{14, 12} },
        new int[][]{ new int[]{12, 13, 14, 12}, new int[]{13, 14}, new int[]{14, 12, 13}, new int[]{12, 13, 14, 12} },
        new int[][]{ new int[]{12, 13}, new int[]{13, 14, 12} },
        new int[][]{ new int[]{12, 13, 14}, new int[]{13, 14, 12, 13}, new int[]{14, 12} },
        new int[][]{ new int[]{12, 13, 14, 12}, new int[]{13, 14}, new int[]{14, 12, 13}, new int[]{12, 13, 14, 12} },
        new int[][]{ new int[]{12, 13}, new int[]{13, 14, 12} },
        new int[][]{ new int[]{14, 15, 16}, new int[]{15, 16, 14, 15}, new int[]{16, 14} },
        new int[][]{ new int[]{14, 15, 16, 14}, new int[]{15, 16}, new int[]{16, 14, 15}, new int[]{14, 15, 16, 14} },
        new int[][]{ new int[]{14, 15}, new int[]{15, 16, 14} },
        new int[][]{ new int[]{14, 15, 16}, new int[]{15, 16, 14, 15}, new int[]{16, 14} },
        new int[][]{ new int[]{14, 15, 16, 14}, new int[]{15, 16}, new int[]{16, 14, 15}, new int[]{14, 15, 16, 14} },
        new int[][]{ new int[]{14, 15}, new int[]{15, 16, 14} },
        new int[][]{ new int[]{14, 15, 16}, new int[]{15, 16, 14, 15}, new int[]{16, 14} },
        new int[][]{ new int[]{14, 15, 16, 14}, new int[]{15, 16}, new int[]{16, 14, 15}, new int[]{14, 15, 16, 14} },
        new int[][]{ new int[]{14, 15}, new int[]{15, 16, 14} },
        new int[][]{ new int[]{14, 15, 16}, new int[]{15, 16, 14, 15}, new int[]{16, 14} },
        };

        /// <summary>
        /// Exp needed to finish each level from 1 to 79, indexed by level - 1.
        /// </summary>
        public static int[] ExpMaxlevelPlayer = { 300, 600, 1100, 1800, 2700, 3800, 5100, 6600, 8300, 10200, 12300, 14600, 17100, 19800, 22700, 25800, 29100, 32600, 36300, 40200, 44300, 48600, 53100, 57800, 62700, 67800, 73100, 78600, 84300, 90200, 96300, 102600, 109100, 115800, 122700, 129800, 137100, 144600, 152300, 160200, 168300, 176600, 185100, 193800, 202700, 211800, 221100, 230600, 240300, 250200, 260300, 270600, 281100, 291800, 302700, 313800, 325100, 336600, 348300, 360200, 372300, 384600, 397100, 409800, 422700, 435800, 449100, 462600, 476300, 490200, 504300, 518600, 533100, 547800, 562700, 577800, 593100, 608600, 624300 };

        /// <summary>
        /// Weapon art by tier (level / 5), one row per weapon.
        /// </summary>
        public static string[][] nameSpriteWeapon = {
        new string[]{ "knife-1", "knife-2", "knife-3", "knife-4", "knife-5" },
        new string[]{ "axe-1", "axe-2", "axe-3", "axe-4", "axe-5" },
        new string[]{ "sword-1", "sword-2", "sword-3", "sword-4", "sword-5" },
        new string[]{ "hammer-1", "hammer-2", "hammer-3", "hammer-4", "hammer-5" },
        new string[]{ "spear-1", "spear-2", "spear-3", "spear-4", "spear-5" },
        new string[]{ "scythe-1", "scythe-2", "scythe-3", "scythe-4", "scythe-5" },
        };
    }
}
