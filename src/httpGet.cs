/*
 * Checks for an update at startup. It fetches a remote version number, a download link and a
 * message, then either starts the game, offers the download or offers a retry. The panel's buttons
 * call gotoURL and retryGame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class httpGet : MonoBehaviour {

	[Header("Dont forget to put Version")]
	public int CurrentVersion;
	public GameObject httpPanel;
	public GameObject downloadButton;
	public GameObject retryButton;


	public Text message;

	private string http_Version;
	private string http_UrlLink;
	private string http_message;
	private string DownloadLink = string.Empty;

	public Init init;

	IEnumerator Start()
	{
		Application.targetFrameRate = 60;
		http_Version = "https://updates.example/game/version.txt";
		http_UrlLink = "https://updates.example/game/url.txt";
		http_message = "https://updates.example/game/message.txt";

		http_Version = "https://updates.example/game/version-android.txt";
		http_UrlLink = "https://updates.example/game/url-android.txt";
		http_message = "https://updates.example/game/message-android.txt";

		httpPanel.SetActive (false);
		downloadButton.SetActive (false);
		retryButton.SetActive (false);
		// All three requests start at once; the yields then wait on each in turn.
		WWW Version = new WWW (http_Version);
		WWW DlLink = new WWW (http_UrlLink);
		WWW Msg = new WWW (http_message);
		yield return Version;
		yield return DlLink;
		yield return Msg;

		// download version

		int pass = 1;

		if (!string.IsNullOrEmpty(Version.error))
		{
			print("Error downloading Version Number");    
			pass = 0;
		}
		if (!string.IsNullOrEmpty(DlLink.error))
		{
			print("Error downloading Link URL");    
			pass = 0;
		}
		if (!string.IsNullOrEmpty(Msg.error))
		{
			print("Error downloading message");    
			pass = 0;
		}


		int remoteVersion = 0;
		// A reply that does not parse as an integer is treated like a download error.
		if (pass == 1 && !int.TryParse (Version.text, out remoteVersion))
		{
			pass = 0;
		}

		if (pass == 1) 
		{
			// if outdatted
			if (CurrentVersion < remoteVersion)
			{
				httpPanel.SetActive (true);
				downloadButton.SetActive (true);
				message.text = Msg.text;
				DownloadLink = DlLink.text;
			}
			else
			{
				init.InitGame();
			}
		} 
		else // Retry Button
		{
			httpPanel.SetActive (true);
			retryButton.SetActive (true);
		}
	}

	public void gotoURL()
	{
		// DownloadLink stays empty unless the download panel was shown.
		Application.OpenURL (DownloadLink);
	}

	public void retryGame()
	{
		GameObject menuSound = FindObjectOfType<MenuSound> ().gameObject;
		Destroy (menuSound);
		SceneManager.LoadScene (0);
	}

}
