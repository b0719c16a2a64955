using UnityEngine;
using Xunit;

public class LobbyTests
{
    [Fact]
    public void LaunchShowsTheLobbyWithItsTextsTicketsAndSignIn()
    {
        GameController game = Scene.Load();
        Vector3 block = GameObject.Find("StartBlock").transform.position;
        Scene.Seconds(1f);

        Assert.True(Scene.Visible(game.menus.lobby));
        Assert.True(Scene.Visible(game.menus.background));
        Assert.False(Scene.Visible(game.menus.ingame));
        Assert.False(Scene.Visible(game.menus.fortuneWheel));
        Assert.True(Scene.Shows("[Play: 开始]"));
        Assert.True(Scene.Shows("Tickets: 3"));
        Assert.True(Scene.Shows("[SignIn: 登录]"));
        Assert.False(Scene.Shows("[SignOut"));
        Assert.True(Scene.Find<BackgroundMusicController>("Music").menuMusic.isPlaying);
        Assert.Contains("jump", Scene.Find<Animator>("Hero").triggers);
        Assert.True(GameObject.Find("StartBlock").transform.position.y > block.y);
        Scene.NoErrors();
    }
}
