/*
 * Moves a spawned projectile forward every physics step. On trigger contact it spawns the impact,
 * damages Player or Enemy colliders, and removes itself unless it pierces. initProjectile must run
 * right after Instantiate to fill in the stats. Start caches the Rigidbody and caps the
 * projectile's life at five seconds.
 */
using UnityEngine;

public class ProjectileProperty : MonoBehaviour {
    public bool MeleeProjectile = false;

    //Properties
    Rigidbody RB;

    bool isNova;
    float projectileSpeed;
    float projectileAccuracy;
    float projectileDamage;
    bool isPiercing;

    Projectile_DB.impactProperties impactProperties;
    int elementalIndex;

	void Start () {
        RB = GetComponent<Rigidbody>();
        Destroy(gameObject, 5f);
	}

    //This function is called after creation of projectile
    public void initProjectile(Projectile_DB.projectileProperties projectile, Projectile_DB.impactProperties impact)
    {
        isNova = projectile.isNova;
        projectileSpeed = projectile.speed;
        // The yaw is drawn once from plus or minus accuracy and applied every FixedUpdate. A draw
        // of 0.4 curves the path by 0.4 degrees per physics step.
        projectileAccuracy = Random.Range(-projectile.accuracy, projectile.accuracy);
        projectileDamage = projectile.damage;
        elementalIndex = projectile.elementalIndex;
        isPiercing = projectile.piercing;
        
        impactProperties = impact;
    }

	void FixedUpdate () {
        RB.velocity = transform.forward * projectileSpeed;
        transform.Rotate(new Vector3(0, projectileAccuracy, 0));
	}

    void OnTriggerEnter(Collider other)
    {
        // Destroy is deferred to the end of the frame, so the checks below still run and an impact
        // is still spawned on this contact.
        if (MeleeProjectile == true && other.tag == "Level")
        {
            Destroy(gameObject);
        }

        // Projectiles pass through their own side: a PlayerProjectile ignores Player colliders and
        // an EnemyProjectile ignores Enemy colliders. IgnoreCollision stops later contacts with
        // that collider from firing at all.
        if(((tag == "PlayerProjectile" && other.tag == "Player") || (tag == "EnemyProjectile" && other.tag == "Enemy")))
        {
            Physics.IgnoreCollision(GetComponent<Collider>(), other);
        }else
        {
            GameObject impact = Instantiate(impactProperties.ImpactObj, transform.position, transform.rotation) as GameObject;
            impact.GetComponent<ImpactProperty>().initImpact(impactProperties, other, isNova);

            if(other.tag == "Player" || other.tag == "Enemy")
            {
                other.GetComponent<CharHealth>().applyDamage(projectileDamage, elementalIndex);
            }

            // Piercing projectiles keep flying through characters and stop only on Level
            // colliders.
            if(isPiercing == false)
            {
                Destroy(gameObject); 
            }else if(isPiercing == true && other.tag == "Level")
            {
                Destroy(gameObject);
            }
        }
    }
}
