/*
 * Holds the named cross-platform button down every frame between pointer down and pointer up; a
 * press also asks the scene's PlayerControls to pick the nearest enemy first.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class AimButtonDown : MonoBehaviour {


	public string Name;
	private bool buttonDown;
	private PlayerControls PlayerController;

	void Start()
	{
		PlayerController = (PlayerControls) FindObjectOfType(typeof(PlayerControls));
	}
	public void PointerDown()
	{
		PlayerController.findNearestEnemy ();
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
