/*
 * Gives UI buttons two actions, loading a scene by build index or opening an external store page.
 * A coroutine polls each frame until an ad is ready, then shows it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;

public class buySettings : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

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

    public void openURL()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.cydalix.vrprosniper");
    }
}
