using UnityEngine;

/// <summary>
/// Right mouse button toggles between paused and running.
/// </summary>
public class pauseSS : MonoBehaviour {

	// Use this for initialization
	void Awake () 
	{
		pauseSS[] objs = FindObjectsOfType (typeof(pauseSS)) as pauseSS[];
		if (objs.Length > 1) {
			Destroy (this.gameObject);
		}

		DontDestroyOnLoad (this.gameObject);
		Destroy (this.gameObject);
	}



	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(1)){
			if (Time.timeScale == 1) {
				Time.timeScale = 0;

			} else {
				Time.timeScale = 1;
			}
		}
	}
}
