/*
 * Runs the settings menu. Start resets the game mode, may show an ad, and copies stored
 * PlayerPrefs values into the effects, VR and easy toggles and the difficulty slider. The change
 * handlers do the reverse, writing each control's value back under the same keys, which Riffle
 * reads when a level starts and, for "easyFlag", on every frame. The mode button cycles its own
 * label and the stored "gameMode", and startGameLevel reads that value to choose the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GameSettings : MonoBehaviour
{

    public static bool fxFlag;
    public static bool vrFlag;
    public Toggle toggleFxFlag;
    public Toggle toggleVRFlag;
    public Toggle toggleEasyFlag;
    public Slider sliderDifficulty;
    public Slider sliderLensCorrectionStrength;
    public AudioSource audioSource;
    public AudioClip muza;
    public Text textGameModeButton;
    public Text text1GameModeButton;

    // Use this for initialization
    void Start()
    {
        // Every menu load starts back in mode 1, so a mode picked earlier lasts only until this
        // scene loads again.
        PlayerPrefs.SetInt("gameMode", 1);
        showAdevertisement();
        // Camera.main needs a camera tagged MainCamera in the scene; without one this line throws
        // before any setting is loaded.
        Camera.main.gameObject.GetComponent<AudioListener>().enabled = true;

        if (PlayerPrefs.GetInt("fxFlag") == 1)
        {
            toggleFxFlag.isOn = true;
            audioSource.clip = muza;
            audioSource.Play();
        }
        else toggleFxFlag.isOn = false;

        if (PlayerPrefs.GetInt("vrFlag") == 1)
        {
            toggleVRFlag.isOn = true;
        }
        else toggleVRFlag.isOn = false;

        if (PlayerPrefs.GetInt("easyFlag") == 1)
        {
            toggleEasyFlag.isOn = true;
        }
        else toggleEasyFlag.isOn = false;


        sliderDifficulty.value = PlayerPrefs.GetFloat("difficulty");
    }

    private void showAdevertisement()
    {
        // The last ad time is stored as "H:M:S" text with no date and rebuilt on today's date, or on
        // yesterday's when that time is still ahead. For example, stored "14:5:30" read at 14:06:45
        // gives a 75 second gap, which passes the 60 second check.
        string lastAdTimeText = PlayerPrefs.GetString("timeLastAddPlayed");
        System.DateTime now = System.DateTime.Now;
        bool storeTimeRegardless = false;
        // A missing key reads back as empty, so the first run shows no ad and only records the
        // current time. The stored text must hold three colon-separated integers, or the indexing
        // or int.Parse throws.
        if (lastAdTimeText != string.Empty)
        {
            string[] tokens = lastAdTimeText.Split(new[] { ':' });
            int h1 = int.Parse(tokens[0]);
            int m1 = int.Parse(tokens[1]);
            int s1 = int.Parse(tokens[2]);
            System.DateTime lastAdTime = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month,
                                                             System.DateTime.Now.Day, h1, m1, s1);
            // Example of the day rollback: stored "23:59:30" read at 00:00:10 moves to the
            // previous day, giving 40 seconds, so the ad is skipped.
            if (lastAdTime > now) lastAdTime = lastAdTime.AddDays(-1);
            System.TimeSpan diff = now - lastAdTime;
            if (diff >= System.TimeSpan.FromSeconds(60))
            {
                if (Advertisement.isSupported)
                {
                    Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
                    StartCoroutine(ShowAdWhenReady());
                    // The time is saved only when an ad is started or on the first run; a skipped
                    // check or missing ad support keeps the older time, so the gap keeps growing.
                    storeTimeRegardless = true;
                }
            }
            else
            {
                Debug.Log("Add skipped - not enough time elapsed from last show): " + diff + "; Last:" + lastAdTime);
            }
        }
        else storeTimeRegardless = true;
        if (storeTimeRegardless)
        {
            // Fields are not zero padded, so 9:05:03 is saved as "9:5:3", which the parser above
            // accepts. Riffle writes the same format when it shows an ad.
            string s = "" + now.Hour + ":" + now.Minute + ":" + now.Second;
            PlayerPrefs.SetString("timeLastAddPlayed", s);
        }
    }

    /// <summary>
    /// Polls once per frame until an ad is ready. The coroutine belongs to this component, so it
    /// ends if a scene change destroys the object first.
    /// </summary>
    IEnumerator ShowAdWhenReady()
    {

        while (!Advertisement.isReady())
            yield return null;

        Advertisement.Show();
    }

    public void loadScene(int sceneToChangeTo)
    {

        Application.LoadLevel(sceneToChangeTo);
    }

    public void startGameLevel(int sceneToChangeTo)
    {
        // Mode 1 loads the requested scene; modes 2 and 3 load scene 4 whatever index the button
        // passes.
        if (PlayerPrefs.GetInt("gameMode") == 1)
        {
            Application.LoadLevel(sceneToChangeTo);
        }
        else
        {
            Application.LoadLevel(4);
        }
    }

    public void openURL()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.cydalix.vrprosniper");
    }

    public void changeFX()
    {

        if (toggleFxFlag.isOn)
        {
            PlayerPrefs.SetInt("fxFlag", 1);
            audioSource.clip = muza;
            audioSource.Play();
        }
        else
        {
            PlayerPrefs.SetInt("fxFlag", 0);
            audioSource.clip = muza;
            audioSource.Stop();
        }
    }

    public void changeVR()
    {
        if (toggleVRFlag.isOn)
        {
            PlayerPrefs.SetInt("vrFlag", 1);
        }
        else
        {
            PlayerPrefs.SetInt("vrFlag", 0);
        }
    }

    public void changeLens()
    {
        PlayerPrefs.SetFloat("lensCorrectionStrength", sliderLensCorrectionStrength.value);
    }

    public void changeEasyFlag()
    {
        if (toggleEasyFlag.isOn)
        {
            PlayerPrefs.SetInt("easyFlag", 1);
        }
        else
        {
            PlayerPrefs.SetInt("easyFlag", 0);
        }
    }

    public void changeLevel()
    {
        PlayerPrefs.SetFloat("difficulty", sliderDifficulty.value);
    }

    public void gameMode()
    {
        // Cycles by exact label text: Arcade Mode (1), then Save Hostage (2), then Time Trial (3),
        // then back. Any other label falls to the default and resets to Arcade Mode, so a renamed
        // label sends that step there.
        switch (textGameModeButton.text)
        {
            case "Arcade Mode":
                PlayerPrefs.SetInt("gameMode", 2);
                textGameModeButton.text = "Save Hostage";
                textGameModeButton.alignment = TextAnchor.MiddleLeft;
                text1GameModeButton.text = "(Pro only)";
                break;
            case "Save Hostage":
                PlayerPrefs.SetInt("gameMode", 3);
                textGameModeButton.text = "Time Trial";
                textGameModeButton.alignment = TextAnchor.MiddleLeft;
                text1GameModeButton.text = "(Pro only)";
                break;
            case "Time Trial":
                PlayerPrefs.SetInt("gameMode", 1);
                textGameModeButton.text = "Arcade Mode";
                textGameModeButton.alignment = TextAnchor.MiddleCenter;
                text1GameModeButton.text = "";
                break;
            default:
                PlayerPrefs.SetInt("gameMode", 1);
                textGameModeButton.text = "Arcade Mode";
                textGameModeButton.alignment = TextAnchor.MiddleCenter;
                text1GameModeButton.text = "";
                break;
        }
    }

    public void quitGame()
    {
        Debug.Log("Quitting...");
        Application.Quit();
    }
}
