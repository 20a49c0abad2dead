/*
 * Drives the battle scene through the shared GameTest host. Each test sets GameManager statics,
 * loads the scene with Battle, advances simulated time with Host.Run and removes enemies with
 * Kill. It then checks HUD text, GameManager counters, spawned objects and captured log lines.
 * Result finds whichever result screen is up, so tests can poll for the end of a battle.
 * GameManager state is static, so every value a test depends on is assigned before Battle loads
 * the scene.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Stage numbers are zero-based: stage 4 is shown as "Stage 5" in the tests below. seconds is
    /// passed to Play as the time to run after loading.
    /// </summary>
    private static UIGamePlayController Battle(int stage, float seconds = 0.1f)
    {
        GameManager.stage = stage;
        return Play(Scenes.Battle(), seconds);
    }

    /// <summary>The result screen under pointMid, if there is one: a SystemWinController or a SystemLoseController.</summary>
    private static SystemWinController Result(UIGamePlayController battle)
    {
        // The lose screen is found by this same lookup, because SystemLoseController is assignable
        // to SystemWinController (see LoseShowsTheLoseScreenAfterTwoSeconds).
        SystemWinController screen = Object.FindObjectOfType<SystemWinController>();
        Assert.True(screen == null || screen.transform.parent == battle.pointMid);
        return screen;
    }

    [Fact]
    public void StagedBattleRunsItsWavesToTheWinScreen()
    {
        // Most tests set Tutorial to 1 so waves start on their own.
        // TutorialBattleWaitsForStartInstanceStage1 leaves it unset, and there no enemy appears
        // until StartInstanceStage1 is called.
        GameManager.Tutorial = 1;
        UIGamePlayController battle = Battle(4);
        Assert.Equal("Stage 5", battle.textMeshStage.text);
        Assert.Equal("3", battle.textMeshMaxWave.text);
        Assert.Single(Named("BG 0(Clone)"));
        Assert.Single(Named("Platform 0(Clone)"));
        Assert.Equal(3, Host.Scene.Count(g => g.name.StartsWith("Enemy") && !g.activeSelf));
        // Polls in one-second steps and kills everything each step. The 60-step cap makes a battle
        // that never ends fail the IsType assert instead of looping forever.
        for (int i = 0; i < 60 && Result(battle) == null; i++)
        {
            Host.Run(1f);
            Kill();
        }
        Host.Run(0.1f);
        SystemWinController win = Assert.IsType<SystemWinController>(Result(battle));
        Assert.Equal("Stage 5", win.textMeshStage.text);
        // Nine kills across the three waves, which matches the 3 + 4 + 2 enemies traced in the
        // next test.
        Assert.Equal("9", win.textMeshKill.text);
        Assert.Contains("win", AudioController.Instance.audioSource.oneShots.Select(c => c.name));
        // Mission index 5 rises on a win and index 6 on a loss; daily index 2 also rises here.
        Assert.Equal(1, GameManager.progressMission[5]);
        Assert.Equal(1, GameManager.progressMissionDaily[2]);
        Assert.Equal(5, GameManager.stage);
        Assert.Equal(5, GameManager.key_stage);
        // Both the failed score report and the analytics event are read from the captured log. The
        // event name carries the zero-based stage 4.
        Assert.Contains("Failed to report score", Log);
        Assert.Contains("Firebase: Win WinStage4=1", Log);
    }

    [Fact]
    public void WavesWaitForThreeOrFewerEnemiesAndWinWaitsForTheLastWave()
    {
        GameManager.Tutorial = 1;
        // Trace: after 2.5 s, 3 enemies are up. Wave 2 then adds 4 while those 3 still live,
        // making 7. After 2.5 s more it is still 7, because no wave comes while more than three
        // are alive. After all are killed the battle does not stop, since wave 3 is still due.
        // Wave 3 then brings 2.
        UIGamePlayController battle = Battle(4, 2.5f);
        Assert.Equal(3, GameManager.AllEnemy.Count);
        Host.Run(2.5f);
        Assert.Equal(7, GameManager.AllEnemy.Count);
        Assert.Equal("Wave 2", battle.textMeshWave.text);
        Host.Run(2.5f);
        Assert.Equal(7, GameManager.AllEnemy.Count);
        Kill();
        Host.Run(1f);
        Assert.False(GameManager.isStop);
        Host.Run(2.5f);
        Assert.Equal(2, GameManager.AllEnemy.Count);
    }

    [Fact]
    public void TutorialBattleWaitsForStartInstanceStage1()
    {
        // With Tutorial unset, 5 s pass with no enemies and with the joystick and pause button
        // hidden. StartInstanceStage1 shows only the joystick, and two enemies follow within half
        // a second.
        UIGamePlayController battle = Battle(0, 5f);
        Assert.Equal("Stage 1", battle.textMeshStage.text);
        Assert.Empty(GameManager.AllEnemy);
        Assert.False(battle.systemJoytick.activeSelf);
        Assert.False(battle.btnPause.activeSelf);
        battle.StartInstanceStage1();
        Assert.True(battle.systemJoytick.activeSelf);
        Assert.False(battle.btnPause.activeSelf);
        Host.Run(0.5f);
        Assert.Equal(2, GameManager.AllEnemy.Count);
    }

    [Fact]
    public void TenthStageSendsBatchesFromItsEnemyListUntilTheBattleEnds()
    {
        GameManager.Tutorial = 1;
        // Kill(n) removes n enemies, as countEnemy shows in the exp tests. Here 5 − 1 survivors
        // plus a batch of 2 gives 6, so the enemies after the first four are the new draw.
        Battle(9, 7.1f);
        Assert.Equal(5, GameManager.AllEnemy.Count);
        Kill(1);
        Host.Run(6f);
        Assert.Equal(6, GameManager.AllEnemy.Count);
        HashSet<string> drawn = new HashSet<string>(GameManager.AllEnemy.Skip(4).Select(e => e.name));
        // Each round leaves one enemy alive so the battle never empties, then waits 6 s for the
        // next batch; everything after the survivor is new.
        for (int i = 0; i < 20; i++)
        {
            Kill(GameManager.AllEnemy.Count - 1);
            Host.Run(6f);
            drawn.UnionWith(GameManager.AllEnemy.Skip(1).Select(e => e.name));
        }
        // Over twenty batches all three listed types appear and no other ever does; only the set
        // is checked, not the order of draws.
        Assert.Equal(new[] { "Enemy 0(Clone)", "Enemy 1(Clone)", "Enemy 2(Clone)" }, drawn.OrderBy(n => n));
        Kill();
        Host.Run(0.1f);
        // Once no enemy is left the battle stops at once, and the further 14 s prove that no batch
        // is sent after that.
        Assert.True(GameManager.isStop);
        Host.Run(14f);
        Assert.Empty(GameManager.AllEnemy);
    }

    [Fact]
    public void BossStageIsWonByTheBossDeathWithoutAdvancingTheStage()
    {
        // Stage 87 is titled "Boss 8" in the HUD and has a single enemy, yet its win screen shows
        // "Stage 88". Neither stage nor key_stage moves, which is unlike the staged wins below.
        UIGamePlayController battle = Battle(87, 2.1f);
        Assert.Equal("Boss 8", battle.textMeshStage.text);
        Assert.Single(Named("BG 5(Clone)"));
        Assert.Equal("Enemy 28(Clone)", GameManager.AllEnemy.Single().name);
        Kill();
        Assert.True(GameManager.isStop);
        Host.Run(4.1f);
        Assert.Equal("Stage 88", Assert.IsType<SystemWinController>(Result(battle)).textMeshStage.text);
        Assert.Equal(87, GameManager.stage);
        Assert.Equal(0, GameManager.key_stage);
    }

    [Fact]
    public void EndlessBatchesGrowAndEachKillBandSendsItsBossThenRaisesTheTier()
    {
        // Seventeen inactive Enemy objects exist right after loading the endless stage.
        UIGamePlayController battle = Battle(88);
        Assert.Equal(17, Host.Scene.Count(g => g.name.StartsWith("Enemy") && !g.activeSelf));
        Host.Run(2.9f);
        Assert.Equal("Black Hole", battle.textMeshStage.text);
        Assert.Equal(8, GameManager.AllEnemy.Count);
        // Batches grow by one, from 8 to 9, and every enemy in the second batch carries coin 20.
        Kill();
        Host.Run(5f);
        Assert.Equal(9, GameManager.AllEnemy.Count);
        Assert.All(GameManager.AllEnemy, e => Assert.Equal(20, e.GetComponent<EnemyController>().coin));
        Kill();
        Host.Run(5f);
        // The third batch has 11 enemies. The boss Enemy 21 has 600 hp and still gives coin 20,
        // while nine of the others already show the raised tier of coin 30 and damage 20.
        EnemyController[] batch = GameManager.AllEnemy.Select(e => e.GetComponent<EnemyController>()).ToArray();
        Assert.Equal(11, batch.Length);
        EnemyController boss = batch.Single(e => e.gameObject.name == "Enemy 21(Clone)");
        Assert.Equal(600, boss.hp);
        Assert.Equal(20, boss.coin);
        Assert.Equal(9, batch.Count(e => e.coin == 30 && e.damage == 20));
    }

    [Fact]
    public void EachKillGivesExpAndLevelsThePlayerUpAtTheLevelMaximum()
    {
        GameManager.Tutorial = 1;
        UIGamePlayController battle = Battle(4, 2.5f);
        // At stage 4 each kill gives 110 exp, so two kills make 220.
        Kill(2);
        Assert.Equal(220, GameManager.Exp);
        Assert.Equal(2, GameManager.countEnemy);
        // The bar's ClipRect.y runs from −1 when empty to 0 when full, so 220 of the level-1
        // maximum of 300 gives about −0.267.
        Assert.Equal(-1f + 220f / 300f, battle.clipExp.ClipRect.y, 4);
        // The third kill brings 330 ≥ 300. The player reaches level 2, and Exp restarts at 0
        // instead of carrying the extra 30.
        Kill(1);
        Assert.Equal(0, GameManager.Exp);
        Assert.Equal(2, GameManager.levelPlayer);
        Assert.Equal(-1f, battle.clipExp.ClipRect.y);
        Assert.Same(battle.Player.transform, Named("Eff EffLevelUp(Clone)").Single().transform.parent);
    }

    /// <summary>
    /// Rows: level 1 at stage 4 gives 110; pet 0 with talent 7 at level 2 gives 158; level 40 at
    /// stage 83 gives 1046. Level 80 gets nothing, and its bar is held full at 0.
    /// </summary>
    [Theory]
    [InlineData(4, 1, -1, 0, 110)]
    [InlineData(4, 1, 0, 2, 158)]
    [InlineData(83, 40, -1, 0, 1046)]
    [InlineData(4, 80, -1, 0, 0)]
    public void ExpPerKillFollowsStagePetTalentAndLevelCap(int stage, int level, int pet, int talent, int exp)
    {
        GameManager.Tutorial = 1;
        GameManager.levelPlayer = level;
        GameManager.idPet = pet;
        GameManager.levelTalentDef[7] = talent;
        UIGamePlayController battle = Battle(stage, 2.5f);
        Kill(1);
        Assert.Equal(exp, GameManager.Exp);
        Assert.Equal(level, GameManager.levelPlayer);
        Assert.Equal(1, GameManager.countEnemy);
        if (level == 80)
        {
            Assert.Equal(0f, battle.clipExp.ClipRect.y);
        }
    }

    [Fact]
    public void ZodiacGaugeFillsWithKillsAndIsFullAtFifty()
    {
        GameManager.Tutorial = 1;
        GameManager.idZodiac = 2;
        GameManager.ExpSpecial = 48;
        UIGamePlayController battle = Battle(4, 2.5f);
        Assert.True(battle.BtnSpecial.activeSelf);
        Assert.Equal("gemini", battle.spriteZodiac.spriteName);
        Assert.Equal("gemini", battle.particle.material.name);
        // 48 + 1 = 49, and while the gauge is below 50 the special button's collider stays
        // disabled.
        Kill(1);
        Assert.Equal(49, GameManager.ExpSpecial);
        Assert.False(battle.BtnSpecial.GetComponent<BoxCollider>().enabled);
        // Two kills from 49 stop at 50, so the gauge is capped. Only when it is full does the
        // button become tappable and its zodiac particle turn on.
        Kill(2);
        Assert.Equal(50, GameManager.ExpSpecial);
        Assert.Equal(0f, battle.clipSpecial.ClipRect.y);
        Assert.True(battle.BtnSpecial.GetComponent<BoxCollider>().enabled);
        Assert.True(battle.particleButtonZodiac.gameObject.activeSelf);
        Assert.Equal("gemini", battle.particleButtonZodiac.material.name);
    }

    [Fact]
    public void GaugeStaysWithoutZodiacOrWhileTheSkillIsActive()
    {
        GameManager.Tutorial = 1;
        UIGamePlayController battle = Battle(4, 2.5f);
        // With no zodiac chosen the special button is hidden, and the first kill leaves the gauge
        // at 0.
        Assert.False(battle.BtnSpecial.activeSelf);
        Kill(1);
        GameManager.idZodiac = 0;
        // With isZodiac set, the second kill also leaves ExpSpecial at 0.
        GameManager.isZodiac = true;
        Kill(1);
        Assert.Equal(0, GameManager.ExpSpecial);
    }

    [Fact]
    public void LoseShowsTheLoseScreenAfterTwoSeconds()
    {
        UIGamePlayController battle = Battle(4);
        // Lose halves timeScale. The two seconds in the test name therefore take 4 s of Host.Run:
        // there is no screen at 3.9 s and there is one by 4.1 s.
        battle.Lose();
        Assert.Equal(0.5f, Time.timeScale);
        Host.Run(3.9f);
        Assert.Null(Result(battle));
        Host.Run(0.2f);
        SystemWinController lose = Assert.IsType<SystemLoseController>(Result(battle));
        Assert.Equal("Stage 5", lose.textMeshStage.text);
        Assert.Equal("0", lose.textMeshKill.text);
        Assert.Contains("lose", AudioController.Instance.audioSource.oneShots.Select(c => c.name));
        Assert.Equal(1, GameManager.progressMission[6]);
        // A loss leaves the stage where it was.
        Assert.Equal(4, GameManager.stage);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void TheFirstResultIsFinal(bool loseFirst)
    {
        UIGamePlayController battle = Battle(4);
        if (loseFirst)
        {
            battle.Lose();
            battle.Win();
        }
        else
        {
            battle.Win();
            battle.Lose();
        }
        Host.Run(5f);
        Assert.IsType(loseFirst ? typeof(SystemLoseController) : typeof(SystemWinController), Result(battle));
        Assert.Equal(loseFirst ? 0 : 1, GameManager.progressMission[5]);
        Assert.Equal(loseFirst ? 1 : 0, GameManager.progressMission[6]);
    }

    [Theory]
    [InlineData(4, 10, 10)]
    [InlineData(79, 0, 80)]
    public void StagedWinAdvancesTheStageAndKeyStageFollowsOnlyUpwards(int stage, int keyStage, int expectedKey)
    {
        GameManager.key_stage = keyStage;
        UIGamePlayController battle = Battle(stage);
        battle.Win();
        Host.Run(4.1f);
        Assert.Equal(stage + 1, GameManager.stage);
        Assert.Equal(expectedKey, GameManager.key_stage);
    }

    [Fact]
    public void PauseStopsTimeUntilResume()
    {
        GameManager.Tutorial = 1;
        UIGamePlayController battle = Battle(4, 1f);
        // SendMessage reaches the handler by name. Pausing sets timeScale to 0, hides the joystick
        // and opens a SystemPause that holds the stage and the battle object.
        battle.gameObject.SendMessage("OnclickPause");
        Assert.Equal(0f, Time.timeScale);
        Assert.False(battle.systemJoytick.activeSelf);
        SystemPause pause = Object.FindObjectOfType<SystemPause>();
        Assert.Equal(4, pause.crStage);
        Assert.Same(battle.gameObject, pause._UIGamePlay);
        // With time stopped, 5 s pass and no wave arrives, although at stage 4 the first enemies
        // are otherwise up within 2.5 s.
        Host.Run(5f);
        Assert.Empty(GameManager.AllEnemy);
        pause.gameObject.SendMessage("OnclickResume");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(battle.systemJoytick.activeSelf);
        Host.Run(1.5f);
        // Unity's bool conversion is false once the pause screen has been destroyed.
        Assert.False(pause);
        Assert.NotEmpty(GameManager.AllEnemy);
    }

    [Fact]
    public void MusicPlaysOneOfThreeClipsAndFollowsTheMusicSetting()
    {
        GameManager.key_music = 0;
        UIGamePlayController battle = Battle(4);
        // The clip comes from AudioClipClip and keeps playing. key_music only toggles mute, and a
        // change is picked up within 0.1 s.
        Assert.Contains(battle.AudioGamePlay.clip, battle.AudioClipClip);
        Assert.True(battle.AudioGamePlay.isPlaying);
        Assert.True(battle.AudioGamePlay.mute);
        GameManager.key_music = 1;
        Host.Run(0.1f);
        Assert.False(battle.AudioGamePlay.mute);
        GameManager.key_music = 0;
        Host.Run(0.1f);
        Assert.True(battle.AudioGamePlay.mute);
    }

    [Fact]
    public void PetAppearsBesideThePlayer()
    {
        GameManager.idPet = 1;
        UIGamePlayController battle = Battle(4);
        GameObject pet = Named("Pet 1(Clone)").Single();
        Assert.Equal(battle.Player.transform.position.x, pet.transform.position.x);
        // The pet shares the player's x and sits at y −0.7.
        Assert.Equal(-0.7f, pet.transform.position.y);
    }

    [Fact]
    public void EveryFifthResultPromptsForARatingAndTheTapRecordsIt()
    {
        // countAds 5 makes this the result after which the rating prompt appears instead of a full
        // ad. The tap sets rate to 1, and countAds counts the result.
        GameManager.key_stage = 6;
        GameManager.countAds = 5;
        UIGamePlayController battle = Battle(85);
        battle.Win();
        Host.Run(4.1f);
        Assert.Contains("UniRate: rating prompt shown", Log);
        Assert.DoesNotContain("Heyzap: interstitial ad requested", Log);
        Assert.True(UniRate.Instance.TapRate());
        Assert.Equal(1, GameManager.rate);
        Assert.Equal(6, GameManager.countAds);
        Object.Destroy(battle.gameObject);
        Host.Run(Host.Step);
        // The event field is private, so it is read by reflection. After the battle is destroyed,
        // none of its handlers may remain on it.
        System.Delegate rated = (System.Delegate)typeof(UniRate).GetField("OnUserAttemptToRate", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(UniRate.Instance);
        Assert.True(rated == null || rated.GetInvocationList().All(d => !ReferenceEquals(d.Target, battle)));
    }

    [Theory]
    [InlineData(4, 2, 5, 0, 0, true, false)]
    [InlineData(4, 6, 5, 1, 0, false, false)]
    [InlineData(4, 6, 4, 0, 0, false, true)]
    [InlineData(88, 6, 3, 0, 0, false, true)]
    [InlineData(88, 6, 4, 0, 1, false, false)]
    [InlineData(4, 5, 4, 0, 0, false, false)]
    public void AfterAResultEitherTheRatingPromptOrAFullAd(int stage, int keyStage, int countAds, int rate, int noAds, bool prompt, bool ad)
    {
        GameManager.key_stage = keyStage;
        GameManager.countAds = countAds;
        GameManager.rate = rate;
        GameManager.isShowAds = noAds;
        Battle(stage).Lose();
        Host.Run(4.1f);
        Assert.Equal(prompt, Log.Contains("UniRate: rating prompt shown"));
        Assert.Equal(ad, Log.Contains("Heyzap: interstitial ad requested"));
        Assert.Equal(countAds + 1, GameManager.countAds);
    }
}
