/*
 * Fires one Animator trigger per key press, mapping ten keyboard keys to the animation triggers
 * named below; keys pressed in the same frame fire several triggers.
 */
using UnityEngine;

public class Press : MonoBehaviour {

	public Animator anim;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// Triggers stay set until the Animator consumes them, so a press is not lost between
		// frames.
		if (Input.GetKeyDown (KeyCode.A)) {
			anim.SetTrigger ("WALK");
		}
		if (Input.GetKeyDown (KeyCode.S)) {
			anim.SetTrigger ("RUN");
		}
		if (Input.GetKeyDown (KeyCode.D)) {
			anim.SetTrigger ("JUMP");
		}
		if (Input.GetKeyDown (KeyCode.F)) {
			anim.SetTrigger ("ATTACK");
		}
		if (Input.GetKeyDown (KeyCode.G)) {
			anim.SetTrigger ("COMBO");
		}
		if (Input.GetKeyDown (KeyCode.H)) {
			anim.SetTrigger ("DAMAGE");
		}
		if (Input.GetKeyDown (KeyCode.J)) {
			anim.SetTrigger ("DIE");
		}
		if (Input.GetKeyDown (KeyCode.V)) {
			anim.SetTrigger ("ATTACK2");
		}
		if (Input.GetKeyDown (KeyCode.B)) {
			anim.SetTrigger ("ATTACK3");
		}
		if (Input.GetKeyDown (KeyCode.N)) {
			anim.SetTrigger ("SPRINT");
		}
		
	}
}
