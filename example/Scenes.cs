/*
 * Builds scenes as plain object trees. Node makes a named object at its parent's origin, Part adds
 * one component to a new node, and Root and Prefab make inactive roots; Prefab also registers its
 * object with Host.Asset under a path. Each public method registers the prefabs its scene loads,
 * builds the scene root and wires the controller's fields to the nodes it made. It then returns
 * the controller with the root still inactive, and the prefabs stay inactive throughout. Nothing
 * here removes earlier registrations, and Skill adds its enemies to GameManager.AllEnemy without
 * clearing it first.
 */
using System;
using System.Linq;
using PathologicalGames;
using Spine;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// Builds each scene and its prefabs out of the game's classes, as the Unity editor holds them. A
/// scene's root is returned inactive with its fields set; activating it starts the scene.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A null parent makes a root. Zeroing the local position puts a child at its parent's origin,
    /// which places each Body collider at its enemy's x.
    /// </summary>
    public static GameObject Node(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        return go;
    }

    public static T Part<T>(string name, Transform parent) where T : Component, new()
    {
        return Node(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Names the parts name0 to name(count-1), e.g. "WeaponLevel0" to "WeaponLevel5" for a count of
    /// 6.
    /// </summary>
    private static T[] Parts<T>(string name, Transform parent, int count) where T : Component, new()
    {
        return Enumerable.Range(0, count).Select(i => Part<T>(name + i, parent)).ToArray();
    }

    /// <summary>
    /// Starts inactive, so no component's Awake or OnEnable runs until Program.Start activates it.
    /// </summary>
    private static GameObject Root(string name)
    {
        GameObject go = Node(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// The object's name swaps '/' for a space, so "Enemy/3" is named "Enemy 3" while Host.Asset
    /// gets the full path. The optional build adds components before the object is registered.
    /// </summary>
    private static GameObject Prefab(string path, Action<GameObject> build = null)
    {
        GameObject go = Root(path.Replace('/', ' '));
        if (build != null)
        {
            build(go);
        }
        Host.Asset(go, path);
        return go;
    }

    /// <summary>
    /// AudioController.Awake sets its Instance only once the parent is activated with the scene;
    /// the four clips carry only their names.
    /// </summary>
    private static void Audio(Transform parent)
    {
        var audio = Part<AudioController>("AudioController", parent);
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.clipButton = new AudioClip { name = "button" };
        audio.clipError = new AudioClip { name = "error" };
        audio.clipWin = new AudioClip { name = "win" };
        audio.clipLose = new AudioClip { name = "lose" };
    }

    /// <summary>
    /// The win and lose screens share this layout: a stage text and a kill text directly under the
    /// screen.
    /// </summary>
    private static void ResultScreen(SystemWinController screen)
    {
        screen.textMeshStage = Part<tk2dTextMesh>("Stage", screen.transform);
        screen.textMeshKill = Part<tk2dTextMesh>("Kill", screen.transform);
    }

    /// <summary>The battle screen, with the prefabs it loads. Enemies 21-28 are the bosses.</summary>
    public static UIGamePlayController Battle()
    {
        for (int i = 0; i <= 5; i++)
        {
            Prefab("BG/" + i);
            Prefab("Platform/" + i);
        }
        // Registers Enemy/0 through Enemy/28; id copies i so each build lambda sees its own pass's
        // value.
        for (int i = 0; i <= 28; i++)
        {
            int id = i;
            Prefab("Enemy/" + id, go =>
            {
                var enemy = go.AddComponent<EnemyController>();
                // Regular enemies have 100 + 10 x id hp (id 5: 150, id 20: 300) and bosses 600 +
                // 100 x (id - 21) (id 21: 600, id 28: 1300); coins are 5 + id.
                enemy.hp = id < 21 ? 100 + 10 * id : 600 + 100 * (id - 21);
                enemy.damage = 10;
                enemy.coin = 5 + id;
            });
        }
        // With a new player's idPet of -1, no pet prefab is registered.
        if (GameManager.idPet >= 0)
        {
            Prefab("Pet/" + GameManager.idPet);
        }
        Prefab("Eff/EffLevelUp");
        Prefab("UIGamePlay/systemPause", go => go.AddComponent<SystemPause>());
        Prefab("UIGamePlay/SystemWin", go => ResultScreen(go.AddComponent<SystemWinController>()));
        Prefab("UIGamePlay/SystemLose", go => ResultScreen(go.AddComponent<SystemLoseController>()));

        GameObject root = Root("UIGamePlay");
        Transform t = root.transform;
        root.AddComponent<SpawnPool>();
        var ui = root.AddComponent<UIGamePlayController>();
        Audio(t);
        ui.pointMid = Node("pointMid", t).transform;
        ui.pointInstanceBG = Node("pointBG", t).transform;
        ui.pointInstancePlatform = Node("pointPlatform", t).transform;
        ui.textMeshStage = Part<tk2dTextMesh>("Stage", t);
        ui.textMeshWave = Part<tk2dTextMesh>("Wave", t);
        ui.textMeshMaxWave = Part<tk2dTextMesh>("MaxWave", t);
        ui.Player = Part<PlayerController>("Player", t).gameObject;
        ui.Player.transform.position = new Vector3(-4f, -2f, 0f);
        ui.systemJoytick = Node("Joystick", t);
        ui.btnPause = Node("BtnPause", t);
        ui.clipExp = Part<tk2dClippedSprite>("ExpBar", t);
        // The experience bar starts with a ClipRect y of -1, which Snapshot prints as "clip y -1".
        ui.clipExp.ClipRect = new Rect(0f, -1f, 1f, 1f);
        ui.clipSpecial = Part<tk2dClippedSprite>("SpecialBar", t);
        ui.AudioGamePlay = Part<AudioSource>("Music", t);
        ui.AudioClipClip = new[] { "music0", "music1", "music2" }.Select(n => new AudioClip { name = n }).ToArray();
        // BtnSpecial carries a BoxCollider, and the zodiac sprites and both particle renderers are
        // built under its transform.
        ui.BtnSpecial = Part<BoxCollider>("BtnSpecial", t).gameObject;
        Transform special = ui.BtnSpecial.transform;
        ui.spriteZodiac = Part<tk2dSprite>("Zodiac", special);
        ui.spriteZodiaceff = Part<tk2dSprite>("ZodiacEff", special);
        ui.particle = Part<ParticleSystemRenderer>("Particle", special);
        ui.particleButtonZodiac = Part<ParticleSystemRenderer>("ParticleButton", special);
        ui.mat = new[] { "leo", "taurus", "gemini", "cancer" }.Select(n => new Material { name = n }).ToArray();
        return ui;
    }

    /// <summary>
    /// The shop object (Upgrade, with its weapon, gun and skin lists and prompts) and the upgrade
    /// dialog for item id of kind type (0 weapon, 1 gun, 2 skin).
    /// </summary>
    public static DialogUpgradeController Upgrade(int type, int id)
    {
        Prefab("Tutorial", go => go.AddComponent<TutorialController>());
        Prefab("Eff/EffBtn");
        GameObject shop = Node("Upgrade");
        Transform s = shop.transform;
        Audio(s);
        // Both prompts and the gun and skin shops start inactive, so Snapshot shows them as
        // "inactive" until code turns them on.
        GameObject gem = Node("GemPrompt", s), coin = Node("CoinPrompt", s), shopGun = Node("ShopGun", s), shopSkin = Node("ShopSkin", s);
        gem.SetActive(false);
        coin.SetActive(false);
        shopGun.SetActive(false);
        shopSkin.SetActive(false);
        // All three shop lists live on the one Upgrade object. Their level text counts of 6, 6 and
        // 8 match GameManager.levelWeapon, levelGun and levelSkin.
        var weapons = shop.AddComponent<ShopWeaponController>();
        var guns = shop.AddComponent<ShopGunController>();
        var skins = shop.AddComponent<ShopSkinController>();
        weapons.textMeshLevel = Parts<tk2dTextMesh>("WeaponLevel", s, 6);
        guns.textMeshLevel = Parts<tk2dTextMesh>("GunLevel", s, 6);
        skins.textMeshLevel = Parts<tk2dTextMesh>("SkinLevel", s, 8);
        foreach (ShopController list in new ShopController[] { weapons, guns, skins })
        {
            list.gemPrompt = gem;
            list.coinPrompt = coin;
        }
        // The weapon list links to the gun shop and the gun list to the skin shop.
        weapons.shopGun = shopGun;
        guns.shopSkin = shopSkin;

        GameObject root = Root("DialogUpgrade");
        var d = root.AddComponent<DialogUpgradeController>();
        d.type = type;
        d.idWp = id;
        d.Upgrade = shop;
        Transform b = d.board = Node("Board", root.transform).transform;
        // The "after" parts sit under Next, so deactivating Next hides the whole next-level column
        // at once.
        d.Next = Node("Next", b);
        d.FrameItemNow = Part<tk2dSprite>("FrameNow", b);
        d.FrameItemAfter = Part<tk2dSprite>("FrameAfter", d.Next.transform);
        d.SpriteItemNow = Part<tk2dSprite>("ItemNow", d.FrameItemNow.transform);
        d.SpriteItemAfter = Part<tk2dSprite>("ItemAfter", d.FrameItemAfter.transform);
        d.spriteInfoNow = Parts<tk2dSprite>("IconNow", b, 4);
        d.spriteInfoAfter = Parts<tk2dSprite>("IconAfter", d.Next.transform, 4);
        d.textMeshInfoNow = Parts<tk2dTextMesh>("InfoNow", b, 4);
        d.textMeshInfoAfter = Parts<tk2dTextMesh>("InfoAfter", d.Next.transform, 4);
        d.textMeshLevelNow = Part<tk2dTextMesh>("LevelNow", b);
        d.textMeshLevelAfter = Part<tk2dTextMesh>("LevelAfter", d.Next.transform);
        d.btnUpgrade = Part<tk2dSprite>("BtnUpgrade", b);
        d.textMeshUpgrade = Part<tk2dTextMesh>("Label", d.btnUpgrade.transform);
        d.textMeshPrice = Part<tk2dTextMesh>("Price", d.btnUpgrade.transform);
        d.spriteCoinAndGem = Part<tk2dSprite>("Currency", d.btnUpgrade.transform);
        d.btnclose = Part<BoxCollider>("BtnClose", b);
        return d;
    }

    /// <summary>
    /// The shop preview of a player type: attack1 (a "sound" event, then "attack") and idle, and
    /// a bullet prefab with a body.
    /// </summary>
    public static PlayerShopController Shop(int type)
    {
        GameObject bullet = Prefab("Bullet", go => go.AddComponent<Rigidbody2D>());
        GameObject root = Root("PlayerShop");
        var skeleton = root.AddComponent<SkeletonAnimation>();
        skeleton.loop = true;
        // attack1 lasts 0.5 s, with "sound" at 0.1 s and "attack" at 0.25 s, and idle lasts 1 s;
        // loop is set on the skeleton.
        skeleton.skeletonDataAsset = new SkeletonDataAsset
        {
            animations = new[]
            {
                new Spine.Animation("attack1", 0.5f, new Spine.Event(0.1f, new EventData("sound")), new Spine.Event(0.25f, new EventData("attack"))),
                new Spine.Animation("idle", 1f)
            }
        };
        var preview = root.AddComponent<PlayerShopController>();
        preview.type = type;
        preview.bullet1 = bullet;
        return preview;
    }

    /// <summary>
    /// A skill effect at x 0 whose "skill" animation has its "attack" event at 0.3 s, among
    /// enemies of 100 hp at the x positions given; each enemy's body collider is tagged "Enemy".
    /// </summary>
    public static CompleteAnim Skill(bool isR, int damage, int type, params float[] xs)
    {
        // Each x gives one enemy with 100 hp at y -2.05, whose Body child carries the tag and the
        // collider. Each enemy is activated and added to GameManager.AllEnemy right away, before
        // the skill root exists.
        foreach (float x in xs)
        {
            GameObject enemy = Root("Enemy x=" + x);
            enemy.transform.position = new Vector3(x, -2.05f, 0f);
            enemy.AddComponent<EnemyController>().hp = 100;
            GameObject body = Node("Body", enemy.transform);
            body.tag = "Enemy";
            body.AddComponent<Collider2D>();
            enemy.SetActive(true);
            GameManager.AllEnemy.Add(enemy);
        }
        GameObject root = Root("Skill");
        var skeleton = root.AddComponent<SkeletonAnimation>();
        // The single animation lasts 0.6 s with its "attack" event halfway through, at 0.3 s, and
        // setting AnimationName selects it.
        skeleton.skeletonDataAsset = new SkeletonDataAsset
        {
            animations = new[] { new Spine.Animation("skill", 0.6f, new Spine.Event(0.3f, new EventData("attack"))) }
        };
        skeleton.AnimationName = "skill";
        // Program.Skill skips this collider on the skill root when it sends contacts.
        root.AddComponent<Collider2D>();
        var skill = root.AddComponent<CompleteAnim>();
        skill.skeleton = skeleton;
        skill.isR = isR;
        skill.damage = damage;
        skill.type = type;
        return skill;
    }

    /// <summary>
    /// An enemy skeleton with eight slots, the last not in the clothes table, and the clothes
    /// atlases AtlasClothesEnemy/0-9, each holding the named regions: the nth is (40 + 20n) x
    /// (30 + 20n) pixels.
    /// </summary>
    public static EnemyEquipmentClothes Clothes(params string[] regions)
    {
        // Region i measures (40 + 20i) x (30 + 20i) pixels, so the names "a b" give a at 40 x 30
        // and b at 60 x 50.
        var atlas = new AtlasAsset
        {
            regions = regions.Select((n, i) => new AtlasRegion { name = n, width = 40 + 20 * i, height = 30 + 20 * i }).ToArray()
        };
        // The same atlas object is registered under all ten paths, so ids 0 to 9 all find the same
        // regions.
        for (int i = 0; i < 10; i++)
        {
            Host.Asset(atlas, "AtlasClothesEnemy/" + i);
        }
        string[] slots = { "head", "neck", "hand-front", "hand-back", "trim", "leg-front", "leg-back", "weapon" };
        GameObject root = Root("Enemy");
        root.AddComponent<SkeletonAnimation>().skeletonDataAsset = new SkeletonDataAsset { slots = slots };
        var clothes = root.AddComponent<EnemyEquipmentClothes>();
        // One slot-region pair per slot, holding only the slot name.
        clothes.attachments = slots.Select(n => new EnemyEquipmentClothes.SlotRegionPair { slot1 = n }).ToArray();
        return clothes;
    }
}
