using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rises and pulses in scale, then fades out. It destroys itself 1 second after it appears.
/// </summary>
public class FloatingText : MonoBehaviour {

	public float floatDistance;
	public float animateScale = 1;

	private Text text;
	private float defaultScale;
	private float currentScale;
	private float lerp = 0;
	private int state = 0;
	private RectTransform rectTransform;

	void Start()
	{
		rectTransform = GetComponent<RectTransform> ();
		text = GetComponent<Text> ();
		defaultScale = rectTransform.localScale.x;
		currentScale = defaultScale;
	}

	void Update()
	{
		lerp += Time.deltaTime;

		rectTransform.localPosition = new Vector3(0, Mathf.Lerp(rectTransform.localPosition.y, rectTransform.localPosition.y + floatDistance, lerp),0);

		// Grows to animateScale over the first 0.1 s, shrinks back by 0.3 s, and after that only
		// fades.
		if (state == 0) {
			currentScale = Mathf.Lerp (defaultScale, defaultScale * animateScale, lerp * 10f);
			if (lerp > 0.1f)
				state = 1;

		}
		if (state == 1) {
			currentScale = Mathf.Lerp (defaultScale * animateScale, defaultScale, (lerp - 0.1f) * 5f);
			if (lerp * 5f > 1.5f)
				state = 2;

		}

		rectTransform.localScale = new Vector3 (currentScale, currentScale, 1);

		if (state == 2) {
			text.CrossFadeAlpha(0, 0.15f, false);
		}

		if (lerp > 1) {
			Destroy (gameObject);
		}
	}
}
