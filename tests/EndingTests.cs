// DESIGN section 7, Ending.
using Xunit;

public class EndingTests : GameTest
{
    [Fact]
    public void Ending_TypesTwoTexts_Pauses_ShowsTheLastText_ThenTitle()
    {
        Boot("m_iTutorial 1");
        Run("wait 0.05");
        G.ChangeScene("Ending"); // as nextStage does after stage 251 (see MainTests)
        Run("wait 1.05");
        Assert.Equal("Ending", Scene);
        Assert.True(On("panel_ending0"));
        // Just over a second after the scene change, exactly the first five characters of text 290
        // have been typed.
        Assert.Equal(T(290).Substring(0, 5), Txt("textEnding0"));
        Until(() => Txt("textEnding0") == T(290), 15, "the first text typed");
        Until(() => On("textEnding1"), 1, "the second text");
        Assert.False(On("panel_ending0"));
        Assert.Equal("", Txt("textEnding1"));
        Until(() => Txt("textEnding1") == T(291), 15, "the second text typed");
        Until(() => On("panel_ending2"), 1, "the pause");
        Assert.False(On("textEnding1") || On("textEnding2"));
        // The pause panel stays on for about five seconds: it is still shown 4.9 s after it
        // appeared, and 0.2 s later the last panel shows text 292 whole, not typed.
        Run("wait 4.9");
        Assert.True(On("panel_ending2"));
        Run("wait 0.2");
        Assert.True(On("panel_ending3"));
        Assert.Equal(T(292), Txt("textEnding3"));
        // After five more seconds on the last panel, endingNext leads back to Title.
        Run("wait 5\nclick endingNext\nwait 0.05");
        Assert.Equal("Title", Scene);
    }
}
