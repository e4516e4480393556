/*
 * Each test builds a level with Scenes.Level and turns the player by setting transform.forward. It
 * then advances the host in 0.1 s frames with Run and checks the GUI draws, audio clips, texts,
 * saved settings and the level requested. Settings the level reads are put in PlayerPrefs before
 * its first frame.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class LevelTests : Fresh
{
    /// <summary>
    /// These are directions from the origin, where Scenes.Level leaves the player and both cameras.
    /// A ray along backdrop passes well clear of the two enemies (radius 0.5 at x ±2, z 10). It
    /// hits the Backdrop sphere of radius 100 centred at z 150, so the aim lands on something that
    /// is not an enemy.
    /// </summary>
    static readonly Vector3 left = new Vector3(-2, 0, 10), right = new Vector3(2, 0, 10), backdrop = new Vector3(0, 3, 10);

    [Fact]
    public void AimingLightsTheDotsZoomsAndKills()
    {
        PlayerPrefs.SetInt("fxFlag", 1);
        Riffle riffle = Scenes.Level(left, right);
        AudioSource audio = riffle.GetComponent<AudioSource>();
        riffle.transform.forward = left;
        // Run(0.5f) is Round(0.5 / 0.1) = 5 frames, and only the crosshair is drawn so far.
        Run(0.5f);
        Assert.Single(GUI.drawn);
        // The first dot appears by 1.1 s, the second by 2.1 s with beep1, and the third by 3.1 s
        // with beep2 and a field of view narrowed below 59.
        Run(0.6f);
        Assert.Equal(2, GUI.drawn.Count);
        Assert.Same(riffle.beep1, audio.clip);
        Run(1.0f);
        Assert.Equal(3, GUI.drawn.Count);
        Run(1.0f);
        Assert.Equal(4, GUI.drawn.Count);
        Assert.Same(riffle.beep2, audio.clip);
        Assert.True(riffle.cameraLeft.fieldOfView < 59);
        // At 3.4 s the enemy still stands, and the next two frames kill it, so the shot falls
        // between 3.4 and 3.6 s.
        Run(0.3f);
        Assert.True(riffle.enemies[0].activeSelf);
        Assert.Contains("Shot terrorist: Terrorist 1", Logged(() => Run(0.2f)));
        Assert.False(riffle.enemies[0].activeSelf);
        Assert.Equal("ENEMIES: 1 / 2", riffle.enemiesText.text);
        Assert.Equal("", riffle.statusText.text);

        // Turning to the backdrop before 3.5 s starts the aim over.
        riffle.transform.forward = right;
        // 2.5 s is short of a kill, and one frame off target takes the GUI back to the crosshair
        // alone.
        Run(2.5f);
        riffle.transform.forward = backdrop;
        Run(0.1f);
        Assert.Single(GUI.drawn);
        riffle.transform.forward = right;
        // Another 3.0 s is again short, which shows the 2.5 s before were not carried over.
        Run(3.0f);
        Assert.True(riffle.enemies[1].activeSelf);
    }

    [Fact]
    public void KillingEveryEnemyOnLevel1Wins()
    {
        Riffle riffle = Scenes.Level(left);
        riffle.transform.forward = left;
        // With a single enemy, one kill at 3.6 s wins the level and saves scene2 as 1.
        Run(3.6f);
        Assert.Equal("Mission Completed\nCongratulations!", riffle.statusText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("scene2"));
        // The next level, 4, is requested between 8.4 and 8.8 s.
        Run(4.8f);
        Assert.Equal(-1, Application.loadedLevel);
        Run(0.4f);
        Assert.Equal(4, Application.loadedLevel);
    }

    [Fact]
    public void TimeRunningOutFailsAndReloads()
    {
        PlayerPrefs.SetInt("fxFlag", 1);
        int shown = Advertisement.shown;
        Riffle riffle = Scenes.Level(left, right);
        AudioSource audio = riffle.GetComponent<AudioSource>();
        // With 6 s the countdown shows 5 after 0.5 s, turns red with the countdown beep at 4, and
        // reaches 0 by 6.5 s.
        riffle.timeForScene = 6;
        riffle.transform.forward = backdrop;
        Run(0.5f);
        Assert.Equal("TIME: 5", riffle.timeText.text);
        Assert.Equal(Color.white, riffle.timeText.color);
        Run(1.0f);
        Assert.Equal("TIME: 4", riffle.timeText.text);
        Assert.Equal(Color.red, riffle.timeText.color);
        Assert.Same(riffle.countdownBeep, audio.clip);
        Run(5.0f);
        Assert.Equal("TIME: 0", riffle.timeText.text);
        Assert.Equal("Mission Failed\nReloading", riffle.statusText.text);
        Assert.Same(riffle.failedSound, audio.clip);
        // Failing shows one ad and stores the time of it.
        Assert.Equal(shown + 1, Advertisement.shown);
        Assert.NotEqual("", PlayerPrefs.GetString("timeLastAddPlayed"));
        // The reload of level 3 is requested between 10.9 and 11.3 s.
        Run(4.4f);
        Assert.Equal(-1, Application.loadedLevel);
        Run(0.4f);
        Assert.Equal(3, Application.loadedLevel);
    }

    [Fact]
    public void EasyModeFreezesTheClock()
    {
        PlayerPrefs.SetInt("easyFlag", 1);
        Riffle riffle = Scenes.Level(left);
        riffle.transform.forward = backdrop;
        Run(2.0f);
        Assert.Equal(30, riffle.timeForScene);
        Assert.Equal("TIME: 30", riffle.timeText.text);
    }

    [Theory, InlineData(0f, 1f), InlineData(1f, 0.5f)]
    public void DifficultyRescalesEveryEnemy(float difficulty, float scale)
    {
        PlayerPrefs.SetFloat("difficulty", difficulty);
        Riffle riffle = Scenes.Level(left, right);
        Host.Frame(0.1f);
        // Enemy.Rescale multiplies the scale by 1 − difficulty / 2, so 0 keeps 1 and 1 gives 0.5.
        Assert.All(riffle.enemies, enemy => Assert.Equal(scale, enemy.transform.localScale.x));
    }

    [Theory, InlineData(true), InlineData(false)]
    public void VrDrawsInEachHalfAndKeepsBothCameras(bool vr)
    {
        PlayerPrefs.SetInt("vrFlag", vr ? 1 : 0);
        Riffle riffle = Scenes.Level(left);
        riffle.transform.forward = left;
        Run(1.1f);
        // The crosshair, then the first dot, in each half in VR and in the middle without it.
        float[] x = vr ? new[] { 448f, 1402f, 448f, 1402f } : new[] { 928f, 928f };
        Assert.Equal(x, GUI.drawn.Select(d => d.position.x));
        // Without VR the right camera is disabled and the left one covers the whole screen.
        Assert.Equal(vr, riffle.cameraRight.enabled);
        Assert.Equal(vr ? new Rect(0, 0, 0.5f, 1) : new Rect(0, 0, 1, 1), riffle.cameraLeft.rect);
    }
}
