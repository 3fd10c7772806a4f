/*
 * Turns UI pointer down and up events into a cross-platform button named Name and reasserts its
 * state every frame.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class MoveButtonDown : MonoBehaviour {


	public string Name;
	private bool buttonDown;

	public void PointerDown()
	{
		buttonDown = true;
	}

	public void PointerUp()
	{
		buttonDown = false;
	}

	void Update () {
		if (buttonDown) {
			CrossPlatformInputManager.SetButtonDown (Name);
		}
		else
			CrossPlatformInputManager.SetButtonUp (Name);
	}
}
