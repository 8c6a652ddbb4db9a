// DESIGN section 7, Main: one test for each job.
using System.Linq;
using UnityEngine;
using Xunit;

public class MainTests : GameTest
{
    /// <summary>
    /// With no prefs, no save file is written, so the game starts with the tutorial not done and
    /// play leads into step 0. Each step's alarm shows texts 300 to 306 in order.
    /// </summary>
    [Fact]
    public void Tutorial_Steps0To7_ThenMainWithTheTutorialDone()
    {
        Boot();
        Run("wait 1.1\nclick play\nwait 0.05");
        var tut = TutorialManager.instance;
        Assert.Equal(0, tut.GetStep());
        Assert.Equal(T(300), Txt("textAlarmTutorial"));
        Assert.True(On("finger_focus0") && On("skip") && !On("stageLabel"));
        Fight(() => tut.GetStep() == 1, 60, "step 1: the monster killed by the axe");
        Assert.Equal(T(301), Txt("textAlarmTutorial"));
        Fight(() => tut.GetStep() == 2, 60, "step 2: a kill after a totem hit");
        Assert.True(tut.isTouchMagicAxe);
        Assert.Equal(T(302), Txt("textAlarmTutorial"));
        Until(() => P.axe.activeSelf, 5, "the axe out");
        // A drag along the bottom edge, from x 910 to 1070 at y 90, works the magnet while the axe
        // is out, and the tutorial records it in isTouchMagent.
        Run("drag 910 90 1070 90");
        Assert.True(tut.isTouchMagent);
        Fight(() => tut.GetStep() == 3, 60, "step 3: a kill after the magnet");
        Assert.True(On("popups4") && !On("skip"));
        Assert.Equal(T(303), Txt("textAlarmTutorial"));
        // From the popup that has the shop button, opening the shop is step 4, tutorialNext is
        // step 5 and leaving the shop is step 6.
        Run("click Shop");
        Assert.Equal(4, tut.GetStep());
        Assert.True(On("popups3") && On("tutorialNext") && On("panel_garigi"));
        Assert.Equal(T(304), Txt("textAlarmTutorial"));
        Run("click tutorialNext");
        Assert.Equal(5, tut.GetStep());
        Assert.Equal(T(305), Txt("textAlarmTutorial"));
        Run("click ShopExit");
        Assert.Equal(6, tut.GetStep());
        Assert.True(On("popups4") && On("nextStage"));
        Assert.Equal(T(306), Txt("textAlarmTutorial"));
        // Finishing saves m_iTutorial 1 and reloads Main, so a new TutorialManager replaces the
        // old one and the label shows 1 - 1.
        Run("click nextStage\nwait 0.05");
        Assert.Equal(1, G.m_iTutorial);
        Assert.Contains("m_iTutorial\t1", Saved);
        Assert.Equal("Main", Scene);
        Assert.NotSame(tut, TutorialManager.instance);
        Assert.True(On("stageLabel") && !On("skip") && !On("panel_tutorial_focus"));
        Assert.Equal("1 - 1", Txt("textBoss"));
    }

    [Fact]
    public void Tutorial_Skip_ClearsItAtOnce()
    {
        Boot();
        // Skip sets and saves m_iTutorial 1 at once, with no steps played.
        Run("wait 1.1\nclick play\nwait 0.05\nclick skip\nwait 0.05");
        Assert.Equal(1, G.m_iTutorial);
        Assert.Contains("m_iTutorial\t1", Saved);
        Assert.True(On("stageLabel") && !On("skip") && !On("tutorialAlarm"));
    }

    [Fact]
    public void StageStart_TakesLabelMonstersAndIntervalFromTheStageTable()
    {
        // The stage table's row for m_iStage 200 gives the label "20 - 10", monster kinds 6 to 10,
        // an interval of 3 s and 5 for m_iOnectCreateMonsterCountMax.
        Play("m_iStage 200; m_iLastBossStage 191");
        Run("wait 0.05");
        Assert.Equal("20 - 10", Txt("textBoss"));
        Assert.Equal(new[] { 6, 7, 8, 9, 10 }, G.m_iMonsterKind);
        Assert.Equal(3f, G.m_fIntervalSec);
        Assert.Equal(5, G.m_iOnectCreateMonsterCountMax);
        var first = Monsters;
        Assert.InRange(first.Length, 3, 15);
        Assert.All(first, m => Assert.InRange(m.monsterKind, 6, 10));
        // Each monster's Hp is its table health plus its table increment times 200, or times 20
        // for kind 10, at this stage.
        Assert.All(first, m => Assert.Equal(G.xmlManager.GetMonsterInfo(m.monsterKind - 1, "health")
            + G.xmlManager.GetMonsterInfo(m.monsterKind - 1, "incrementHealth") * (m.monsterKind == 10 ? 20 : 200), m.Hp));
        // The first group comes at the start. By 2.85 s no other group has come, and by 3.15 s,
        // past the 3 s interval, more monsters are on the field.
        Run("wait 2.8");
        Assert.Equal(first.Length, Monsters.Length);
        Run("wait 0.3");
        Assert.True(Monsters.Length > first.Length);
    }

    [Fact]
    public void Axe_IsThrown_HitBackByTheTotemWithASmallAxe_AndReturnsWhenMissed()
    {
        Play();
        Assert.True(P.handAxe.activeSelf);
        Throw();
        Assert.False(P.handAxe.activeSelf);
        var body = P.axe.GetComponent<Rigidbody2D>();
        Assert.True(body.velocity.y > 0);
        Assert.Equal(G.GetAxeSpeed(), body.velocity.magnitude, 3);
        // A tap makes the totem hit the axe back when the axe is below y -2.2 and falling, and
        // Fight uses the same rule.
        Until(() => P.axe.transform.position.y < -2.2f && body.velocity.y < 0, 20, "the axe coming down");
        Run("tap 540 700");
        Assert.True(P.hitCon.gameObject.activeSelf);
        Until(() => body.velocity.y > 0, 1, "the totem hit");
        // The totem hit sends out one small axe: text_axe_cnt reads 1/2 while it flies and 0/2
        // once it is gone. The main axe, once it misses, returns to the hand.
        Assert.Equal("1/2", Txt("text_axe_cnt"));
        var small = P.playerAxeSm.Single(a => a.gameObject.activeSelf).GetComponent<Rigidbody2D>();
        Assert.Equal(G.GetSmAxeSpeed(), small.velocity.magnitude, 3);
        Until(() => Txt("text_axe_cnt") == "0/2", 30, "the small axe gone");
        Until(() => !P.axe.activeSelf, 30, "the axe missed");
        Assert.True(P.handAxe.activeSelf);
    }

    [Fact]
    public void Magnet_HoldsTheAxeAndAimsItAlongTheDrag()
    {
        Play();
        Throw();
        var body = P.axe.GetComponent<Rigidbody2D>();
        // A drag aims the held axe along the drag and releases it at full axe speed: to the right
        // for a rightward drag, to the left for a leftward one.
        Run("drag 910 90 1070 90\nwait 0.05");
        Assert.False(P.isMagent);
        Assert.True(body.velocity.x > 0, "aimed right, flew " + body.velocity);
        Assert.Equal(G.GetAxeSpeed(), body.velocity.magnitude, 3);
        Run("drag 1070 90 910 90\nwait 0.05");
        Assert.True(body.velocity.x < 0, "aimed left, flew " + body.velocity);
        // A touch held still on the magnet at 990, 90 keeps the axe stopped in place, and clearing
        // the touches lets it go.
        Input.SetTouches(new Touch { position = new Vector2(990, 90), phase = TouchPhase.Began });
        GameHost.Steps(1);
        Input.SetTouches(new Touch { position = new Vector2(990, 90), phase = TouchPhase.Stationary });
        Run("wait 0.2");
        Assert.True(P.isMagent);
        Assert.Equal(Vector2.zero, body.velocity);
        Input.SetTouches();
    }

    [Fact]
    public void Monsters_WalkDown_AreHitAndKilled_AndHurtThePlayerAtTheLine()
    {
        Play();
        var mon = Monsters[0];
        float y = mon.transform.position.y;
        Run("wait 1");
        // Monsters walk straight down by their speed for each second of play.
        Assert.Equal(y - mon.speed, mon.transform.position.y, 2);
        Fight(() => G.m_iKill_Normal_Cnt == 1, 60, "a kill");
        Assert.Equal(1, G.m_iDieMonsterCnt);
        // A kill shows a damage text of 10 and drops an item, and m_iDieMonsterCnt is then 1.
        Assert.Contains(P.textMonsterDmgs, d => d.gameObject.activeSelf && d.text_dmg.text == "10");
        Assert.Contains(P.monsterDropItem, i => i.gameObject.activeSelf);
        // Each monster that reaches the line costs one hp, here 3 to 2, and shows alarm text 120.
        // Within 0.6 s the third hp icon is gone.
        Until(() => G.m_iHp < 3, 60, "a monster at the line");
        Assert.Equal(2, G.m_iHp);
        Assert.Equal(T(120), Alarm);
        Run("wait 0.6");
        Assert.False(On("img_hp2"));
        Assert.True(On("img_hp1"));
    }

    [Fact]
    public void DropItems_PayWhenTouched_GoldAlsoByItself()
    {
        Play();
        // The coin at x -3 is never touched, so it pays 5 by itself within four seconds: 10 from
        // the touched coin plus 5 makes 15.
        Drop(0, 0, -3, -1);
        TapWorld(Drop(1, 0, -1.5f, -1).transform.position);
        // The heart raises hp from 3 to 4, the golden axe item adds 50 toward 300, and the diamond
        // adds 1.
        TapWorld(Drop(10, 1, 0, -1).transform.position);
        TapWorld(Drop(12, 3, 1.5f, -1).transform.position);
        TapWorld(Drop(14, 4, 3, -1).transform.position);
        Run("wait 0.8");
        Assert.Equal(10, G.m_dGold); // a touched coin pays double
        Assert.Equal("+ 10", Txt("text_gold_get"));
        Assert.Equal(4, G.m_iHp);
        Assert.Equal("50/300", Txt("textGoldAxe"));
        Assert.Equal(1, G.m_dDiamond);
        Assert.Equal("1", Txt("text_diamond"));
        Run("wait 3.2");
        Assert.Equal(15, G.m_dGold);
        Assert.Equal("15", Txt("text_gold"));

        // Touching the bomb shows alarm text 121 and holds every monster still for at least a
        // second. Within six seconds the first monster walks again.
        var bomb = Drop(11, 2, 1.5f, 1);
        var mons = Monsters;
        var ys = mons.Select(m => m.transform.position.y).ToArray();
        TapWorld(bomb.transform.position);
        Assert.Equal(T(121), Alarm);
        Run("wait 1");
        Assert.Equal(ys, mons.Select(m => m.transform.position.y));
        Run("wait 5");
        Assert.True(mons[0].transform.position.y < ys[0]);
    }

    [Fact]
    public void DropBox_WhenTouched_ScattersItemsAndCloses()
    {
        Play();
        P.ShowDropBox(); // the game shows it at random every 180 s
        var box = P.animDropBox.gameObject;
        Assert.True(box.activeSelf);
        TapWorld(box.transform.position);
        Run("wait 0.6");
        Assert.False(box.activeSelf);
        var items = box.GetComponent<DropBox>().dropItem;
        // The box fills from 5 to all 10 of its gold slots, the first ten of its pool, and each
        // coin pays 5 by itself. For example, 7 coins give 35 gold after six seconds.
        int gold = items.Take(10).Count(i => i.gameObject.activeSelf);
        Assert.InRange(gold, 5, 10);
        Run("wait 6");
        Assert.Equal(gold * 5, G.m_dGold);
    }

    [Fact]
    public void MagnetUsesMp_AtZeroRage_ManaAndTimeRefillIt()
    {
        Play();
        Throw();
        Assert.Equal(50, G.m_iMp);
        // Holding the magnet for fourteen seconds uses up the 50 mp, which starts the rage state
        // and releases the magnet.
        Hold(990, 90, 14);
        Assert.True(P.mp_state_1.activeSelf);
        Assert.False(P.isMagent);
        Assert.InRange(G.m_iMp, 0, 12); // refilling from 0 since the magnet let go
        // The axe may have dropped back to the hand during the hold, so it is thrown again before
        // the tap.
        if (!P.axe.activeSelf) Throw();
        // During the rage state a tap calls no totem and shows alarm text 123.
        Run("tap 540 700");
        Assert.Equal(T(123), Alarm);
        Assert.False(P.hitCon.gameObject.activeSelf);
        int mp = G.m_iMp;
        // A mana item adds at least 25 mp within two seconds. When the rage ends, mp is back at 50
        // and the rage bar is empty.
        TapWorld(Drop(16, 5, -3, -1).transform.position);
        Until(() => G.m_iMp >= mp + 25, 2, "the mana");
        Until(() => !P.mp_state_1.activeSelf, 5, "the rage over");
        Assert.Equal(50, G.m_iMp);
        Assert.Equal(0, P.mp_state_bar.fillAmount);
    }

    [Theory]
    [InlineData(3)]
    [InlineData(1)]
    public void GoldenAxe_WhenTheCounterIsFull_AVolley_OrTheBigAxeBelow2Hp(int hp)
    {
        Play();
        // Each golden axe item adds 50, so six of them fill the counter: 6 x 50 = 300/300, and the
        // goldAxe button appears.
        for (int i = 0; i < 6; i++)
        {
            TapWorld(Drop(12, 3, 0, -1).transform.position);
            Run("wait 1");
        }
        Assert.Equal("300/300", Txt("textGoldAxe"));
        Assert.True(On("goldAxe"));
        P.CHangeHp(hp); // as monsters at the line would
        Run("click goldAxe\nwait 0.05");
        Assert.Equal(0, G.m_iGoldAxe_cnt);
        Assert.False(On("goldAxe"));
        // A volley shows objects named from goldAxe0 up. At 3 hp there are GetGoldAxeMaxCount of
        // them. Below 2 hp there are none, and the big axe and its background show instead, gone
        // within 2.1 s.
        int volley = Enumerable.Range(0, 20).Count(i => On("goldAxe" + i));
        Assert.Equal(hp < 2 ? 0 : G.GetGoldAxeMaxCount(), volley);
        Assert.Equal(hp < 2, On("goldAxeBig") && On("goldAxeBigBG"));
        Run("wait 2.1");
        Assert.False(On("goldAxeBig"));
    }

    [Fact]
    public void Boss_RetreatsWhenHurt_ThenReview_Clear_AndNextStage()
    {
        Play("m_iStage 11; m_iState_1_lv 15"); // damage 200 against 550
        var boss = GameHost.Find("boss1");
        Assert.Equal(10, G.m_iStage);
        Assert.Equal(T(119), Alarm);
        Assert.True(On("bossGauge"));
        Assert.Equal("bgm1", G.asBGM.clip.name);
        // For its first second on the field the boss takes no damage (the fight below shows that
        // hits count after it).
        var mon = boss.GetComponent<MonHitEventBoss1>();
        // The axe is placed 1.6 below the boss and sent up at 8, so it hits and bounces down
        // within three frames, yet the boss keeps all 550 hp.
        Throw();
        P.axe.transform.position = boss.transform.position - new Vector3(0, 1.6f, 0);
        P.axe.GetComponent<Rigidbody2D>().velocity = Vector2.up * 8;
        GameHost.Steps(3);
        Assert.True(P.axe.GetComponent<Rigidbody2D>().velocity.y < 0, "the axe did not hit the boss");
        Assert.Equal(550, mon.Hp);
        float prev = boss.transform.position.y;
        bool rising = false;
        int retreats = 0;
        // A retreat is counted each time the boss starts rising by more than 0.05 in a frame while
        // it is still on the field.
        Fight(() =>
        {
            float y = boss.transform.position.y;
            if (y > prev + 0.05f && !rising && boss.activeSelf) retreats++;
            rising = y > prev + 0.05f;
            prev = y;
            return !boss.activeSelf;
        }, 120, "the boss killed");
        Assert.Equal(2, retreats); // at 66 % and 33 % of its health
        Assert.Equal(1, G.m_iKill_Boss_Cnt);
        // Killing the boss moves m_iStage from 10 to 11. The review panel then stops time until
        // Close, which shows the clear popup with text 137.
        Assert.Equal(11, G.m_iStage);
        Until(() => On("gob_Review"), 20, "the review panel");
        Assert.Equal(0, Time.timeScale);
        Run("click Close");
        Assert.False(On("gob_Review"));
        Assert.True(On("popups2") && On("nextStage"));
        Assert.Equal(T(137), Txt("text_result_tip"));
        Run("click nextStage\nwait 0.05");
        Assert.Equal("Main", Scene);
        // The next stage starts at label 2 - 1, with m_iBossOn_State back at 0.
        Assert.Equal("2 - 1", Txt("textBoss"));
        Assert.Equal(0, G.m_iBossOn_State);
    }

    [Fact]
    public void Boss_TheBigGoldAxe_HurtsItOnlyAfterItsFirstSecond_AndCanKillIt()
    {
        Play("m_iStage 11; m_iState_1_lv 15"); // damage 200 against 550
        var mon = GameHost.Find("boss1").GetComponent<MonHitEventBoss1>();
        // A full counter at 1 hp makes the goldAxe button bring out the big axe, which does
        // nothing to the boss during its first second.
        P.ChangeGoldAxeCnt(G.m_iGoldAxe_cnt_max);
        P.CHangeHp(1);
        Run("click goldAxe\nwait 0.8");
        Assert.True(On("goldAxeBig"));
        Assert.Equal(550, mon.Hp);
        Assert.Equal(10, G.m_iStage);
        Run("wait 2.1");
        // Turning the big axe on again against 150 hp kills the boss within half a second and
        // moves the stage from 10 to 11.
        mon.Hp = 150; // what earlier hits would leave
        P.axeGoldManager.goldAxeBig.SetActive(true);
        Run("wait 0.5");
        Assert.False(mon.gameObject.activeSelf);
        Assert.Equal(11, G.m_iStage);
    }

    [Theory]
    [InlineData("revival_dia", 5)]
    [InlineData("revival_ad", 15)]
    [InlineData("Close_revival", 15)]
    public void Boss_KillsThePlayer_RevivalByDiamondsOrAd_OrGameOver(string button, int diamonds)
    {
        // At 1 hp, the boss reaching the line opens the revival popup and stops time.
        Play("m_iStage 11; m_dDiamond 15");
        P.CHangeHp(1); // as monsters at the line would
        Until(() => On("gob_revival"), 60, "the boss at the line");
        Assert.Equal(0, Time.timeScale);
        Run("click " + button);
        Assert.False(On("gob_revival"));
        // Reviving with diamonds costs 10, leaving 5 of 15, while the ad revives for free and logs
        // a rewarded video. Both restore 3 hp and time. Closing leaves 0 hp, time stopped and the
        // game-over popup.
        Assert.Equal(diamonds, G.m_dDiamond);
        bool revived = button != "Close_revival";
        Assert.Equal(revived ? 3 : 0, G.m_iHp);
        Assert.Equal(button == "revival_ad", Log.Contains("log: ad: rewarded video"));
        Assert.Equal(revived ? 1 : 0, Time.timeScale);
        Assert.Equal(!revived, On("popups1"));
    }

    [Fact]
    public void StageClear_AfterTheTablesKills_GoesOnToTheNextStage()
    {
        Play("m_iStage 9; m_iState_1_lv 100"); // one hit kills
        // Ten kills at m_iStage 9 clear the stage: m_iStage goes to 10 and is saved, the label
        // reads 1 - 10, the kill count stays 10 and m_iDieMonsterCnt is back at 0.
        Fight(() => G.m_iStage == 10, 120, "10 kills");
        Assert.Equal(10, G.m_iKill_Normal_Cnt);
        Assert.Equal(0, G.m_iDieMonsterCnt);
        Assert.Equal("1 - 10", Txt("textBoss"));
        Assert.Contains("m_iStage\t10", Saved);
    }

    [Fact]
    public void Stage251_BeatingTheLastBoss_LeadsToTheEnding()
    {
        Play("m_iStage 251; m_iState_1_lv 100");
        // Stage 251 brings boss kind 25. Beating it keeps m_iStage at 251, and nextStage leads to
        // the Ending scene instead of Main.
        Assert.Equal(25, G.m_iBossKind);
        Fight(() => On("popups2"), 120, "the last boss beaten");
        Assert.Equal(251, G.m_iStage);
        Run("click nextStage\nwait 0.05");
        Assert.Equal("Ending", Scene);
    }

    [Fact]
    public void GameOver_AfterThreeMonstersAtTheLine()
    {
        Play();
        // With no one playing, monsters reach the line until hp is 0. That stops time, mutes the
        // music and shows the game-over popup with text 138, a video button and no nextStage.
        Until(() => On("popups1"), 90, "game over");
        Assert.Equal(0, G.m_iHp);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(T(138), Txt("text_result_tip"));
        Assert.True(On("VideoAd") && !On("nextStage") && G.asBGM.mute);
        Run("click GoTitle\nwait 0.05");
        Assert.Equal("Title", Scene);
    }

    [Fact]
    public void ResultVideo_GivesDiamondsOnce()
    {
        Play();
        Until(() => On("popups1"), 90, "game over");
        // The video button, with text 141, pays 5 diamonds only once, and after a trip to the shop
        // and back it stays hidden.
        Assert.Equal(T(141), Txt("textVideoAd"));
        Run("click VideoAd");
        Assert.Contains("log: ad: rewarded video", Log);
        Assert.Equal(5, G.m_dDiamond);
        Assert.False(On("VideoAd"));
        Run("click Shop\nclick ShopExit");
        Assert.True(On("popups1") && !On("VideoAd"));
    }

    [Fact]
    public void Pause_Continue_Restart_AndToTitle()
    {
        Play();
        // Pausing stops time, so monsters keep their place, and it shows the second banner at the
        // top, which Continue hides again. Each of these is the last line logged.
        Run("wait 1\nclick Pause");
        Assert.True(On("popups0"));
        Assert.Equal(T(139), Txt("text_pause_tip"));
        Assert.Equal(0, Time.timeScale);
        Assert.EndsWith("log: ad: banner " + ADMananger.AD_UNIT_ID_BANNER2 + " shown at Top\n", Log);
        float y = Monsters[0].transform.position.y;
        Run("wait 1");
        Assert.Equal(y, Monsters[0].transform.position.y);
        Run("click Continue");
        Assert.False(On("popups0"));
        Assert.EndsWith("log: ad: banner " + ADMananger.AD_UNIT_ID_BANNER2 + " hidden\n", Log);
        Assert.Equal(1, Time.timeScale);
        Player before = P;
        // Restart reloads Main with a new Player and time running.
        Run("click Pause\nclick Restart\nwait 0.05");
        Assert.Equal("Main", Scene);
        Assert.NotSame(before, P);
        Assert.Equal(1, Time.timeScale);
        Run("click Pause\nclick GoTitle\nwait 0.05");
        Assert.Equal("Title", Scene);
    }

    [Fact]
    public void OfflineGold_IsPaidByTheGoldSaveButton()
    {
        // The save time is written in UTC in the invariant culture, 150.5 minutes ago. At 300 gold
        // per 5 hours that is 1 gold a minute, and the half minute pays nothing.
        Play("m_iState_8_lv 1; m_sTimeGoldSave " + System.DateTime.UtcNow.AddMinutes(-150.5).ToString(System.Globalization.CultureInfo.InvariantCulture));
        Assert.True(On("GoldSave"));
        Run("click GoldSave");
        Assert.Equal(150, G.m_dGold); // 300 for 5 hours, 2 h 30 min away
        Assert.Equal("You earned 150 gold while away.", Alarm);
        Assert.False(On("GoldSave"));
    }

    [Fact]
    public void Achievements_PendingOnesAreResentAtSignIn_NewOnesReported()
    {
        // Achievement_1 at 1 is reported during boot, then set to 2 and saved. Opening the drop
        // box reports achievement_4 and sets Achievement_6 to 2 the same way.
        Boot("m_iTutorial 1; Achievement_1 1");
        Run("wait 0.05");
        Assert.Contains("log: Play Games: achievement " + GPGSIds.achievement__lv10 + " 100%", Log);
        Assert.Equal(2, G.Achievement_1);
        Assert.Contains("Achievement_1\t2", Saved);
        Run("wait 1.1\nclick play\nwait 0.05");
        P.ShowDropBox(); // the game shows it at random every 180 s
        TapWorld(P.animDropBox.transform.position);
        Assert.Contains("log: Play Games: achievement " + GPGSIds.achievement_4 + " 100%", Log);
        Assert.Equal(2, G.Achievement_6);
        Assert.Contains("Achievement_6\t2", Saved);
    }

    [Fact]
    public void Saves_Every60sOfPlay_OnPause_AndOnQuit()
    {
        Play("m_iStage 11"); // the boss alone, no popup for a minute
        ForgetSave();
        // No save is written during the first 59 s of play, and one exists by 61 s, with m_iStage
        // at 10. The host's pause opens the pause popup and saves, and quit ends the host and
        // saves again.
        Run("wait 59");
        Assert.Equal("", Saved);
        Run("wait 2");
        Assert.Contains("m_iStage\t10", Saved);
        ForgetSave();
        Run("pause");
        Assert.True(On("popups0"));
        Assert.Contains("m_iStage\t10", Saved);
        ForgetSave();
        Run("resume\nquit");
        Assert.True(GameHost.Ended);
        Assert.Contains("m_iStage\t10", Saved);
    }

    [Fact]
    public void BackKey_PausesAndContinues_NotDuringTheTutorial()
    {
        Boot();
        // The back key does nothing during the tutorial. After a skip, it opens the pause popup
        // with time stopped, and pressed again it continues the game.
        Run("wait 1.1\nclick play\nwait 0.05\nkey escape");
        Assert.False(On("popups0"));
        Run("click skip\nwait 0.05\nkey escape");
        Assert.True(On("popups0"));
        Assert.Equal(0, Time.timeScale);
        Run("key escape");
        Assert.False(On("popups0"));
        Assert.Equal(1, Time.timeScale);
    }
}
