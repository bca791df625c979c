using UnityEngine;
using Xunit;
using static Play;

public class FlowTests
{
    [Fact]
    public void LevelModeOpensMapAndFreeModeOpensCharacters() => Fresh.Run(() =>
    {
        Start("SelectMode", 1);
        Click("BtnLevel", 2);
        Assert.Equal("Map", Scene);
        Assert.Equal(GameState.Mode.Level, State.GetMode());
        Assert.True(Logged("sound VO/map/08-Pick your favorite"));

        Start("SelectMode", 1);
        Click("BtnFree", 2);
        Assert.Equal("SelectCharater", Scene);
        Assert.Equal(GameState.Mode.Free, State.GetMode());
    });
}
