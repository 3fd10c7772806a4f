using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs one level: spawns the player, spawns enemies up to the level's limits, tracks kills, and
/// ends the run on a win or a loss.
/// </summary>
public class GameSetting : MonoBehaviour {

	public bool BaseMap;

	[HideInInspector] public List<StatsAndAttributes> Characters = new List<StatsAndAttributes>();
	public WaypointSystem waypoint;

	public UIProgressBar HealthBar;
	public Text healthPercentage;
	public UIProgressBar ManaBar;
	public Text ManaPercentage;

	public UIProgressBar KillProgress;

	public GameObject ReloadingBar;
	public UIProgressBar reloadProgress;
	public Text reloadText;

	public Image hitScreen;
	public float flashSpeed;
	private bool displayHitScreen = false;

	public Text[] goldCollected;
	public Text[] lootsCollected;

	private int maxOnScene;
	public int maxTotal = 20;
	[HideInInspector] public int currentTotal;
	[HideInInspector] public int currentKills;
	[HideInInspector] public int currentOnScene;
	private float spawnInterval = 1;
	private float spawnTimer = 0.0f;
	private GameObject[] spawners;
	private bool gameEnded = false;

	private GameObject MainCam;
	private GameObject player;

	[HideInInspector] 	public int golds;
	[HideInInspector] 	public int itemloots;
	private int gemOnScene;

	public GameObject winPanel;
	public GameObject losePanel;
	public Text goldWin;
	public Text lootsWin;
	public Text gemReward;

	private float winTimer = 5;
	private float loseTimer = 5;

	public GameObject floatingText;
	public GameObject damageText;

	public Canvas canvas;
	private bool showNotification;
	private float notificationDelay;
	private List<string> notification = new List<string>();

	void Start()
	{
		// FindObjectOfType returns null when no MenuSound exists, so this throws unless the scene
		// was reached from a menu that carries one.
		GameObject menuSound = FindObjectOfType<MenuSound> ().gameObject;
		Destroy (menuSound);

		PlayerPrefs.Save ();
		winPanel.SetActive (false);
		losePanel.SetActive (false);

		maxOnScene = LevelProperties.levelSetting.maxOnScene;
		maxTotal = LevelProperties.levelSetting.maxTotal;
		spawnInterval = LevelProperties.levelSetting.spawnInterval;
		gemOnScene = LevelProperties.levelSetting.gemReward;

		GameObject spawnpoint = GameObject.FindGameObjectWithTag("PlayerStartLocation");
		CharacterStats characterStats = (CharacterStats) FindObjectOfType(typeof(CharacterStats));
		// Characters must be built before the player is instantiated, because index 0 supplies the
		// player prefab.
		Characters = characterStats.GenerateCharacterStats();
		Instantiate(Characters[0].CharacterPrefab, spawnpoint.transform.position, Quaternion.identity);
		// The start marker is destroyed after use, so a later search for this tag finds nothing.
		Destroy (spawnpoint);
		reduceEquippedDurability ();

		MainCam = GameObject.FindGameObjectWithTag ("MainCamera");
		// This lookup runs after the Instantiate above, so the prefab must carry the "Player" tag.
		player = GameObject.FindGameObjectWithTag ("Player");

		if (BaseMap) {
			PlayerPrefs.SetInt ("UnderAttack", 1);
			spawners = waypoint.Spawners;
		}
		else
			spawners = GameObject.FindGameObjectsWithTag ("Spawner");
		hitScreen.color = Color.clear;
		SpawnEnemy ();
	}

	private void reduceEquippedDurability()
	{
		List<item> inventory = Inventory.loadFromInventory ();
		// Every play costs each equipped item one durability point. Items that reach 0 are
		// removed, and i is stepped back so the next item, which shifts into slot i, is not
		// skipped.
		for (int i = 0; i < inventory.Count; i++) 
		{
			if ( inventory [i].equipped == 1) 
			{
				inventory [i].durability--;
				if (inventory [i].durability == 0) {
					inventory.RemoveAt (i);
					i--;

					PlayerPrefs.SetInt ("ItemBroke", PlayerPrefs.GetInt ("ItemBroke") + 1);
				}
			}
		}
		Inventory.saveToInventory (inventory);

	}

	public void DisplayHitScreen()
	{
		displayHitScreen = true;
	}

	void Update(){

		if (displayHitScreen) {
			// A hit sets the overlay straight to 35% alpha. Later frames ease it toward clear at a
			// rate set by flashSpeed.
			hitScreen.color = new Color (1f, 1f, 1f, 0.35f);
			displayHitScreen = false;
		} else {
			hitScreen.color = Color.Lerp(hitScreen.color, Color.clear, flashSpeed * Time.deltaTime);
		}

		// lootsCollected is indexed with goldCollected's length, so the two arrays must be the
		// same size.
		for (int i = 0; i < goldCollected.Length; i++) {
			goldCollected [i].text = golds.ToString ();
			lootsCollected [i].text = itemloots.ToString ();
		}

		KillProgress.fillAmount = (float)currentKills / maxTotal;

		spawnTimer += Time.deltaTime;
		// A spawn needs all of these together: the interval has elapsed, there is room on the
		// scene, the total cap is not reached, and the game is still running.
		if (spawnTimer > spawnInterval &&currentOnScene < maxOnScene && currentTotal < maxTotal && !gameEnded) {
			SpawnEnemy ();
			spawnTimer = 0;
		}

		if (!gameEnded) {
			MainCam.transform.position = new Vector3 (player.transform.position.x, 
				player.transform.position.y + 10, player.transform.position.z - 10);
		}

		// Uses equality, so kills must reach maxTotal exactly. Overshooting the cap would never
		// trigger the win.
		if (currentKills == maxTotal && !gameEnded) {
			PlayerWon ();
		}

		// The timers idle at 5. Setting one to 0 starts a 3-second delay, after which the panel is
		// shown and the timer goes back to 5 so this runs only once.
		if (winTimer < 4) {
			winTimer += Time.deltaTime;
			if (winTimer > 3) {
				winTimer = 5;
				winPanel.SetActive (true);
			}
		}
		if (loseTimer < 4) {
			loseTimer += Time.deltaTime;
			if (loseTimer > 3) {
				loseTimer = 5;
				losePanel.SetActive (true);
			}
		}

		// Notifications are queued and released one at a time, at most one every 0.25 s, so
		// messages raised together do not overlap.
		if (notification.Count > 0 && showNotification) {
			GameObject label = Instantiate(floatingText, canvas.transform.localPosition, Quaternion.identity) as GameObject;
			label.transform.SetParent(canvas.transform);
			label.GetComponent<Text>().text = notification[0];
			notification.RemoveAt(0);
			showNotification = false;
		}
		notificationDelay += Time.deltaTime;

		if (notificationDelay > 0.25f && notification.Count > 0)
		{
			notificationDelay = 0;
			showNotification = true;
		}

	}

	public Vector3 getSpawnLocation(){
		return spawners [Random.Range (0, spawners.Length)].transform.position;
	}

	public void SpawnEnemy()
	{
		currentTotal += 1;
		currentOnScene += 1;

		// The range starts at 1 to skip the player entry, and the upper bound is exclusive, so
		// every enemy entry can be picked.
		int enemyIndex = Random.Range(1,Characters.Count);

		GameObject enemy = Instantiate (Characters [enemyIndex].CharacterPrefab, getSpawnLocation(), Quaternion.identity) as GameObject;
		// Each enemy component gets the index of its entry in Characters so it can read its own
		// stats.
		enemy.GetComponent<AI> ().characterSetting = enemyIndex;
		enemy.GetComponent<CharCombat> ().characterSetting = enemyIndex;
		enemy.GetComponent<CharHealth> ().characterSetting = enemyIndex;
	}

	public void PlayerDie()
	{
		gameEnded = true;
		loseTimer = 0;
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		foreach (GameObject enemy in enemies) {
			enemy.GetComponent<AI> ().isDead = true;
			enemy.GetComponent<CharCombat> ().isDead = true;
		}
		if (BaseMap) {
			PlayerPrefs.SetInt ("UnderAttack", 2);
			// On the base map a loss takes 10% of stored gold with integer division, e.g. 255
			// gives 25, and records that amount as pending.
			int gold = PlayerPrefs.GetInt ("playerGold") / 10;
			PlayerPrefs.SetInt ("playerGoldPending", gold);
			PlayerPrefs.SetInt ("playerGold", PlayerPrefs.GetInt ("playerGold") - gold);
		}

		PlayerPrefs.Save ();
	}

	void PlayerWon()
	{
		player.GetComponent<PlayerControls> ().isDead = true;
		gameEnded = true;

		goldWin.text = golds.ToString ();
		lootsWin.text = itemloots.ToString ();
		gemReward.text = gemOnScene.ToString ();
		winTimer = 0;
		// Rewards are added to the saved totals once, since PlayerWon only runs while gameEnded is
		// false.
		PlayerPrefs.SetInt ("playerGold", PlayerPrefs.GetInt ("playerGold") + golds);
		PlayerPrefs.SetInt ("playerLoot", PlayerPrefs.GetInt ("playerLoot") + itemloots);
		PlayerPrefs.SetInt ("playerGem", PlayerPrefs.GetInt ("playerGem") + gemOnScene);
		if (BaseMap) {
			PlayerPrefs.SetInt ("UnderAttack", 3);
			PlayerPrefs.SetInt ("playerGemPending", gemOnScene);
		}
		PlayerPrefs.Save ();
	}

	public void displayManaOut()
	{
		notification.Add("Out of Mana!");
	}

	public void displayStunned()
	{
		notification.Add("Stunned!");
	}
	public void displaySlowed()
	{
		notification.Add("Slowed!");
	}
	public void displayBurned()
	{
		notification.Add("Burned!");
	}
	public void displayManaBurned()
	{
		notification.Add("Mana Burned!");
	}

	public void displayDamageReceived(int element, float damage)
	{
		GameObject label = Instantiate(damageText, canvas.transform.localPosition + new Vector3(0,30,0), Quaternion.identity) as GameObject;
		if (element == 1) {
			// Each element number has its own text colour. Any other element keeps the prefab's
			// colour.
			label.GetComponent<Text>().color = new Color(.36f,.52f,.88f,100f);
		} else if (element == 2) {
			label.GetComponent<Text>().color = new Color(.86f,.55f,.15f,100f);
		} else if (element == 3) {
			label.GetComponent<Text>().color = new Color(.11f,.69f,.16f,100f);
		}
		label.transform.SetParent(canvas.transform);
		label.GetComponent<Text>().text = "-" + damage;
	}

}
