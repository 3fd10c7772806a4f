/*
 * Destroys its object at start when the flag that matches the current aim mode, read from the
 * ManualAim key, is set.
 */
using UnityEngine;

public class UIHide : MonoBehaviour {

	public bool destroyOnAutoAim;
	public bool destroyOnManualAim;
	void Start () {
		if (PlayerPrefs.HasKey ("ManualAim") == false) {
			if (destroyOnAutoAim)
				Destroy (gameObject);
		} else if (PlayerPrefs.HasKey ("ManualAim") == true) {
			if (destroyOnManualAim)
				Destroy (gameObject);
		}
	}
}
