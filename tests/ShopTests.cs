// The shop: its three tabs (DESIGN section 7) and the rules they rest on.
using System.Globalization;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// Drives the shop through clicks and reads back labels, wallet values, alarms, log lines and the
/// saved text. OpenShop seeds save fields and opens the shop on the stats tab, and tab0 to tab2
/// switch between the three tabs. Each buy is checked both for what it gives and for what it
/// charges. The refused paths, such as max level, a locked or unowned axe and too little money,
/// must charge nothing and raise no level.
/// </summary>
public class ShopTests : GameTest
{
    [Theory]
    [InlineData("en-US")]
    [InlineData("de-DE")] // a decimal comma: the tables' fractions read the same
    public void StatsTab_UpgradesForGold_AndTabsSwitch(string culture)
    {
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        OpenShop("m_dGold 1000");
        Assert.True(On("tabGrp0") && On("selectTabFocus0") && !On("tabGrp1"));
        // Opening the shop shows the banner ad and leaving it hides it again, both seen as log
        // lines.
        Assert.Contains("log: ad: banner " + ADMananger.AD_UNIT_ID_BANNER + " shown", Log);
        Assert.Equal("Lv.1", Txt("textStateLV0"));
        // Level 1 to 2 costs 66, so the click below leaves 1000 - 66 = 934 gold.
        Assert.Equal("66", Txt("textStateUpgradeCost0"));
        Assert.Equal("Damage\n<color=#EC9D38FF>10▶20</color>", Txt("textStateUpgradeInfo0"));
        Run("click upgrade0");
        Assert.Equal(2, G.m_iState_1_lv);
        Assert.Equal(934, G.m_dGold);
        Assert.Equal("Lv.2", Txt("textStateLV0"));
        Assert.Equal("20 (+0)", Txt("textState0"));
        // A saved entry is the field name, a tab, then the value.
        Assert.Contains("m_iState_1_lv\t2", Saved);
        Run("click tab1");
        Assert.True(On("tabGrp1") && !On("tabGrp0"));
        Run("click tab2");
        Assert.True(On("tabGrp2") && On("selectTabFocus2") && !On("tabGrp1"));
        Run("click ShopExit");
        Assert.True(On("popups1") && !On("popups3"));
        Assert.Contains("log: ad: banner " + ADMananger.AD_UNIT_ID_BANNER + " hidden", Log);
    }

    [Fact]
    public void AxesTab_AnAxeOpensAtItsDamageLevel_IsBoughtAndEquipped()
    {
        // Damage level 2 keeps axe 1 locked until damage Lv.3.
        OpenShop("m_dGold 10000; m_iState_1_lv 2");
        Run("click tab1");
        Assert.True(On("imageAxeUpgradeRock1") && On("imageBarRock1"));
        Assert.Equal("Opens at damage Lv.3", Txt("textAxeUpgradeRock1"));
        Assert.Equal(T(250), Txt("textAxeUpgradeInfo1"));
        // One damage upgrade reaches Lv.3 and unlocks the axe; its price, 300, is the row 51 buy
        // price that RulesTests reads.
        Run("click tab0\nclick upgrade0\nclick tab1");
        Assert.False(On("imageAxeUpgradeRock1"));
        Assert.Equal(T(221), Txt("textAxeUpgradeInfo1"));
        Assert.Equal("300", Txt("textAxeUpgradeCost1"));
        double gold = G.m_dGold;
        // Buying sets the axe's level to 1 and equips it at once, which also changes the player's
        // axe sprite.
        Run("click axe1");
        Assert.Equal(gold - 300, G.m_dGold);
        Assert.Equal(1, G.m_iState_2_plus_lv);
        Assert.Equal(1, G.m_iAxeEquipIdx);
        Assert.Equal(T(111), Alarm);
        Assert.True(On("imageEquip1") && !On("imageEquip0"));
        Assert.Equal("axe1", P.playerAxe[1].sprite.name);
        Assert.Equal("Lv.1", Txt("textUpgradeLV1"));
        // Axe 0 can be equipped again, and switching back to 1 is saved.
        Run("click equip0");
        Assert.Equal(0, G.m_iAxeEquipIdx);
        Assert.Equal("axe0", P.playerAxeSm[0].sprite.name);
        Run("click equip1");
        Assert.Equal(1, G.m_iAxeEquipIdx);
        Assert.Contains("m_iAxeEquipIdx\t1", Saved);
    }

    [Fact]
    public void StoreTab_TwoVideos_TheDiamondTrade_AndThreeProducts()
    {
        // 120 diamonds are enough for the 100-diamond trade and leave 25 after the video's 5.
        OpenShop("m_dDiamond 120");
        Run("click tab2");
        Assert.Equal("100 gold", Txt("textInAppInfo0"));
        Assert.Equal("100 diamonds → 500 gold", Txt("textInAppInfo2"));
        Assert.Equal("Watch", Txt("textInAppBtn0"));
        // The first video pays 100 gold and then locks its button, so a second click only raises
        // alarm 106.
        Run("click store0");
        Assert.Equal(100, G.m_dGold);
        Assert.Equal("", Txt("textInAppBtn0"));
        Assert.True(On("gob_InAppBtnRock0"));
        Run("click store0");
        Assert.Equal(T(106), Alarm);
        Assert.Equal(100, G.m_dGold);
        // The second video pays 5 diamonds, 120 to 125; then the trade takes 100 of them and gives
        // 500 gold, 100 to 600.
        Run("click store1");
        Assert.Equal(125, G.m_dDiamond);
        Run("click store2");
        Assert.Equal(25, G.m_dDiamond);
        Assert.Equal(600, G.m_dGold);
        // Each product id adds its own amount and shows its own alarm; before is read on each
        // pass, so the three checks stand apart.
        foreach (var (id, dia, text) in new[] { ("flying_axe_dia1", 100, 127), ("flying_axe_dia2", 550, 128), ("flying_axe_dia3", 1200, 129) })
        {
            double before = G.m_dDiamond;
            UnityPurchasing.controller.CompletePurchase(id); // the store reports a paid purchase
            Assert.Equal(before + dia, G.m_dDiamond);
            Assert.Equal(T(text), Alarm);
        }
    }

    [Fact]
    public void UnpaidStore_BuyingFails_AndPaysNothing()
    {
        OpenShop("m_dDiamond 7");
        // With no paid purchase reported by the store, the failed callback must leave the diamonds
        // as they were.
        Run("click tab2\nclick store4");
        Assert.Contains("log: OnPurchaseFailed", Log);
        Assert.Equal(T(140), Alarm);
        Assert.Equal(7, G.m_dDiamond);
    }

    [Fact]
    public void MaxLevel_ShowsAlarm116_AndChargesNothing()
    {
        // The damage row at level 8 and axe 0 at level 20 are both at their maximum, so the stats
        // tab shows MAX and no cost.
        OpenShop("m_dGold 100000; m_iState_3_lv 8; m_iState_1_plus_lv 20");
        Assert.Equal("MAX", Txt("textStateLV2"));
        Assert.True(On("imageStateMaxLv2") && !On("textStateUpgradeCost2"));
        Run("click upgrade2");
        Assert.Equal(T(116), Alarm);
        Run("click tab1");
        Assert.Equal("MAX", Txt("textUpgradeLV0"));
        // Waiting past the 2-second alarm lifetime clears the first alarm, so the next check sees
        // a new one raised by axe0.
        Run("wait 2.1\nclick axe0");
        Assert.Equal(T(116), Alarm);
        // Neither refused click took gold or raised a level.
        Assert.Equal(100000, G.m_dGold);
        Assert.Equal(8, G.m_iState_3_lv);
        Assert.Equal(20, G.m_iState_1_plus_lv);
    }

    [Fact]
    public void LockedAxe_ClickDoesNothing_UnownedAxeWontEquip_Axe0AlwaysDoes()
    {
        OpenShop("m_dGold 100000; m_iState_1_lv 3; m_iAxeEquipIdx 0");
        Run("click tab1\nclick axe2"); // opens at damage Lv.6
        // Clicking a locked axe raises no alarm at all, unlike a refused buy.
        Assert.Null(Alarm);
        Assert.Equal(100000, G.m_dGold);
        Assert.Equal(0, G.m_iState_3_plus_lv);
        Run("click equip1"); // open, not bought
        Assert.Equal(T(112), Alarm);
        Assert.Equal(0, G.m_iAxeEquipIdx);
        // Axe 0 needs no purchase, and equipping it shows the equip alarm even when it is already
        // equipped.
        Run("click equip0");
        Assert.Equal(T(111), Alarm);
        Assert.Equal(0, G.m_iAxeEquipIdx);
    }

    [Fact]
    public void NotEnoughGoldOrDiamonds_ShowsAlarm_BuysNothing_AndTheAlarmHidesIn2s()
    {
        // At damage Lv.9 the next upgrade costs more than 65 gold, and 19 diamonds are one short
        // of axe 3.
        OpenShop("m_dGold 65; m_dDiamond 19; m_iState_1_lv 9");
        Run("click tab0\nclick upgrade0");
        Assert.Equal(T(117), Alarm);
        Assert.Equal(9, G.m_iState_1_lv);
        Assert.Equal(65, G.m_dGold);
        Run("click tab1\nclick axe3"); // 20 diamonds
        Assert.Equal(T(118), Alarm);
        Assert.Equal(0, G.m_iState_4_plus_lv);
        Assert.Equal(19, G.m_dDiamond);
        // The alarm pauses the game, yet the waits below show it still hides between 1.9 and 2.1 s
        // while timeScale is 0.
        Assert.Equal(0, Time.timeScale);
        Run("wait 1.9");
        Assert.NotNull(Alarm);
        Run("wait 0.2");
        Assert.Null(Alarm);
    }
}
