using UnityEngine;
using UnityEngine.Advertisements;


/// <summary>
/// Both callbacks are empty, so attaching this component does nothing.
/// </summary>
public class UnityAdvertising : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
