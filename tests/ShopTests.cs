/*
 * Exercises the upgrade dialog for weapons (type 0), guns (1) and skins (2): its opening, the
 * now/next view, paying in gems or coins, refusal when short, the level cap, equipping on a first
 * buy and the tutorial hand-off on close. Dialog opens the dialog for one item and waits out its
 * opening. Click sends OnclickUpgrade and runs 0.1 s so the result shows. Levels returns the
 * GameManager level array for a type, so one test body serves all three.
 */
using System.Linq;
using Spine;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    private static DialogUpgradeController Dialog(int type, int id, float seconds = 0.6f)
    {
        return Play(Scenes.Upgrade(type, id), seconds);
    }

    private static void Click(DialogUpgradeController dialog)
    {
        dialog.gameObject.SendMessage("OnclickUpgrade");
        Host.Run(0.1f);
    }

    private static int[] Levels(int type)
    {
        return type == 0 ? GameManager.levelWeapon : type == 1 ? GameManager.levelGun : GameManager.levelSkin;
    }

    [Fact]
    public void OpeningShowsTheFirstBuyOfAnItem()
    {
        // At one step the board is still scaling up from below 0.5, and by 0.6 s it is at full
        // size.
        DialogUpgradeController d = Play(Scenes.Upgrade(0, 1), Host.Step);
        Assert.InRange(d.board.localScale.x, 0.1f, 0.5f);
        Host.Run(0.6f);
        Assert.Equal(1f, d.board.localScale.x);
        // At level 0 only the "Now" column is shown, moved to the centre, previewing level 1 as a
        // green Buy that costs 140 gems.
        Assert.False(d.Next.activeSelf);
        Assert.Equal(new Vector3(0f, 1.4f, 0f).ToString(), d.FrameItemNow.transform.localPosition.ToString());
        Assert.Equal("khung-1", d.FrameItemNow.spriteName);
        Assert.Equal("axe-1", d.SpriteItemNow.spriteName);
        Assert.Equal("Lv.1", d.textMeshLevelNow.text);
        // The four stats come from the Data tables for item 1 at index 0, the first level.
        Assert.Equal(new[] { Data.damageWp[1][0] + "", Data.critchanceWp[1][0] + "%", Data.atkSpeedWpShop[1][0] + "", Data.EffChanceWp[1][0] + "%" }, d.textMeshInfoNow.Select(t => t.text));
        Assert.Equal(new[] { "attack", "crit", "att speed", "stun" }, d.spriteInfoNow.Select(s => s.spriteName));
        Assert.Equal("Buy", d.textMeshUpgrade.text);
        Assert.Equal("Btn_green", d.btnUpgrade.spriteName);
        Assert.Equal("gem", d.spriteCoinAndGem.spriteName);
        Assert.Equal("140", d.textMeshPrice.text);
    }

    [Theory]
    [InlineData(0, 0, 3, "Upgrade", "coin copy", "knife-1", "khung-1", "None")]
    [InlineData(0, 2, 4, "Evolve", "gem", "sword-2", "khung-2", "")]
    [InlineData(1, 3, 9, "Evolve", "gem", "sniper", "khung-3", "")]
    [InlineData(2, 0, 2, "Upgrade", "coin copy", "iron", null, "0.1")]
    public void UpgradeViewShowsNowAndNext(int type, int id, int level, string label, string currency, string itemAfter, string frameAfter, string fourthNow)
    {
        Levels(type)[id] = level;
        DialogUpgradeController d = Dialog(type, id);
        Assert.True(d.Next.activeSelf);
        Assert.Equal("Lv." + level, d.textMeshLevelNow.text);
        Assert.Equal("Lv." + (level + 1), d.textMeshLevelAfter.text);
        Assert.Equal("Btn_blue", d.btnUpgrade.spriteName);
        Assert.Equal(label, d.textMeshUpgrade.text);
        Assert.Equal(currency, d.spriteCoinAndGem.spriteName);
        Assert.Equal(itemAfter, d.SpriteItemAfter.spriteName);
        Assert.Equal(frameAfter, d.FrameItemAfter.spriteName);
        if (fourthNow != "")
        {
            Assert.Equal(fourthNow, d.textMeshInfoNow[3].text);
        }
        if (fourthNow == "None")
        {
            Assert.Equal(0f, d.spriteInfoNow[3].color.a);
            Assert.Equal(0f, d.spriteInfoAfter[3].color.a);
        }
    }

    [Fact]
    public void BuyingThenUpgradingPaysAndRefusesWhatCannotBePaid()
    {
        GameManager.totalGem = 200;
        GameManager.totalCoin = 3000;
        DialogUpgradeController d = Dialog(0, 1);
        // The buy costs 200 − 140 = 60 left in gems. It equips the weapon, updates the shop label
        // and counts mission 9, and it shows no button effect.
        Click(d);
        Assert.Equal(60, GameManager.totalGem);
        Assert.Equal(1, GameManager.levelWeapon[1]);
        Assert.Equal(1, GameManager.equipWeapon);
        Assert.Equal("Lv.1", d.Upgrade.GetComponent<ShopWeaponController>().textMeshLevel[1].text);
        Assert.Equal(1, GameManager.progressMission[9]);
        Assert.Empty(Named("Eff EffBtn(Clone)"));
        Assert.Equal("2500", d.textMeshPrice.text);
        // The upgrade costs 3000 − 2500 = 500 coins left and puts one effect on each frame.
        Click(d);
        Assert.Equal(500, GameManager.totalCoin);
        Assert.Equal(2, GameManager.levelWeapon[1]);
        Assert.Equal(new[] { d.FrameItemNow.transform, d.FrameItemAfter.transform }, Named("Eff EffBtn(Clone)").Select(e => e.transform.parent));
        // With 500 coins the next step cannot be paid: nothing changes, the coin prompt opens and
        // the error sound plays.
        Click(d);
        Assert.Equal(500, GameManager.totalCoin);
        Assert.Equal(2, GameManager.levelWeapon[1]);
        Assert.True(Named("CoinPrompt").Single().activeSelf);
        Assert.Equal("error", AudioController.Instance.audioSource.oneShots.Last().name);
    }

    [Theory]
    [InlineData(0, 0, true)]
    [InlineData(0, 4, true)]
    [InlineData(0, 3, false)]
    [InlineData(1, 0, true)]
    [InlineData(1, 19, true)]
    [InlineData(1, 5, false)]
    [InlineData(2, 0, true)]
    [InlineData(2, 4, false)]
    public void EachStepIsPaidInGemsOrCoins(int type, int level, bool gems)
    {
        Levels(type)[2] = level;
        GameManager.totalGem = GameManager.totalCoin = 1000000;
        DialogUpgradeController d = Dialog(type, 2);
        int price = int.Parse(d.textMeshPrice.text);
        Click(d);
        Assert.Equal(1000000 - (gems ? price : 0), GameManager.totalGem);
        Assert.Equal(1000000 - (gems ? 0 : price), GameManager.totalCoin);
        Assert.Equal(level + 1, Levels(type)[2]);
    }

    [Theory]
    [InlineData(0, 4, "GemPrompt")]
    [InlineData(1, 2, "CoinPrompt")]
    [InlineData(2, 0, "GemPrompt")]
    [InlineData(2, 3, "CoinPrompt")]
    public void RefusalChargesNothingAndOpensThePrompt(int type, int level, string prompt)
    {
        Levels(type)[2] = level;
        GameManager.totalGem = GameManager.totalCoin = 10;
        DialogUpgradeController d = Dialog(type, 2);
        Click(d);
        Assert.Equal(10, GameManager.totalGem);
        Assert.Equal(10, GameManager.totalCoin);
        Assert.Equal(level, Levels(type)[2]);
        Assert.True(Named(prompt).Single().activeSelf);
        Assert.False(Named(prompt == "GemPrompt" ? "CoinPrompt" : "GemPrompt").Single().activeSelf);
        Assert.Equal(0, GameManager.progressMission[9]);
    }

    [Theory]
    [InlineData(1, 19)]
    [InlineData(2, 9)]
    public void ReachingTheCapClosesTheDialog(int type, int level)
    {
        // Gun level 20 and skin level 10 close the dialog once reached.
        Levels(type)[0] = level;
        GameManager.totalGem = GameManager.totalCoin = 1000000;
        DialogUpgradeController d = Dialog(type, 0);
        Click(d);
        Assert.False(d);
        // This relies on the ShopController components on Upgrade being ordered weapon, gun, skin,
        // matching the type index.
        Assert.Equal("Lv." + (level + 1), d.Upgrade.GetComponents<ShopController>()[type].textMeshLevel[0].text);
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(2, 0)]
    [InlineData(0, 1)]
    public void OnlyAFirstBuyEquipsTheItem(int type, int level)
    {
        Levels(type)[3] = level;
        GameManager.totalGem = GameManager.totalCoin = 1000000;
        Click(Dialog(type, 3));
        int[] equipped = { GameManager.equipWeapon, GameManager.equipGun, GameManager.equipSkin };
        // Only a buy from level 0 equips item 3; an upgrade from level 1 leaves the equip slot at
        // 0.
        Assert.Equal(level == 0 ? 3 : 0, equipped[type]);
    }

    [Fact]
    public void CloseHandsTheTutorialOnToTheGunShop()
    {
        GameManager.Tutorial = 2;
        DialogUpgradeController d = Dialog(0, 0);
        // At tutorial step 2 the hand points at the upgrade button, and after the buy it moves to
        // the close button.
        GameObject hand = Named("Tutorial(Clone)").Single();
        Assert.Same(d.btnUpgrade.transform, hand.transform.parent);
        Assert.Same(d.gameObject, hand.GetComponent<TutorialController>()._target);
        Click(d);
        Assert.Same(d.btnclose.transform, hand.transform.parent);
        d.gameObject.SendMessage("OnclickClose");
        // Closing disables the close button at once, so it cannot be sent a second time while the
        // board shrinks.
        Assert.False(d.btnclose.enabled);
        // By 0.4 s the hand is gone while the board is still shrinking. By 0.6 s the dialog is
        // destroyed, the step is 3 and the gun shop is showing.
        Host.Run(0.4f);
        Assert.False(hand);
        Assert.True(d);
        Assert.True(d.board.localScale.x < 1f);
        Host.Run(0.2f);
        Assert.False(d);
        Assert.Equal(3, GameManager.Tutorial);
        Assert.True(d.Upgrade.GetComponent<ShopWeaponController>().shopGun.activeSelf);
    }

    [Theory]
    [InlineData(1, 3, 4)]
    [InlineData(0, 4, 4)]
    [InlineData(0, 0, 0)]
    public void CloseMovesTheTutorialOnlyFromItsShopStep(int type, int tutorial, int after)
    {
        GameManager.Tutorial = tutorial;
        DialogUpgradeController d = Dialog(type, 0);
        Assert.Equal(tutorial < 3, Named("Tutorial(Clone)").Any());
        d.gameObject.SendMessage("OnclickClose");
        Host.Run(0.6f);
        Assert.False(d);
        Assert.Equal(after, GameManager.Tutorial);
        Assert.Equal(tutorial == 3, d.Upgrade.GetComponent<ShopGunController>().shopSkin.activeSelf);
    }
}
