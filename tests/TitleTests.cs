// DESIGN section 7, Title: one test for each job.
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Boots to the title scene and checks each title job: language, play, ranking, options, help,
/// store links and the back key. Most tests wait 1.1 s first, because the play button and title
/// panel appear only after the title animation, as the play test shows. Options and back-key tests
/// follow the open panel through each click, and the options test boots twice on one save to check
/// the mutes are read back.
/// </summary>
public class TitleTests : GameTest
{
    [Theory]
    [InlineData("ko-KR", "title0", "화면을 터치하세요", "배경음", "화면을 터치하면")]
    [InlineData("en-US", "title1", "Touch the screen", "Music", "Tap the screen")]
    public void TitleInSystemLanguage_WithTouchTextHelpAndOptionLabels(string culture, string title, string touch, string music, string help)
    {
        // Both the UI and formatting cultures are set so the title follows the system language,
        // with Korean picking title0 and English title1.
        CultureInfo.CurrentUICulture = CultureInfo.CurrentCulture = new CultureInfo(culture);
        Boot();
        Run("wait 1.1");
        Assert.True(On(title));
        Assert.False(On(title == "title0" ? "title1" : "title0"));
        Assert.True(On("play"));
        Assert.Equal(touch, Txt("textTouchScreen"));
        Run("click help");
        Assert.StartsWith(help, Txt("textHelp0"));
        // Help pages 1 and 2 come straight from text entries 322 and 323.
        Assert.All(new[] { 1, 2 }, i => Assert.Equal(T(321 + i), Txt("textHelp" + i)));
        Run("click helpClose\nclick option");
        Assert.Equal(music, Txt("textOption0"));
        Assert.Equal(T(110), Txt("textOption2"));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 1)]
    public void Play_GoesToMain_WithAnInterstitialOnceTheTutorialIsDone(int tutorial, int ads)
    {
        Boot("m_iTutorial " + tutorial);
        Run("click play");
        Assert.Equal("Title", Scene); // the play button shows after the title animation
        Run("wait 1.1\nclick play\nwait 0.05");
        Assert.Equal("Main", Scene);
        // The interstitial runs only once the tutorial is done, and the skip button shows only
        // while it is not.
        Assert.Equal(ads, Log.Split('\n').Count(l => l.StartsWith("log: ad: interstitial")));
        Assert.Equal(tutorial == 0, On("skip"));
    }

    [Fact]
    public void Ranking_ReportsNormalKillsTimesStagePlusBossKillsTimes100()
    {
        // 50 normal kills × stage 3 = 150, plus 2 boss kills × 100 = 200, gives 350.
        Boot("m_iKill_Normal_Cnt 50; m_iStage 3; m_iKill_Boss_Cnt 2");
        Run("wait 0.1\nclick rank");
        Assert.Contains("log: Play Games: leaderboards", Log);
        Assert.Contains("log: Play Games: " + GPGSIds.leaderboard_world_rank + " 350", Log);
    }

    [Fact]
    public void Options_MuteMusicAndEffects_AndTheChoiceIsSaved()
    {
        Boot();
        Run("wait 1.1\nclick option");
        Assert.True(On("panel_option"));
        // The options panel hides the title buttons while it is open.
        Assert.False(On("gob_titles1") || On("play"));
        Assert.True(On("gob_BGM0") && On("gob_EFFECT0"));
        Run("click muteBGM\nclick muteEFFECT");
        Assert.True(G.asBGM.mute && G.asEFFECT.mute);
        Assert.True(On("gob_BGM1") && On("gob_EFFECT1") && !On("gob_BGM0"));
        Assert.Contains("m_iSoundMuteBGM\t1", Saved);
        Assert.Contains("m_iSoundMuteEFFECT\t1", Saved);
        Run("click closeOption");
        Assert.True(On("gob_titles1") && On("play") && !On("panel_option"));

        Boot(); // the same save file
        Run("wait 0.1");
        Assert.True(G.asBGM.mute && G.asEFFECT.mute);
        // After the reload GameHost.Show reports both mutes as well.
        Assert.EndsWith("muted effects muted\n", GameHost.Show());
        // Unmuting writes 0 back, so the saved flag changes both ways.
        Run("click option\nclick muteBGM");
        Assert.False(G.asBGM.mute);
        Assert.Contains("m_iSoundMuteBGM\t0", Saved);
    }

    [Fact]
    public void Help_OpensAndCloses()
    {
        Boot();
        Run("wait 0.1\nclick help");
        Assert.True(On("btnHelp"));
        Assert.Equal(T(323), Txt("textHelp2"));
        Run("click helpClose");
        Assert.False(On("btnHelp"));
        Assert.True(On("gob_titles1"));
    }

    [Fact]
    public void LinksToOtherGames_OpenTheirStorePages()
    {
        Boot();
        Run("wait 0.1\nclick link_0\nclick link_1\nclick link_2");
        // Only Google Play store page opens are counted, and three different lines show each link
        // opens its own page.
        var urls = Log.Split('\n').Where(l => l.StartsWith("OpenURL https://play.google.com/store/apps/details?id=")).ToList();
        Assert.Equal(3, urls.Distinct().Count());
    }

    [Fact]
    public void BackKey_ClosesHelpThenOptionsThenQuits()
    {
        Boot();
        // Help is opened, then options, and one escape closes only help, leaving options up.
        Run("wait 1.1\nclick help\nclick option\nkey escape");
        Assert.False(On("btnHelp"));
        Assert.True(On("panel_option"));
        Assert.False(GameHost.Ended);
        Run("key escape");
        Assert.False(On("panel_option"));
        Assert.True(On("gob_titles1") && On("play"));
        Assert.False(GameHost.Ended);
        // With nothing open, the third escape ends the host and asks the engine to quit.
        Run("key escape");
        Assert.True(GameHost.Ended && Engine.quitRequested);
    }
}
