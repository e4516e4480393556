using UnityEngine;

public class backButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI () {
		// A 120 by 60 button at the bottom left loads scene index 2 when clicked.
		if (GUI.Button (new Rect (10, Screen.height - 65,120,60), "<< MENU")) {
			Application.LoadLevel (2);
		}
	}
}
