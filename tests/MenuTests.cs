using System.Linq;
using UnityEngine;
using Xunit;

public class SplashTests
{
    [Fact]
    public void SplashLoadsTheMenuAfterFiftyFrames()
    {
        Play.Start(0);
        Play.Frames(49);
        Assert.Equal(0, Engine.loadedLevel);
        Play.Frames(1);
        Assert.Equal(1, Engine.loadedLevel);
        Assert.Contains("scene 1", Play.Events);
    }
}
