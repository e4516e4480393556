/*
 * Runs one timed level of an aim-to-shoot game. Each frame Update casts a ray along this object's
 * forward axis. Holding it on an "Enemy"-tagged object builds a timer that lights dots with beeps
 * and fires at 3.5 seconds. OnGUI turns the dot flags into a zoom target, and LateUpdate eases the
 * cameras' field of view toward it. endGame runs when the countdown passes zero or the kill count
 * reaches the listed enemy count. It plays a result sound, shows text and loads another scene
 * after five seconds. Effects, VR and easy mode come from the PlayerPrefs keys the settings menu
 * writes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Advertisements;

[RequireComponent(typeof(AudioSource))]

public class Riffle : MonoBehaviour
{
    /// <summary>
    /// Counts down the last five whole seconds. Each time the shown seconds drop below it, one beep
    /// plays and it decrements, so beeps fire at readouts 4, 3, 2, 1 and 0.
    /// </summary>
    private int beepCountdown = 5;
    private bool gameEnded;
    public AudioClip successSound;
    public AudioClip failedSound;
    public int currentLevel;
    public AudioClip pistolShot;
    public Texture2D crosshairTexture;
    Rect position;
    Rect position2;
    public Camera cameraRight;
    public Camera cameraLeft;
    int enemiesNo;
    public List<GameObject> enemies;
    public float timeForScene;
    int enemiesKilled;
    public GUIText timeText;
    public GUIText enemiesText;
    public GUIText statusText;
    public AudioClip countdownBeep;
    private Vector3 fwd;
    private float timer;
    float range = 10000f;
    /// <summary>
    /// Aim time in seconds on one enemy before the shot. The dots light at 1, 2 and 3 seconds, so
    /// the shot comes half a second after the third dot.
    /// </summary>
    float shootDelay = 3.5f;
    bool oneGreenDot;
    public Texture2D oneDotPic;
    public AudioClip beep1;
    bool beep1Played;
    bool twoGreenDot;
    public Texture2D twoDotPic;
    bool beep2Played;
    bool threeGreenDot;
    public Texture2D threeDotPic;
    public AudioClip beep2;
    bool beep3Played;
    bool fxFlag;
    bool vrFlag;

    private float defzoom;
    private float zoom;
    private float zoomSpeed = 1;
    // Use this for initialization

    void Start()
    {
        if (Advertisement.isSupported)
        {
            Debug.Log("Init add");
            Advertisement.Initialize("UNITY_ADS_GAME_ID", false);
        }
        enemiesNo = enemies.Count;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Each enemy gets "Rescale" through SendMessage with the stored difficulty, which is 0 if
        // never set. An enemy with no such method makes Unity log an error.
        RescaleEnemiesAccordingToSelectedLevel(PlayerPrefs.GetFloat("difficulty"));

        GetComponent<AudioSource>().loop = false;
        Cursor.visible = false;

        zoom = cameraLeft.fieldOfView;
        defzoom = zoom;
        if (PlayerPrefs.GetInt("fxFlag") == 1)
        {
            fxFlag = true;
        }
        else
        {
            fxFlag = false;
        }

        if (PlayerPrefs.GetInt("vrFlag") == 1)
        {
            vrFlag = true;
        }
        else
        {
            vrFlag = false;
        }

        if (vrFlag)
        {

            // Screen and texture sizes are integers, so these divide as integers. On a 1920-wide
            // screen with a 64-pixel crosshair, the left copy sits at x = (960 - 64) / 2 = 448 and
            // the right at 448 + 960 - 6 = 1402.
            position = new Rect((Screen.width / 2 - crosshairTexture.width) / 2, (Screen.height - crosshairTexture.height) / 2, crosshairTexture.width, crosshairTexture.height);
            position2 = new Rect((Screen.width / 2 - crosshairTexture.width) / 2 + Screen.width / 2 - 6, (Screen.height - crosshairTexture.height) / 2, crosshairTexture.width, crosshairTexture.height);
        }
        else
        {
            position = new Rect((Screen.width - crosshairTexture.width) / 2, (Screen.height - crosshairTexture.height) / 2, crosshairTexture.width, crosshairTexture.height);
        }
        enemiesText.text = "ENEMIES: " + enemiesKilled.ToString() + " / " + enemiesNo.ToString();

        if (!vrFlag)
        {
            cameraRight.enabled = false;
            cameraLeft.rect = new Rect (0,0,1,1);
        }
    }

    private void RescaleEnemiesAccordingToSelectedLevel(float difficulty)
    {
        foreach (GameObject go in enemies)
        {
            go.SendMessage("Rescale", difficulty);
        }
    }


    void OnGUI()
    {
        if (!gameEnded)
        {
            GUI.DrawTexture(position, crosshairTexture);
            if (vrFlag) GUI.DrawTexture(position2, crosshairTexture);
        }
        // Dots draw in the crosshair's rects, and the highest lit dot sets the zoom last.
        if (oneGreenDot)
        {
            // OnGUI can run several times per frame, but it writes the same zoom each time, so
            // only the lerp in LateUpdate moves the camera.
            zoom = defzoom - 20f;
            GUI.DrawTexture(position, oneDotPic);
            if (vrFlag) GUI.DrawTexture(position2, oneDotPic);
        }
        if (twoGreenDot)
        {
            zoom = defzoom - 21f;
            GUI.DrawTexture(position, twoDotPic);
            if (vrFlag) GUI.DrawTexture(position2, twoDotPic);
        }
        if (threeGreenDot)
        {
            zoom = defzoom - 22f;
            GUI.DrawTexture(position, threeDotPic);
            if (vrFlag) GUI.DrawTexture(position2, threeDotPic);
        }
    }

    void Update()
    {
        fwd = transform.TransformDirection(Vector3.forward);
        RaycastHit hit;
        if (Physics.Raycast(transform.position, fwd, out hit))
        {
            // Aim only counts when the hit is an enemy nearer than range while the level runs. Any
            // other hit within range clears the timer, dots, beeps and zoom, while a ray that hits
            // nothing leaves them as they were.
            if (hit.transform.tag == "Enemy" && hit.distance < range && !gameEnded)
            {
                showGreenDots();
                if (timer >= shootDelay)
                {
                    shot(hit.transform.gameObject);
                }
            }
            else
                if (hit.distance < range)
                {
                    timer = 0;
                    oneGreenDot = false;
                    twoGreenDot = false;
                    threeGreenDot = false;
                    beep1Played = false;
                    beep2Played = false;
                    beep3Played = false;
                    zoom = defzoom;
                }
        }

        if (!gameEnded)
        {
            // Easy mode is read from PlayerPrefs every frame and freezes the clock, so the level
            // can only end by reaching the enemy total.
            if (PlayerPrefs.GetInt("easyFlag") == 0)
            {
                timeForScene -= Time.deltaTime;
            }
        }

        if (timeForScene >= 0)
        {
            timeText.text = "TIME: " + ((int)timeForScene).ToString();
            // Example: at timeForScene 4.7 the readout is 4, below 5, so the text turns red, a
            // beep plays and the threshold drops to 4. The next beep then waits for readout 3.
            if ((int)timeForScene < beepCountdown)
            {
                timeText.color = Color.red;
                beepCountdown--;
                if (fxFlag)
                {
                    GetComponent<AudioSource>().clip = countdownBeep;
                    GetComponent<AudioSource>().Play();
                }
            }
        }
        else
        {
            timeText.text = "TIME: 0";
            if (!gameEnded)
            {
                endGame();
            }
        }
    }

    void endGame()
    {
        
        gameEnded = true;
        // The win text and scene change happen only for currentLevel 1, which sets "scene2" to 1
        // and loads scene 4.
        if (enemiesKilled >= enemiesNo)
        {
            if (fxFlag)
            {
                GetComponent<AudioSource>().clip = successSound;
                GetComponent<AudioSource>().Play();
            }
            if (vrFlag)
            {
                // In VR the text moves to a quarter of the width, so it centres on the left half
                // instead of the whole screen.
                statusText.pixelOffset = new Vector2(Screen.width / 4 - 150, -150);
            }
            else
            {
                statusText.pixelOffset = new Vector2(Screen.width / 2 - 150, -150);
            }
            if (currentLevel == 1)
            {
                statusText.text = "Mission Completed\nCongratulations!";
                PlayerPrefs.SetInt("scene2", 1);
                StartCoroutine(loadLevel(4));
            }
        }
        else
        {
            if (fxFlag)
            {
                GetComponent<AudioSource>().clip = failedSound;
                GetComponent<AudioSource>().Play();
            }
            statusText.pixelOffset = new Vector2(Screen.width / 2 - 150, -150);
            if (vrFlag)
            {
                statusText.pixelOffset = new Vector2(Screen.width / 4 - 150, -150);
            }
            else
            {
                statusText.pixelOffset = new Vector2(Screen.width / 2 - 150, -150);
            }

            statusText.text = "Mission Failed\nReloading";
            if (Advertisement.isSupported)
            {
                // Saves the show time in the same "H:M:S" text the settings menu parses, so the
                // menu's 60 second gap counts from this ad.
                System.DateTime now = System.DateTime.Now;
                string s = "" + now.Hour + ":" + now.Minute + ":" + now.Second;
                PlayerPrefs.SetString("timeLastAddPlayed", s);
                Debug.Log("Showing add");
                Advertisement.Show();
            }
            // A failed level loads scene currentLevel + 2, for example scene 3 for level 1.
            StartCoroutine(loadLevel(currentLevel + 2));
        }
    }

    IEnumerator ShowAdWhenReady()
    {
        while (!Advertisement.isReady())
            yield return new WaitForSeconds(1f);
        Advertisement.Show();
    }

    IEnumerator loadLevel(int level)
    {

        yield return new WaitForSeconds(5);
        Application.LoadLevel(level);
    }

    /// <summary>
    /// Called each frame the ray stays on an enemy. The played flags keep each beep to once per
    /// aim; the first two dots share beep1 and the third plays beep2.
    /// </summary>
    void showGreenDots()
    {
        timer += Time.deltaTime;

        if (timer > 1)
        {
            oneGreenDot = true;
            if (!beep1Played && fxFlag)
            {
                GetComponent<AudioSource>().clip = beep1;
                GetComponent<AudioSource>().Play();
                beep1Played = true;
            }
        }
        if (timer > 2)
        {
            twoGreenDot = true;
            if (!beep2Played && fxFlag)
            {
                GetComponent<AudioSource>().clip = beep1;
                GetComponent<AudioSource>().Play();
                beep2Played = true;
            }
        }
        if (timer > 3)
        {
            threeGreenDot = true;
            if (!beep3Played && fxFlag)
            {
                GetComponent<AudioSource>().clip = beep2;
                GetComponent<AudioSource>().Play();
                beep3Played = true;
            }
        }
    }

    void shot(GameObject shotObject)
    {
        GetComponent<AudioSource>().clip = pistolShot;
        if (fxFlag)
        {
            GetComponent<AudioSource>().Play();
        }
        Debug.Log("Shot terrorist: " + shotObject.name);
        shotObject.SendMessage("Die");
        // Clears aim progress and the zoom, so the next enemy needs the full 3.5 seconds.
        timer = 0;
        zoom = defzoom;
        beep1Played = false;
        beep2Played = false;
        beep3Played = false;
        oneGreenDot = false;
        twoGreenDot = false;
        threeGreenDot = false;
        enemiesKilled++;
        enemiesText.text = "ENEMIES: " + enemiesKilled.ToString() + " / " + enemiesNo.ToString();

        if (enemiesKilled >= enemiesNo)
        {
            endGame();
        }
    }
    void LateUpdate()
    {
        // A lerp factor of deltaTime closes about 1/60 of the remaining gap per frame at 60 fps.
        // From 60 toward a target of 40, the first frame gives about 59.67.
        cameraLeft.fieldOfView = Mathf.Lerp(cameraLeft.fieldOfView, zoom, Time.deltaTime * zoomSpeed);
        if (cameraRight.enabled)
        {
            cameraRight.fieldOfView = Mathf.Lerp(cameraRight.fieldOfView, zoom, Time.deltaTime * zoomSpeed);
        }
    }
}
