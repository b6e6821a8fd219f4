using RecyclingIsMurder;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void GameStartsPausedInTheMenuAndStartTakesThePlayerIn()
    {
        Play.Start();
        GameObject root = Play.Object("Menu Root");
        GameObject start = Play.Object("Start");
        Assert.True(Game.paused);
        Assert.Equal("Start", Play.Get<Look>("Main Camera").menuItem);

        Play.Button("Activate");

        Assert.False(root.activeSelf);
        Assert.False(Game.paused);
        Assert.Equal("Resume", start.transform.GetChild(0).GetComponent<Text>().text);
    }
}
