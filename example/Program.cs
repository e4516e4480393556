// The start: does Unity's part for the menu and level 1 on the stand-ins: builds each scene's
// objects, makes the player's clicks and the headset's turning, and runs the frames.
using System;
using UnityEngine;

const float step = 0.1f;

Console.WriteLine("== Menu (scene 2)");
GameSettings menu = Scenes.Menu();
Host.Frame(step);
Console.WriteLine("Sound " + menu.toggleFxFlag.isOn + ", VR " + menu.toggleVRFlag.isOn + ", easy " + menu.toggleEasyFlag.isOn
                  + ", difficulty " + menu.sliderDifficulty.value + ", music playing " + menu.audioSource.isPlaying);

menu.toggleFxFlag.isOn = true;
menu.changeFX();
Console.WriteLine("Sound on, music playing " + menu.audioSource.isPlaying);
menu.sliderDifficulty.value = 0.5f;
menu.changeLevel();
Console.WriteLine("Difficulty " + PlayerPrefs.GetFloat("difficulty"));
for (int i = 0; i < 3; i++)
{
    menu.gameMode();
    Console.WriteLine("Game mode: " + menu.textGameModeButton.text + " " + menu.text1GameModeButton.text);
}
menu.startGameLevel(3);
if (Application.loadedLevel != 3)
    return 1;

Console.WriteLine("== Level 1 (scene 3)");
Host.NewScene();
Riffle riffle = Scenes.Level(new Vector3(-3, 0, 12), new Vector3(0, 1, 15), new Vector3(4, -1, 10));
FibrumController.Init();
Console.WriteLine("VR sensor there: " + (FibrumController.vrs != null));
string shown = "";
for (int frame = 0; frame < 1000 && Application.loadedLevel == 3; frame++)
{
    // The headset turns the player toward the next enemy still standing.
    GameObject target = riffle.enemies.Find(e => e.activeSelf);
    if (target != null)
        riffle.transform.forward = target.transform.position - riffle.transform.position;
    Host.Frame(step);
    string texts = riffle.timeText.text + " | " + riffle.enemiesText.text + " | " + riffle.statusText.text.Replace("\n", " ");
    if (texts != shown)
        Console.WriteLine(shown = texts);
}
Console.WriteLine("Level requested: " + Application.loadedLevel);
return Application.loadedLevel == 4 ? 0 : 1;
