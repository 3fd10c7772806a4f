using UnityEngine;
using UnityEngine.UI;

public class UIScaler : MonoBehaviour {

	private Text text;

	void Start()
	{
		text = GetComponent<Text> ();
		// Font size is 10% of the screen width, e.g. 1080 px gives 108.
		text.fontSize = (int)(0.1f * Screen.width);
	}
}
