/*
 * Fills seven Text fields once on start from saved record counters in PlayerPrefs, so values show
 * as they stood when the screen loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class records : MonoBehaviour {

	/// <summary>
	/// Every Text field must be assigned, or Start stops at the first unassigned one.
	/// </summary>
	public Text maxLevel;
	public Text totalkills;
	public Text itemsbought;

	public Text totallevel;

	public Text totaldeaths;
	public Text itemssold;

	public Text itemsfound;

	// Use this for initialization
	void Start () {
		// A missing key reads as 0; only level and kills get wording, e.g. a saved 7 shows "Level
		// 7".
		maxLevel.text = "Level " + PlayerPrefs.GetInt ("Record_MaxLevel").ToString ();
		totalkills.text = PlayerPrefs.GetInt ("Record_TotalKill").ToString () + " Monsters killed";
		itemsbought.text = PlayerPrefs.GetInt ("Record_ItemsBought").ToString ();
		totallevel.text = PlayerPrefs.GetInt ("Record_TotalLevel").ToString ();
		totaldeaths.text = PlayerPrefs.GetInt ("Record_TotalDeath").ToString ();
		itemssold.text = PlayerPrefs.GetInt ("Record_ItemsSold").ToString ();
		itemsfound.text = PlayerPrefs.GetInt ("Record_ItemsFound").ToString ();
	}
}
