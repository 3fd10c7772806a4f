/*
 * Hides this object on start while the saved death count is zero or unset.
 */
using UnityEngine;

public class greyRecord : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt("Record_TotalDeath") == 0) {
			gameObject.SetActive(false);
		}
	}
}
