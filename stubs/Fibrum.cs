// Stand-in for the Fibrum VR SDK, a headset device's SDK that can't be had here: its two
// components, which read no sensor here, and the sensor prefab that the SDK ships in Resources.
using UnityEngine;

public class VRSensor : MonoBehaviour
{
    // The prefab asset: a GameObject with a VRSensor, kept out of the scene as an asset is.
    internal static GameObject Prefab()
    {
        GameObject prefab = new GameObject("VRSensor");
        prefab.AddComponent<VRSensor>();
        GameObject.scene.Remove(prefab);
        return prefab;
    }
}

public class VRCamera : MonoBehaviour
{
}
