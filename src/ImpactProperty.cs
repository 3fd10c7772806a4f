/*
 * Applies a spell impact's effects to the collider a projectile hit. The impact object removes
 * itself after timeToLive, may fire a ring of nova projectiles, drains mana from Player targets,
 * and rolls separately for stun, slow and burn. Colliders tagged Level get no status effects, and
 * the isNova flag stops a nova's own impacts from starting another ring.
 */
using UnityEngine;

//This class is attach to spell impact prefab
public class ImpactProperty : MonoBehaviour {
    public float timeToLive;

    public void initImpact(Projectile_DB.impactProperties impact, Collider target, bool isNova)
    {
        Destroy(gameObject, timeToLive);

        float rand = Random.Range(0f, 100f);
        // NovaChance is a percentage. With NovaChance 25, a roll from 0 to 100 below 25 triggers
        // the ring, about one hit in four. Nova projectiles pass isNova true, so their impacts
        // skip this block.
        if (impact.NovaChance > rand && isNova == false)
        {
            // Steps of 45 degrees from 0 to 315 give eight projectiles spread evenly around the Y
            // axis, each raised 0.25 units above the impact point.
            for (int i = 0; i < 360; i += 45)
            {
                GameObject projectile = Instantiate(impact.NovaProjectile.ProjectileObj, new Vector3( gameObject.transform.position.x, gameObject.transform.position.y + 0.25f , gameObject.transform.position.z), Quaternion.Euler(0, i, 0)) as GameObject;
                // The struck target is taken out of each nova's collisions so the ring does not
                // hit it again; level geometry keeps colliding.
                if(target.tag != "Level"){
                    Physics.IgnoreCollision(target, projectile.GetComponent<Collider>());    
                }
                // Each nova carries this same impact data, so its own hits roll stun, slow and
                // burn again.
                projectile.GetComponent<ProjectileProperty>().initProjectile(impact.NovaProjectile, impact);
            }
        }

        //burn mana
        if(target.tag == "Player"){
            if(impact.manaBurn > 0)
            {
                target.GetComponent<CharCombat>().displayManaBurned();
                target.GetComponent<CharCombat>().CurrentMana -= impact.manaBurn;
                target.GetComponent<StatusParticle>().manaBurned();
            }
        }

        //status effects
        //Stun
        rand = Random.Range(0f, 100f);
        // Each status gets a fresh roll, so the effects are independent. With stunChance 30 and
        // slowChance 30, both land on about 9% of hits.
        if(impact.stunChance > rand && target.tag != "Level")
        {
            target.GetComponent<Animator>().SetTrigger("stunned");
            if(target.tag == "Enemy"){
                target.GetComponent<AI>().stunned = true;
            }

            if(target.tag == "Player"){
                target.GetComponent<PlayerControls>().stunned = true;
                target.GetComponent<PlayerControls>().displayStun();
            }
            target.GetComponent<StatusParticle>().initStun();
        }

        //Slow
        rand = Random.Range(0f, 100f);
        if(impact.slowChance > rand && target.tag != "Level")
        {
            if(target.tag == "Enemy"){
                target.GetComponent<AI>().slowed = true;
            }

            if(target.tag == "Player"){
                target.GetComponent<PlayerControls>().slowed = true;
                target.GetComponent<PlayerControls>().displaySlow();
            }
            target.GetComponent<StatusParticle>().initSlow();
        }

        //Burn
        rand = Random.Range(0f, 100f);
        if(impact.burnChance > rand && target.tag != "Level")
        {
            target.GetComponent<CharHealth>().burnDamage = impact.burnDamage;
            target.GetComponent<CharHealth>().burned = true;
            target.GetComponent<StatusParticle>().initBurn();
        }
    }
}
