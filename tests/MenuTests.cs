/*
 * Tests the menu's GameSettings, the buy screen, the back button and FibrumController. Most tests
 * build the menu with Scenes.Menu and run one frame so its setup reads the saved settings. They
 * then call the handlers the UI would call and check PlayerPrefs, the widgets,
 * Application.loadedLevel, the ad count and the console log. Visit rebuilds the menu on an empty
 * scene and returns what its first frame logs.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : Fresh
{
    [Theory, InlineData(true), InlineData(false)]
    public void MenuOpensWithTheSavedSettings(bool on)
    {
        int flag = on ? 1 : 0;
        // A saved game mode of 3 must come back as 1 once the menu opens.
        PlayerPrefs.SetInt("gameMode", 3);
        PlayerPrefs.SetInt("fxFlag", flag);
        PlayerPrefs.SetInt("vrFlag", flag);
        PlayerPrefs.SetInt("easyFlag", flag);
        PlayerPrefs.SetFloat("difficulty", on ? 0.7f : 0);
        GameSettings menu = Scenes.Menu();
        // The widgets start opposite to the saved values, so the asserts show the frame set them
        // from PlayerPrefs.
        menu.toggleFxFlag.isOn = menu.toggleVRFlag.isOn = menu.toggleEasyFlag.isOn = !on;
        AudioListener listener = Camera.main.GetComponent<AudioListener>();
        // The listener is disabled here so the test can see the frame enable it again.
        listener.enabled = false;

        Host.Frame(0.1f);

        Assert.Equal(1, PlayerPrefs.GetInt("gameMode"));
        Assert.True(listener.enabled);
        Assert.Equal(on, menu.toggleFxFlag.isOn);
        Assert.Equal(on, menu.toggleVRFlag.isOn);
        Assert.Equal(on, menu.toggleEasyFlag.isOn);
        Assert.Equal(on ? 0.7f : 0, menu.sliderDifficulty.value);
        Assert.Equal(on, menu.audioSource.isPlaying);
    }

    [Fact]
    public void ChangedSettingsAreSaved()
    {
        GameSettings menu = Scenes.Menu();
        Host.Frame(0.1f);
        foreach (bool on in new[] { true, false })
        {
            menu.toggleFxFlag.isOn = menu.toggleVRFlag.isOn = menu.toggleEasyFlag.isOn = on;
            menu.changeFX();
            menu.changeVR();
            menu.changeEasyFlag();
            int flag = on ? 1 : 0;
            Assert.Equal(flag, PlayerPrefs.GetInt("fxFlag"));
            Assert.Equal(flag, PlayerPrefs.GetInt("vrFlag"));
            Assert.Equal(flag, PlayerPrefs.GetInt("easyFlag"));
            // changeFX starts or stops the menu music at once, not on a later frame.
            Assert.Equal(on, menu.audioSource.isPlaying);
        }
        menu.sliderDifficulty.value = 0.4f;
        menu.changeLevel();
        menu.sliderLensCorrectionStrength.value = 0.8f;
        menu.changeLens();
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("difficulty"));
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("lensCorrectionStrength"));
    }

    [Fact]
    public void GameModeButtonCyclesAndPicksTheLevel()
    {
        GameSettings menu = Scenes.Menu();
        Host.Frame(0.1f);
        // From an unrecognised label the first press gives Arcade Mode, then Save Hostage, Time
        // Trial and Arcade Mode again.
        menu.textGameModeButton.text = "Unknown";
        string[] cycle = { "Arcade Mode", "Save Hostage", "Time Trial", "Arcade Mode" };
        for (int i = 0; i < cycle.Length; i++)
        {
            menu.gameMode();
            bool arcade = cycle[i] == "Arcade Mode";
            Assert.Equal(cycle[i], menu.textGameModeButton.text);
            Assert.Equal(arcade ? TextAnchor.MiddleCenter : TextAnchor.MiddleLeft, menu.textGameModeButton.alignment);
            Assert.Equal(arcade ? "" : "(Pro only)", menu.text1GameModeButton.text);
            // Arcade saves 1, and the others save their place in the cycle: Save Hostage 2, Time
            // Trial 3.
            Assert.Equal(arcade ? 1 : i + 1, PlayerPrefs.GetInt("gameMode"));
            menu.startGameLevel(3);
            // Only Arcade Mode loads the requested level 3, and the other modes load 4.
            Assert.Equal(arcade ? 3 : 4, Application.loadedLevel);
        }
    }

    static string Stamp(DateTime time)
    {
        // Hour, minute and second with no padding, e.g. 9:5:7 at 09:05:07, written as a stored
        // time of the last ad.
        return time.Hour + ":" + time.Minute + ":" + time.Second;
    }

    static string Visit()
    {
        Host.NewScene();
        Scenes.Menu();
        return Logged(() => Host.Frame(0.1f));
    }

    [Fact]
    public void AdIsShownAMinuteAfterTheStoredTime()
    {
        int shown = Advertisement.shown;
        // The first visit with no stored time stores one and shows no ad.
        Visit();
        Assert.NotEqual("", PlayerPrefs.GetString("timeLastAddPlayed"));
        Assert.Equal(shown, Advertisement.shown);

        // A stamp 10 s old skips the ad and is left as it was.
        string early = Stamp(DateTime.Now.AddSeconds(-10));
        PlayerPrefs.SetString("timeLastAddPlayed", early);
        Assert.Contains("Add skipped", Visit());
        Assert.Equal(early, PlayerPrefs.GetString("timeLastAddPlayed"));
        Assert.Equal(shown, Advertisement.shown);

        // A stamp 60 s old shows the ad and is replaced.
        string late = Stamp(DateTime.Now.AddSeconds(-60));
        PlayerPrefs.SetString("timeLastAddPlayed", late);
        Visit();
        Assert.NotEqual(late, PlayerPrefs.GetString("timeLastAddPlayed"));
        Assert.Equal(shown + 1, Advertisement.shown);
    }

    [Fact]
    public void MenuAndBuyScreenNavigate()
    {
        GameSettings menu = Scenes.Menu();
        buySettings buy = new GameObject("Buy").AddComponent<buySettings>();
        menu.loadScene(5);
        Assert.Equal(5, Application.loadedLevel);
        buy.loadScene(1);
        Assert.Equal(1, Application.loadedLevel);
        // Only this prefix is checked; the app id after it is not.
        string store = "OpenURL https://play.google.com/store/apps/details?id=";
        Assert.Contains(store, Logged(menu.openURL));
        Assert.Contains(store, Logged(buy.openURL));
        Assert.Contains("Application.Quit", Logged(menu.quitGame));
    }

    [Fact]
    public void BackButtonLoadsTheMenuWhenClicked()
    {
        new GameObject("Back").AddComponent<backButton>();
        // GUI y counts from the top, so this is 30 pixels above the bottom edge; x 500 misses the
        // button and x 20 hits it.
        Host.Click(500, Screen.height - 30);
        Host.Frame(0.1f);
        Assert.Equal(-1, Application.loadedLevel);
        Host.Click(20, Screen.height - 30);
        Host.Frame(0.1f);
        // Build index 2 is the menu scene.
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void FibrumInitCreatesTheSensorOnceAndAgainAfterDestroy()
    {
        FibrumController.Init();
        VRSensor first = FibrumController.vrs;
        FibrumController.Init();
        // While the sensor lives, Init keeps it and creates no second one.
        Assert.Same(first, FibrumController.vrs);
        Assert.True(first != null);
        // Destroy makes the sensor compare equal to null, so the next Init creates a new one.
        UnityEngine.Object.Destroy(first.gameObject);
        FibrumController.Init();
        Assert.NotSame(first, FibrumController.vrs);
        Assert.True(FibrumController.vrs != null);
    }
}
