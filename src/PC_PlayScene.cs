/*
 * Drives a character on a map scene from the cross-platform axes and keeps the camera above and
 * behind it. It also saves and restores the character's x and z position per charNum in
 * PlayerPrefs.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class PC_PlayScene : MonoBehaviour {

	private CharMove moveComponent;
	public GameObject MainCam;
	public float MoveSpeed;
	public int charNum = 1;

	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		moveComponent = GetComponent<CharMove>();
		// Keys are prefixed by charNum, so each character number keeps its own position; missing
		// keys read as 0.
		transform.position = new Vector3 (PlayerPrefs.GetFloat (charNum + "playerPosX"),0,PlayerPrefs.GetFloat (charNum + "playerPosZ"));
	}

	// Update is called once per frame
	void Update () {

		float moveHorizontal = CrossPlatformInputManager.GetAxis("Horizontal");
		float moveVertical = CrossPlatformInputManager.GetAxis("Vertical");

		moveComponent.movement = new Vector3 (moveHorizontal, 0, moveVertical) * MoveSpeed;


		// Facing only updates while Move is held, so releasing the stick keeps the last heading.
		if (CrossPlatformInputManager.GetButton ("Move"))
			moveComponent.angle = Mathf.Atan2 (moveHorizontal, moveVertical) * Mathf.Rad2Deg;

		MainCam.transform.position = new Vector3 (transform.position.x, 
			transform.position.y + 4.75f, transform.position.z - 3.5f);
		
		// Falling below y -0.1 resets the character to the origin.
		if (transform.position.y < -0.1f)
			transform.position = new Vector3 (0, 0, 0);


	}

	void OnDestroy()
	{
		PlayerPrefs.SetFloat (charNum + "playerPosX", transform.position.x);
		PlayerPrefs.SetFloat (charNum + "playerPosZ", transform.position.z);
		PlayerPrefs.Save();
	}
}
