/*
 * Toggles the aiming mode by the presence of the ManualAim key, where absent means auto aim and
 * present means manual aim; the label follows the mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingAim : MonoBehaviour {

	public Text aimText;

	void Start () {
		if (PlayerPrefs.HasKey ("ManualAim") == false) {
			aimText.text = "Auto Aim";
		} else {
			aimText.text = "Manual Aim";
		}
		
	}
	

	public void ToggleAimSetting()
	{
		if (PlayerPrefs.HasKey ("ManualAim") == false) {
			PlayerPrefs.SetInt ("ManualAim", 1);
			aimText.text = "Manual Aim";
		} else if (PlayerPrefs.HasKey ("ManualAim") == true) {
			PlayerPrefs.DeleteKey ("ManualAim");
			aimText.text = "Auto Aim";
		}
	}
}
