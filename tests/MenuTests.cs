/*
 * Drives the splash, start menu, main menu and car selection scenes through console commands. It
 * checks the drawn screen, the logged events, the preferences file and the loaded level. Each test
 * opens its scene with Play.Start and the given preference lines, and most helpers then run one
 * frame so there is a drawn screen before any click.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SplashTests
{
    [Fact]
    public void SplashLoadsTheMenuAfterFiftyFrames()
    {
        // Scene 0 is the splash.
        Play.Start(0);
        // After 49 frames the splash must still be showing; the 50th frame loads level 1 and logs
        // it.
        Play.Frames(49);
        Assert.Equal(0, Engine.loadedLevel);
        Play.Frames(1);
        Assert.Equal(1, Engine.loadedLevel);
        Assert.Contains("scene 1", Play.Events);
    }
}

public class StartMenuTests
{
    /// <summary>
    /// Scene 1 is the start menu; prefs are written as key=value lines into the new preferences
    /// file.
    /// </summary>
    static void Menu(params string[] prefs)
    {
        Play.Start(1, prefs);
        Play.Frames(1);
    }

    [Fact]
    public void StoredOneHidesMusicAndMutesSound()
    {
        Play.Start(1, "music=1", "sound=1");
        // Taken before the frame so the object's activeSelf can still be read after the frame
        // hides it.
        var music = Play.Find("Music");
        Play.Frames(1);
        Assert.False(music.activeSelf);
        Assert.Equal(0f, AudioListener.volume);
    }

    /// <summary>
    /// Only 0 and 1 are acted on. With "0" the music is shown and the volume set to 1. With "2" the
    /// music keeps whatever state it had and the volume stays at the 0.5 set below.
    /// </summary>
    [Theory]
    [InlineData("0", false, true, 1f)]
    [InlineData("2", true, true, 0.5f)]
    [InlineData("2", false, false, 0.5f)]
    public void OtherPreferenceValuesShowMusicOrLeaveIt(string value, bool musicBefore, bool musicOn, float volume)
    {
        Play.Start(1, "music=" + value, "sound=" + value);
        var music = Play.Find("Music");
        // Set before the frame so the test can tell whether the scene changed or kept these
        // values.
        music.SetActive(musicBefore);
        AudioListener.volume = 0.5f;
        Play.Frames(1);
        Assert.Equal(musicOn, music.activeSelf);
        Assert.Equal(volume, AudioListener.volume);
    }

    [Fact]
    public void PlayShowsLoadingAndLoadsSelection()
    {
        Menu();
        Play.Do("click play");
        Assert.True(Play.Shows("texture loading"));
        // The menu buttons must be gone while the loading texture shows.
        Assert.False(Play.Shows("button play"));
        Assert.Equal(2, Engine.loadedLevel);
        Assert.Contains("scene 2", Play.Events);
    }

    [Fact]
    public void StoreButtonsOpenTheirUrls()
    {
        Menu();
        Play.Do("click moregames");
        Play.Do("click rate");
        // Both clicks must log their URLs in click order and nothing else starting with "url ".
        Assert.Equal(new[]
        {
            "url https://play.google.com/store/apps/developer?id=Example+Games+Studio",
            "url https://play.google.com/store/apps/details?id=com.example.racinggame",
        }, Play.Events.Where(e => e.StartsWith("url ")));
    }

    [Fact]
    public void ShareSendsThePlainTextIntent()
    {
        Menu();
        Play.Do("click share");
        // Single means exactly one Android call is made, carrying the send action, the plain-text
        // type and the message with the store link.
        var line = Assert.Single(Play.Events, e => e.StartsWith("android "));
        Assert.Contains("action=android.intent.action.SEND", line);
        Assert.Contains("type=text/plain", line);
        Assert.Contains("Please download and give a 5 star review ,Thanks  https://play.google.com/store/apps/details?id=com.example.racinggame", line);
    }

    [Fact]
    public void ExitAsksNoReturnsYesQuits()
    {
        Menu();
        Play.Do("click exit");
        Assert.False(Play.Shows("button play"));
        // Exit swaps the menu for a yes/no confirmation; "no" brings the menu back.
        Assert.True(Play.Shows("button yes") && Play.Shows("button no"));
        Play.Do("click no");
        Assert.True(Play.Shows("button play"));
        Play.Do("click exit");
        Play.Do("click yes");
        // Skip(1) drops the one event logged before any click. The order checks that quitting is
        // called before the yes press is logged.
        Assert.Equal(new[] { "quit", "log yes button pressed" }, Play.Events.Skip(1));
    }

    [Fact]
    public void EscapeClearsTheMenuForTheConfirmation()
    {
        Menu();
        // The Escape key must open the same confirmation as the exit button.
        Play.Do("key Escape");
        Assert.False(Play.Shows("button play"));
        Assert.True(Play.Shows("button yes"));
    }
}

public class MainMenuTests
{
    static void Menu()
    {
        // Scene 4 is the main menu, opened with no stored preferences.
        Play.Start(4);
        Play.Frames(1);
    }

    [Fact]
    public void SoundToggleFlipsVolumeAndPicture()
    {
        Menu();
        Play.Do("click Sound");
        Assert.False(GameControl.GetInstance().VolumeOn);
        // The toggle line is checked at both ends because its middle holds the drawn rectangle.
        // Sound off shows the pressed picture.
        Assert.Contains(Play.Screen, l => l.StartsWith("toggle Sound off") && l.EndsWith(" btnSoundPressed"));
        // A second click must restore both the volume flag and the plain picture.
        Play.Do("click Sound");
        Assert.True(GameControl.GetInstance().VolumeOn);
        Assert.Contains(Play.Screen, l => l.StartsWith("toggle Sound on") && l.EndsWith(" btnSound"));
    }

    [Fact]
    public void AboutOpensLinksAndCloses()
    {
        Menu();
        Play.Do("click About");
        Assert.True(Play.Shows("texture aboutus"));
        Play.Do("click AboutMoreApps");
        Assert.Contains("url https://play.google.com/store/apps/developer?id=ZalvoNo", Play.Events);
        Play.Do("click BackButton");
        // Back must remove both the about picture and its own button.
        Assert.False(Play.Shows("texture aboutus"));
        Assert.False(Play.Shows("button BackButton"));
    }

    [Fact]
    public void MenuButtonsLoadRateMoreAppsAndQuit()
    {
        Menu();
        Play.Do("click Rate");
        Play.Do("click MoreApps");
        Play.Do("click Exit");
        // Rate, more apps and exit must log in that order after the first event.
        Assert.Equal(new[]
        {
            "url https://play.google.com/store/apps/details?id=com.velvetro.carracing3d",
            "url https://play.google.com/store/apps/developer?id=ZalvoNo",
            "quit",
        }, Play.Events.Skip(1));
        // Restarted because Exit has already quit; Play from this menu loads level 1, the start
        // menu.
        Menu();
        Play.Do("click Play");
        Assert.True(Play.Shows("texture LoadingBg"));
        Assert.Equal(1, Engine.loadedLevel);
    }
}

public class SelectionTests
{
    static void Select(params string[] prefs)
    {
        // Scene 2 is car selection.
        Play.Start(2, prefs);
        Play.Frames(1);
    }

    /// <summary>
    /// The first label on screen is the car name, so Name reads which car is shown.
    /// </summary>
    static string Name => Play.Screen.First(l => l.StartsWith("label "));

    [Fact]
    public void CoinsAreZeroedOnFirstStartAndReadLater()
    {
        // With no preferences the scene must mark the first start as done and zero the saved
        // coins.
        Select();
        Assert.Contains("first_start=false", Play.Prefs);
        Assert.Contains("coins_collected=0", Play.Prefs);
        Assert.True(Play.Shows("label 0 "));
        // Once first_start is false, the stored total is read and drawn instead of being reset.
        Select("first_start=false", "coins_collected=500");
        Assert.True(Play.Shows("label 500 "));
    }

    [Fact]
    public void NextCyclesTheCarsAndSpinsTheShownOne()
    {
        // 500 coins is enough for the second car, 400, but not the third, 7600.
        Select("first_start=false", "coins_collected=500");
        Play.Do("click Next");
        Assert.StartsWith("label Murcilago ", Name);
        Assert.True(Play.Shows("label Top Speed 280 km/h "));
        // Only the shown car exists as an object; the previous one can no longer be found.
        Assert.Null(Play.Find("FerrariEnzo"));
        var car = Play.Find("Murcilago").transform;
        var rotation = car.rotation;
        // The shown car's rotation must change from one frame to the next.
        Play.Frames(1);
        Assert.NotEqual(rotation, car.rotation);
        Play.Do("click Next");
        Assert.StartsWith("label RoadStream ", Name);
        Assert.True(Play.Shows("label Get 7600 Coins to unlock this Car "));
        Assert.Null(Play.Find("Murcilago"));
        // A third Next wraps round the ring of three to the first car.
        Play.Do("click Next");
        Assert.StartsWith("label FerrariEnzo ", Name);
        Assert.NotNull(Play.Find("FerrariEnzo"));
    }

    [Fact]
    public void PrevCyclesTheRingBackwards()
    {
        // With no stored coins even the 400-coin car is locked.
        Select();
        Play.Do("click Prev");
        Assert.StartsWith("label RoadStream ", Name);
        Play.Do("click Prev");
        Assert.StartsWith("label Murcilago ", Name);
        // Going backwards reaches the second car, which shows its unlock cost instead of its
        // speed.
        Assert.True(Play.Shows("label Get 400 Coins to unlock this Car "));
        Play.Do("click Prev");
        Assert.StartsWith("label FerrariEnzo ", Name);
        Assert.NotNull(Play.Find("FerrariEnzo"));
    }

    /// <summary>
    /// With 0 coins the first Next reaches the 400-coin car. With 500 coins two Nexts are needed to
    /// reach the 7600-coin car. Either way the car is locked and Start is hidden.
    /// </summary>
    [Theory]
    [InlineData("0", 1)]
    [InlineData("500", 2)]
    public void UncoveredCarHidesStartAndShowsLocked(string coins, int nexts)
    {
        Select("first_start=false", "coins_collected=" + coins);
        for (int i = 0; i < nexts; i++) Play.Do("click Next");
        Assert.False(Play.Shows("button Start"));
        Assert.True(Play.Shows("texture Locked"));
    }

    [Fact]
    public void BackLoadsMenuAndStartRacesTheChosenCar()
    {
        Select();
        // Back loads level 1, the start menu.
        Play.Do("click Back");
        Assert.Equal(1, Engine.loadedLevel);
        Select("first_start=false", "coins_collected=500");
        Play.Do("click Next");
        // Start shows the loading picture, loads the race and records the chosen car in
        // GameControl.PlayerCar.
        Play.Do("click Start");
        Assert.True(Play.Shows("texture LoadingBg"));
        Assert.Equal(3, Engine.loadedLevel);
        Assert.Equal("Murcilago", GameControl.PlayerCar);
        // Loaded without Play.Start, so GameControl.PlayerCar keeps the choice and the scene must
        // open on that car.
        Engine.LoadLevel(2);
        Play.Frames(1);
        Assert.StartsWith("label Murcilago ", Name);
        Assert.True(Play.Shows("label Top Speed 280 km/h "));
    }
}
