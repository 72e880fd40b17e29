using Xunit;

public class SmokeTests
{
    [Fact]
    public void PlayThenCloseShowsTheGameHud()
    {
        var play = Play.InGame();
        Assert.Equal("1", play.Line("LevelText"));
        Assert.Empty(UnityEngine.Host.Errors);
    }
}
