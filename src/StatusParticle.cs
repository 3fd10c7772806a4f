/*
 * Plays a status effect's particle system when ImpactProperty applies burn, stun, slow or mana
 * burn; only slow has a matching stop call here.
 */
using UnityEngine;

public class StatusParticle : MonoBehaviour {

    public ParticleSystem burning;
    public ParticleSystem stun;
    public ParticleSystem slow;
    public ParticleSystem manaburn;

    public void initBurn()
    {
        burning.Play();
    }

    public void initStun()
    {
        stun.Play();
    }

    public void manaBurned()
    {
        manaburn.Play();
    }

    public void initSlow()
    {
        slow.Play();
    }

    public void stopSlow()
    {
        slow.Stop();
    }
}
