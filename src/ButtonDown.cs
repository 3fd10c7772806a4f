/*
 * PointerDown and PointerUp set a held flag that Update turns into the state of a named virtual
 * button.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class ButtonDown : MonoBehaviour {

	public string Name;
	bool buttonDown;

	public void PointerDown() 
	{
		buttonDown = true;
	}

	public void PointerUp()
	{
		buttonDown = false;
	}

	void Update()
	{
		// Runs every frame, so the state is resent even when unchanged.
		if(buttonDown)
		{
			CrossPlatformInputManager.SetButtonDown(Name);
		}
		else
		{
			CrossPlatformInputManager.SetButtonUp(Name);
		}
	}
}
