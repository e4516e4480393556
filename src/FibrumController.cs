/*
 * Instantiates the sensor prefab from Resources once and keeps its VRSensor component in a shared
 * static field.
 */
using UnityEngine;

public static class FibrumController
{
    public static VRSensor vrs;
    public static VRCamera vrCamera;

    public static void Init()
    { 
        // This check makes repeated Init calls do nothing while a sensor is held.
        if (vrs == null)
        {
            GameObject sensorObject = GameObject.Instantiate(Resources.Load("FibrumResources/VRSensor", typeof(GameObject))) as GameObject;
            vrs = sensorObject.GetComponent<VRSensor>();
        }
    }
}
