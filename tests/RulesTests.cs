// The rules the jobs rest on: upgrade values and costs, offline gold, stages and bosses, saving.
using System;
using System.Globalization;
using Xunit;

/// <summary>
/// Checks the game's rule formulas straight through G and its xmlManager, after Play or Boot has
/// set up a save from a list of field names and values separated by semicolons. Each test seeds
/// only the fields it needs. Every other value keeps the first-boot defaults that the last test
/// reads. The table checks and the getter checks use the same seeded levels, so a change to a table
/// row shows up in both.
/// </summary>
public class RulesTests : GameTest
{
    /// <summary>
    /// Returns the UTC time that many minutes back, written with the invariant culture so the text
    /// does not depend on whatever culture an earlier test left current. Tests use it as the time
    /// gold was last saved.
    /// </summary>
    static string Ago(double minutes) => DateTime.UtcNow.AddMinutes(-minutes).ToString(CultureInfo.InvariantCulture);

    [Fact]
    public void UpgradeValues_GeometricForRows037_LinearOtherwise_CappedAtMaxLevel()
    {
        // Each m_iState_N_lv level lines up with row N-1 below: state 1 at level 3 gives FState_1
        // as row 0 at level 3, state 4 at level 2 gives GetGoldPlus as row 3, and state 6 at level
        // 3 gives the gold axe maximum as row 5.
        Play("m_iState_1_lv 3; m_iState_6_lv 3; m_iState_1_plus_lv 4; m_iState_4_lv 2");
        var x = G.xmlManager;
        // The geometric sum comes out as a whole number: 10 × 3.1216 = 31.216 gives 31, and row 3
        // below gives 5 × 2.04 = 10.2, so 10.
        Assert.Equal(31, x.GetUpdradeInfoFStates(0, 3)); // 10 (1.04^3 - 1) / 0.04
        Assert.Equal(10, x.GetUpdradeInfoFStates(3, 2)); // 5 (1.04^2 - 1) / 0.04
        Assert.Equal(8, x.GetUpdradeInfoFStates(1, 4)); // 7 + 0.25 x 4
        Assert.Equal(10, x.GetUpdradeInfoFStates(2, 50)); // 2 + 1 x 8, the max level
        // Asking one level past 30 on row 7 returns the level-30 value, so the cap holds on that
        // row too.
        Assert.Equal(x.GetUpdradeInfoFStates(7, 30), x.GetUpdradeInfoFStates(7, 31));
        // The _Minus form subtracts per level and is capped as well, so level 99 counts as 10
        // levels.
        Assert.Equal(100, x.GetUpdradeInfoFStates_Minus(5, 99)); // 300 - 20 x 10
        Assert.Equal(31, G.FState_1);
        Assert.Equal(240, G.GetGoldAxeCntMax()); // 300 - 20 x 3
        Assert.Equal(240, G.m_iGoldAxe_cnt_max);
        // 31 × 1.2 = 37.2, which comes out as 37.
        Assert.Equal(37, G.GetAxePow()); // 31 + 20 % of 31
        Assert.Equal(10, G.GetGoldPlus());
    }

    [Fact]
    public void UpgradeCosts_BuyPriceForAnAxesFirstLevel_ElseTheFormula()
    {
        Play("m_iState_1_lv 3; m_iState_2_plus_lv 1");
        var x = G.xmlManager;
        Assert.Equal(300, x.GetUpdradeInfoF_Base_BuyCost(51, 1)); // buyPrice
        // 150 × 2.3 = 345; the third argument makes xUnit compare to two decimal places.
        Assert.Equal(345, x.GetUpdradeInfoF_Base_BuyCost(51, 2), 2); // 150 (1.3^2 - 1) / 0.3
        Assert.Equal(100, x.GetUpdradeInfoF_Base_BuyCost(50, 1), 2); // row 50 has no buyPrice
        Assert.Equal(230, x.GetUpdradeInfoF_Base_BuyCost(50, 2), 2);
        // Level 20 on row 2 costs the same as level 8, so cost levels on that row stop at 8.
        Assert.Equal(x.GetUpdradeInfoF_Base_BuyCost(2, 8), x.GetUpdradeInfoF_Base_BuyCost(2, 20));
        // Index 0 is priced one level above the seeded 3: 30 × 5.368 = 161.04, shown as 161.
        Assert.Equal(161, G.GetUpgradeStateBuyCost(0)); // level 4: 30 (1.2^4 - 1) / 0.2, rounded
        // Axe 1 is priced one level above the seeded m_iState_2_plus_lv 1, matching row 51 at
        // level 2; axe 2, still at level 0, costs its 600 first-level price.
        Assert.Equal(345, G.GetUpgradeAxeBuyCost(1));
        Assert.Equal(600, G.GetUpgradeAxeBuyCost(2));
    }

    [Theory]
    [InlineData(99, 0, "Lv.99")]
    [InlineData(100, 0, "MAX")]
    public void ShopLevel_IsLvN_UntilTheMaxLevel(int level, int row, string text)
    {
        // GetShopLV needs no save fields, so a plain boot is enough.
        Boot();
        Run("wait 0.05");
        Assert.Equal(text, G.xmlManager.GetShopLV(level, row));
    }

    [Theory]
    [InlineData(2, 0)]
    [InlineData(30, 30)]
    [InlineData(150, 150)]
    [InlineData(600, 300)]
    [InlineData(1500, 300)]
    public void OfflineGold_NoneUnder3Min_LinearTo5Hours_ThenCapped(int minutes, int gold)
    {
        Play("m_iState_8_lv 1"); // 300 gold for 5 hours
        // Half a minute is added so the elapsed time sits clearly past the row's whole minutes; at
        // 1 gold a minute, 30 minutes pays 30 and 600 minutes stops at the 300 cap.
        Assert.Equal(gold, G.GetSave_Gold(Ago(minutes + 0.5)));
    }

    [Theory]
    [InlineData(0, 60, false)]
    [InlineData(1, 2, false)]
    [InlineData(1, 60, true)]
    public void OfflineGold_IsOfferedAfter3MinWithTheUpgrade_UntilClaimed(int level, int minutes, bool offered)
    {
        Play("m_iState_8_lv " + level + "; m_sTimeGoldSave " + Ago(minutes + 0.5));
        // The first row lacks the upgrade and the second is under 3 minutes, so only the third
        // offers gold.
        Assert.Equal(offered, G.CheckGoldSave());
        Assert.Equal(offered, On("GoldSave"));
        // Claiming with no argument must clear the offer at once.
        G.GetSave_Gold();
        Assert.False(G.CheckGoldSave());
    }

    [Fact]
    public void OfflineGold_TheSavedTimeAndGoldReadBackUnderAnotherCulture()
    {
        // Saving under a decimal-comma culture and loading under a decimal-point one checks that
        // neither the time nor 2.5 is written with the current culture's separator.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        Play("m_iState_8_lv 1; m_dGold 2.5"); // going to Main saves the time
        CultureInfo.CurrentCulture = new CultureInfo("en-US");
        Boot();
        // The second run enters Main again: a misread time would offer gold, and a misread gold
        // value would not come back as 2.5.
        Run("wait 1.1\nclick play\nwait 0.05");
        Assert.False(G.CheckGoldSave());
        Assert.Equal(2.5, G.m_dGold);
    }

    [Theory]
    [InlineData(5, 0, 0, 5, "1 - 5")]
    [InlineData(11, 10, 1, 10, null)]
    [InlineData(11, 11, 0, 11, "2 - 1")]
    [InlineData(12, 0, 0, 12, "2 - 2")]
    [InlineData(300, 0, 25, 250, null)]
    [InlineData(300, 251, 0, 251, "26 - 1")]
    public void ChangeState_BossOnABlocksFirstStagePastTheLastBoss_CappedAt251(int stage, int lastBoss, int boss, int stored, string label)
    {
        // The label is block (stage - 1) / 10 + 1 and place (stage - 1) % 10 + 1, so 12 gives 2 -
        // 2 and 251 gives 26 - 1.
        Play("m_iStage " + stage + "; m_iLastBossStage " + lastBoss);
        Assert.Equal(stored, G.m_iStage);
        // With a boss on, the stored stage drops to the block's last stage (10 or 250), the boss
        // kind is that stage over 10, and no stage label is read.
        Assert.Equal(boss > 0 ? 2 : 0, G.m_iBossOn_State);
        Assert.Equal(label, Txt("textBoss"));
        if (boss > 0)
        {
            Assert.Equal(boss, G.m_iBossKind);
            Assert.True(On("boss" + boss) && On("bossGauge"));
        }
    }

    [Fact]
    public void SaveAndLoad_ValuesSurviveASecondBoot()
    {
        Boot();
        Run("wait 0.05");
        // A first boot with no save gives these defaults.
        Assert.Equal((1, 0, 1, 1, 0), (G.m_iStage, G.m_iTutorial, G.m_iState_1_lv, G.m_iState_4_lv, G.m_iState_2_lv));
        // Play() with no fields starts a game; the values below are changed in memory and then
        // written by quit.
        Play();
        G.m_iStage = 37;
        // The last boss stage goes in through its setter and comes back through GetLastBossStage.
        G.SetLastBossState(31);
        G.m_dGold = 1234567.5;
        G.m_dDiamond = 42;
        G.m_iSoundMuteEFFECT = 1;
        G.m_iAxeEquipIdx = 2;
        G.m_iState_5_lv = 7;
        G.m_iState_12_plus_lv = 3;
        G.Achievement_10 = 2;
        G.m_iKill_Normal_Cnt = 999;
        G.m_iKill_Boss_Cnt = 3;
        Run("quit");
        Boot();
        Run("wait 0.05");
        // Tutorial reads 1 although it is never set here, so the Play() run ends the tutorial and
        // that is saved too.
        Assert.Equal((37, 31, 1234567.5, 42.0, 1), (G.m_iStage, G.GetLastBossStage(), G.m_dGold, G.m_dDiamond, G.m_iTutorial));
        Assert.Equal((1, 2, 7, 3, 2), (G.m_iSoundMuteEFFECT, G.m_iAxeEquipIdx, G.m_iState_5_lv, G.m_iState_12_plus_lv, G.Achievement_10));
        Assert.Equal((999, 3), (G.m_iKill_Normal_Cnt, G.m_iKill_Boss_Cnt));
        // The saved effect mute flag is applied to the effect audio source on load, not only kept
        // as a number.
        Assert.True(G.asEFFECT.mute);
    }
}
