using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A turret that aims at the oldest enemy still in its trigger range, and spins slowly while the
/// range is empty.
/// </summary>
public class RotateHead : MonoBehaviour {

	private GameObject TargetEnemy;
	private Rigidbody RB;

	public float attackRate;
	private float AttackLoop = 0.0f;
	public Transform gunPoint;

	[Header("Projectile Stats")]
	public float damage;
	public int element;
	public bool piercing;
	public GameObject Projectile;
	public float speed;


	[Header("impact Stats")]
	public float burnChance = 0f;
	public float burnDamage = 0f;
	public GameObject impactObj;
	public float novaChance = 0f;
	public float slowChance = 0f;
	public float stunChance = 0f;
	private List<GameObject> EnemiesInRange = new List<GameObject>();

	/// <summary>
	/// Projectile and impact settings are built once in Start, so changes made in the inspector
	/// after Start have no effect.
	/// </summary>
	private Projectile_DB.projectileProperties projectiles = new Projectile_DB.projectileProperties();
	private Projectile_DB.projectileProperties Nova = new Projectile_DB.projectileProperties();
	private Projectile_DB.impactProperties impact = new Projectile_DB.impactProperties();


	// Use this for initialization
	void Start () {
		RB = GetComponent<Rigidbody> ();

		projectiles.accuracy = 0f;
		projectiles.damage = damage;
		projectiles.elementalIndex = element;
		projectiles.piercing = piercing;
		projectiles.ProjectileObj = Projectile;
		projectiles.speed = speed;
		projectiles.split = 1;
		projectiles.isNova = false;

		Nova.accuracy = 0f;
		Nova.damage = damage;
		Nova.elementalIndex = element;
		Nova.piercing = piercing;
		Nova.ProjectileObj = Projectile;
		Nova.speed = speed;
		Nova.split = 1;
		Nova.isNova = true;

		impact.burnChance = burnChance;
		impact.burnDamage = burnDamage;
		impact.ImpactObj = impactObj;
		impact.NovaChance = novaChance;
		impact.NovaProjectile = Nova;
		impact.slowChance = slowChance;
		impact.stunChance = stunChance;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Enemy")
			EnemiesInRange.Add (other.gameObject);
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "Enemy")
			EnemiesInRange.Remove (other.gameObject);
	}


	void Update()
	{
		if (TargetEnemy) {
			// A target whose tag is no longer "Enemy" is treated as gone. Its slot is set to null
			// so the check below removes it.
			if (TargetEnemy.tag != "Enemy") {
				EnemiesInRange [0] = null;
			}
		}

		// remove object
		if (EnemiesInRange.Count > 0 && EnemiesInRange[0] == null) {
			EnemiesInRange.RemoveAt (0);
		}

		if (EnemiesInRange.Count > 0) {
			TargetEnemy = EnemiesInRange [0];

		} else {
			TargetEnemy = null;
			transform.eulerAngles += new Vector3 (0, 0.25f, 0);
		}

		if (TargetEnemy) {
			AttackLoop += Time.deltaTime;


			Vector3 dir = transform.position - TargetEnemy.transform.position;
			// The offset points from the target back to the turret, so 180 degrees is added to
			// face the target.
			float angle = Mathf.Atan2 (dir.x, dir.z) * Mathf.Rad2Deg + 180f;

			RB.rotation = Quaternion.Euler (0, angle, 0);


			if (AttackLoop > attackRate) {
				AttackLoop = 0;

				GameObject newProjectile = Instantiate (projectiles.ProjectileObj, gunPoint.position, transform.rotation) as GameObject;

				newProjectile.GetComponent<ProjectileProperty> ().initProjectile (projectiles, impact);

			}
		}
	}
}
