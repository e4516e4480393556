using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the objects that the menu's and a level's scene files would hold.
/// </summary>
public static class Scenes
{
    static T Add<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    // Scene 2: the main camera with its AudioListener, and the settings with their widgets.
    public static GameSettings Menu()
    {
        Camera camera = Add<Camera>("Main Camera");
        camera.gameObject.tag = "MainCamera";
        camera.gameObject.AddComponent<AudioListener>();
        GameSettings menu = Add<GameSettings>("Settings");
        menu.toggleFxFlag = Add<Toggle>("Sound");
        menu.toggleVRFlag = Add<Toggle>("VR");
        menu.toggleEasyFlag = Add<Toggle>("Easy");
        menu.sliderDifficulty = Add<Slider>("Difficulty");
        menu.sliderLensCorrectionStrength = Add<Slider>("Lens correction");
        menu.textGameModeButton = Add<Text>("Game mode");
        menu.textGameModeButton.text = "Arcade Mode";
        menu.text1GameModeButton = Add<Text>("Game mode note");
        menu.audioSource = menu.gameObject.AddComponent<AudioSource>();
        menu.muza = new AudioClip { name = "muza" };
        return menu;
    }

    // A level: the player with Riffle and its two eye cameras, texts, blank textures and clips,
    // the enemies, a backdrop behind them that is not an enemy, and the back button.
    public static Riffle Level(params Vector3[] enemyPositions)
    {
        Riffle riffle = Add<Riffle>("Player");
        riffle.cameraLeft = Add<Camera>("Camera left");
        riffle.cameraLeft.rect = new Rect(0, 0, 0.5f, 1);
        riffle.cameraRight = Add<Camera>("Camera right");
        riffle.cameraRight.rect = new Rect(0.5f, 0, 0.5f, 1);
        riffle.timeText = Add<GUIText>("Time");
        riffle.enemiesText = Add<GUIText>("Enemies");
        riffle.statusText = Add<GUIText>("Status");
        riffle.crosshairTexture = new Texture2D(64, 64);
        riffle.oneDotPic = new Texture2D(64, 64);
        riffle.twoDotPic = new Texture2D(64, 64);
        riffle.threeDotPic = new Texture2D(64, 64);
        riffle.successSound = new AudioClip { name = "success" };
        riffle.failedSound = new AudioClip { name = "failed" };
        riffle.pistolShot = new AudioClip { name = "pistol shot" };
        riffle.countdownBeep = new AudioClip { name = "countdown beep" };
        riffle.beep1 = new AudioClip { name = "beep 1" };
        riffle.beep2 = new AudioClip { name = "beep 2" };
        riffle.timeForScene = 30;
        riffle.currentLevel = 1;
        riffle.enemies = new List<GameObject>();
        foreach (Vector3 position in enemyPositions)
        {
            Enemy enemy = Add<Enemy>("Terrorist " + (riffle.enemies.Count + 1));
            enemy.gameObject.tag = "Enemy";
            enemy.transform.position = position;
            enemy.gameObject.AddComponent<SphereCollider>();
            riffle.enemies.Add(enemy.gameObject);
        }
        SphereCollider backdrop = Add<SphereCollider>("Backdrop");
        backdrop.transform.position = new Vector3(0, 0, 150);
        backdrop.transform.localScale = Vector3.one * 200;
        Add<backButton>("Back button");
        return riffle;
    }
}
