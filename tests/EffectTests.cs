/*
 * Checks three effect components on their own: the shop preview's attack animation and the bullets
 * it spawns, the skill animation's area hit on enemies, and the enemy clothes that put a skin's
 * art on Spine slots. Each test loads a purpose-built scene from Scenes, runs time with Host.Run,
 * and finds spawned objects by name through Bullets and Hp.
 */
using System.Linq;
using Spine;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class EffectTests : GameTest
{
    private static GameObject[] Bullets()
    {
        // Every bullet is a clone of one prefab, so matching by name counts all bullets in the
        // scene.
        return Named("Bullet(Clone)");
    }

    private static int Hp(string enemy)
    {
        // Single fails if the name is missing or repeated, which is why each skill-scene enemy is
        // named after its x position.
        return Named(enemy).Single().GetComponent<EnemyController>().hp;
    }

    [Fact]
    public void ShopPreviewAttacksOnEnableThenIdles()
    {
        // After loading, the preview is already in attack1, but the bullet appears only between
        // 0.2 s and 0.3 s.
        PlayerShopController preview = Play(Scenes.Shop(6), 0.2f);
        SkeletonAnimation skeleton = preview.GetComponent<SkeletonAnimation>();
        Assert.Equal("attack1", skeleton.AnimationName);
        Assert.Empty(Bullets());
        Host.Run(0.1f);
        GameObject bullet = Bullets().Single();
        // Positions are compared as strings, at the default format's precision, instead of as
        // exact floats.
        Assert.Equal(new Vector3(1f, 1.4f, 0f).ToString(), bullet.transform.position.ToString());
        Assert.Equal(new Vector2(550f, 0f).ToString(), bullet.GetComponent<Rigidbody2D>().force.ToString());
        // A scale x of −1 flips the bullet's sprite.
        Assert.Equal(-1f, bullet.transform.localScale.x);
        Host.Run(0.3f);
        Assert.Equal("idle", skeleton.AnimationName);
        // While idle no further bullet is fired. Re-enabling the object restarts attack1 and fires
        // again.
        Host.Run(2f);
        Assert.Single(Bullets());
        preview.gameObject.SetActive(false);
        preview.gameObject.SetActive(true);
        Assert.Equal("attack1", skeleton.AnimationName);
        Host.Run(0.3f);
        Assert.Equal(2, Bullets().Length);
    }

    [Fact]
    public void TypeSevenAttacksFourTimesBeforeIdle()
    {
        // Type 7 fires four bullets before settling into idle, and it fires none after that.
        PlayerShopController preview = Play(Scenes.Shop(7), 2.3f);
        Assert.Equal(4, Bullets().Length);
        Assert.Equal("idle", preview.GetComponent<SkeletonAnimation>().AnimationName);
        Host.Run(3f);
        Assert.Equal(4, Bullets().Length);
        Assert.Equal("idle", preview.GetComponent<SkeletonAnimation>().AnimationName);
    }

    [Theory]
    [InlineData(9, 1.5f, 1.05f, 550f, -1f)]
    [InlineData(11, 1.4f, 1.18f, 550f, 1f)]
    [InlineData(10, 1f, 0.95f, 0f, 1f)]
    public void EachTypeFiresItsOneBullet(int type, float x, float y, float force, float scaleX)
    {
        Play(Scenes.Shop(type), 0.3f);
        GameObject bullet = Bullets().Single();
        Assert.Equal(new Vector3(x, y, 0f).ToString(), bullet.transform.position.ToString());
        Assert.Equal(force, bullet.GetComponent<Rigidbody2D>().force.x);
        Assert.Equal(scaleX, bullet.transform.localScale.x);
    }

    [Fact]
    public void ShotgunFiresFivePelletsAlongTheirDirections()
    {
        Play(Scenes.Shop(8), 0.3f);
        GameObject[] pellets = Bullets();
        // The pellets come in mirrored pairs: (600, 0), (550, ±27.5) and (500, ±50).
        Assert.Equal(new[] { 600f, 550f, 550f, 500f, 500f }, pellets.Select(p => p.GetComponent<Rigidbody2D>().force.x));
        Assert.Equal(new[] { 0f, 27.5f, -27.5f, 50f, -50f }, pellets.Select(p => (float)System.Math.Round(p.GetComponent<Rigidbody2D>().force.y, 2)));
        Quaternion up = pellets[3].transform.rotation;
        // Pellet 3 flies along (500, 50), a slope of 0.1. It is turned by atan2(0.1, 1) about z,
        // and a quaternion's z is the sine of half that angle, about 0.0498.
        Assert.Equal(System.Math.Sin(System.Math.Atan2(0.1, 1) / 2), up.z, 4);
        Assert.All(pellets, p => Assert.Equal(new Vector3(1.4f, 1.4f, 0f).ToString(), p.transform.position.ToString()));
    }

    [Fact]
    public void OtherTypesFireNothing()
    {
        Play(Scenes.Shop(5), 1f);
        Assert.Empty(Bullets());
    }

    [Fact]
    public void SkillHitsEnemiesOnItsSideWithinRangeThenGoes()
    {
        // Enemies start at 100 hp and the second argument is the damage, so 100 − 50 = 50. Facing
        // left, only x −3 is hit: −7 is too far, and 2 and 0 lie on the other side. The skill
        // object is gone 0.3 s later.
        CompleteAnim skill = Play(Scenes.Skill(false, 50, 0, -3f, -7f, 2f, 0f), 0.4f);
        Assert.Equal(new[] { 50, 100, 100, 100 }, new[] { "x=-3", "x=-7", "x=2", "x=0" }.Select(x => Hp("Enemy " + x)));
        Host.Run(0.3f);
        Assert.False(skill);
    }

    [Theory]
    [InlineData(true, 0f, true)]
    [InlineData(true, 5.9f, true)]
    [InlineData(true, 6f, false)]
    [InlineData(true, -0.1f, false)]
    [InlineData(false, -5.9f, true)]
    [InlineData(false, -6f, false)]
    public void SkillRangeEdges(bool isR, float x, bool hit)
    {
        Play(Scenes.Skill(isR, 30, 0, x), 0.4f);
        Assert.Equal(hit ? 70 : 100, Hp("Enemy x=" + x));
    }

    [Fact]
    public void EnemiesDyingOnTheHitDoNotMakeItSkipTheNext()
    {
        // Every enemy dies on the hit and leaves AllEnemy, and none is passed over while the list
        // shrinks.
        Play(Scenes.Skill(true, 100, 0, 1f, 2f, 3f), 0.4f);
        Assert.Empty(GameManager.AllEnemy);
    }

    [Theory]
    [InlineData(5, "Enemy", 60)]
    [InlineData(0, "Enemy", 100)]
    [InlineData(5, "Untagged", 100)]
    public void TypeFiveHitsATouchingEnemyThroughItsParent(int type, string tag, int hp)
    {
        // The enemy at x 10 is out of range, so only the trigger path can hurt it. It must be type
        // 5, and the touching child collider must carry the Enemy tag. The hit lands on the
        // child's parent, taking 40 off its 100 hp.
        CompleteAnim skill = Play(Scenes.Skill(false, 40, type, 10f), Host.Step);
        GameObject body = Named("Body").Single();
        body.tag = tag;
        skill.gameObject.SendMessage("OnTriggerEnter2D", body.GetComponent<Collider2D>());
        Assert.Equal(hp, Hp("Enemy x=10"));
    }

    [Fact]
    public void ClothesPutTheSkinsRegionsOnTheFirstSevenSlots()
    {
        EnemyEquipmentClothes clothes = Play(Scenes.Clothes("ClothesEnemy/5CK/CK_head", "ClothesEnemy/5CK/CK_hand", "ClothesEnemy/5CK/CK_leg"));
        clothes.Equipment(4);
        Skeleton skeleton = clothes.GetComponent<SkeletonRenderer>().skeleton;
        // Seven slot pairs take the skin's head, hand and leg regions, with nothing on slots two
        // and five. The eighth, weapon, keeps its own art.
        string[] names = clothes.attachments.Select(p => skeleton.FindSlot(p.slot1).Attachment?.Name).ToArray();
        Assert.Equal(new[] { "ClothesEnemy/5CK/CK_head", null, "ClothesEnemy/5CK/CK_hand", "ClothesEnemy/5CK/CK_hand", null, "ClothesEnemy/5CK/CK_leg", "ClothesEnemy/5CK/CK_leg", "weapon" }, names);
        var leg = (RegionAttachment)skeleton.FindSlot("leg-back").Attachment;
        // The leg region is resized to 0.8 by 0.7.
        Assert.Equal(0.8f, leg.Width, 4);
        Assert.Equal(0.7f, leg.Height, 4);
    }

    [Fact]
    public void AnotherSkinReplacesTheArtAndNullClearsWhatTheLastOneLeft()
    {
        EnemyEquipmentClothes clothes = Play(Scenes.Clothes("ClothesEnemy/2Thod/Thod_head", "ClothesEnemy/2Thod/Thod_hand", "ClothesEnemy/2Thod/trim", "ClothesEnemy/1Oldman/oldman_head", "ClothesEnemy/1Oldman/oldman_trim"));
        clothes.Equipment(1);
        Skeleton skeleton = clothes.GetComponent<SkeletonRenderer>().skeleton;
        Assert.Equal("ClothesEnemy/2Thod/Thod_hand", skeleton.FindSlot("hand-front").Attachment.Name);
        // The second skin has no hand art, so hand-front is cleared instead of keeping the first
        // skin's hand. Head and trim are replaced, and weapon is untouched.
        clothes.Equipment(0);
        Assert.Equal("ClothesEnemy/1Oldman/oldman_head", skeleton.FindSlot("head").Attachment.Name);
        Assert.Null(skeleton.FindSlot("hand-front").Attachment);
        Assert.Equal("ClothesEnemy/1Oldman/oldman_trim", skeleton.FindSlot("trim").Attachment.Name);
        Assert.Equal("weapon", skeleton.FindSlot("weapon").Attachment.Name);
    }
}
