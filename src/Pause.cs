/*
 * Pauses the game by setting the time scale to 0 and showing the pause panel, either on Escape or
 * when the application is paused; resuming restores a time scale of 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour {

	public GameObject pausePanel;
	public GameObject confirmExit;

	private bool paused;

	void Start()
	{
		Time.timeScale = 1;
		paused = false;
		pausePanel.SetActive (false);
		confirmExit.SetActive (false);
	}

	public void PressPause()
	{
		paused = true;
		Time.timeScale = 0;
		pausePanel.SetActive (true);
	}

	public void PressResume()
	{
		paused = false;
		Time.timeScale = 1;
		pausePanel.SetActive (false);
	}

	public void returnToMain(int index)
	{
		SceneManager.LoadScene(index);
	}

	void Update()
	{
		// The paused check keeps a held Escape from calling PressPause again every frame.
		if (Input.GetKey(KeyCode.Escape) && paused == false)
		{
			PressPause ();
		}
	}

	// Pauses when Lose Focus
	void OnApplicationPause (bool state) 
	{
		if (state == true)
			PressPause ();
	}
}
