/*
 * Holds serializable base stats for a character, set in the Inspector, plus its list of spell
 * loadouts. Each spellLoadouts entry is the raw source Projectile_DB reads to build a projectile
 * and its impact. Its index fields must therefore fall within that component's prefab arrays.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StatsAndAttributes {
    /*Player and Enemy have base stats defined here*/
    //Character Prefab
    public GameObject CharacterPrefab;
    //Character Stats
    public float MaxHealth = 100;
    public float MaxMana = 100;

    //Character Attributes
    public List<float> ElementalArmor = new List<float>();
    [Tooltip("This stats only affects player")]
    public int GoldPerKill;
    [Tooltip("This stats only affects player")]
    public float dropChance;
    public bool charging;

    //Health & Mana regen
    [Tooltip("This stats only affects player")]
    public float HealPerSec = 5f;
    [Tooltip("This stats only affects player")]
    public float HealPerHit = 1f;
    [Tooltip("This stats only affects player")]
    public float HealPerKill = 5f;

    [Tooltip("This stats only affects player")]
    public float ManaPerSec = 5f;
    [Tooltip("This stats only affects player")]
    public float ManaPerHit = 1f;
    [Tooltip("This stats only affects player")]
    public float ManaPerKill = 5f;

    //Movespeed 
    public float MoveSpeed = 2f;
    public float AttackSpeed = 1f;
    public int VolleyCount = 2;
    public float ReloadDelay = 1f;

    //AI TARGETING SYSTEM DEFAULT PARAMETERS
    [Header("AI Behavior")]
    [Tooltip("Ticking this will overwrite chase distance, attack range, projectile speed, accuracy and projectile obj")]
    public bool isMelee = true;
    public float stopChasingDistance = 6f;
    public float attackRange = 10f;

    //DPS Calculation
    public float chargeDamage = 10f;
    public float chargeInterval = 5f;

    //Skill LoadOuts
    public List<spellLoadouts> LoadOuts = new List<spellLoadouts>();
}

[System.Serializable]
public class spellLoadouts
{
    /// <summary>
    /// projectileIndex selects from Projectile_DB.ProjectileObjs, where index 0 is the melee or
    /// neutral projectile.
    /// </summary>
    [Header("Projectile Behavior")]
    public int projectileIndex;
    public float projectileSpeed = 10f;
    /// <summary>
    /// Used as a plus-or-minus range for a per-step yaw. 0 flies straight, and larger values curve
    /// more.
    /// </summary>
    public float projectileAccuracy = 1f;
    public float ProjectileDamage = 50f;
    /// <summary>
    /// Passed with the damage to CharHealth.applyDamage on each character hit.
    /// </summary>
    public int elementalIndex;
    public int split = 1;

    public float consumeMana;
    public float generateMana;
    public bool Piercing;

    [Header("Impact Behavior")]
    public int impactIndex;
    /// <summary>
    /// ImpactProperty drains ManaBurn only from colliders tagged Player.
    /// </summary>
    [Tooltip("Ability for enemies only")]
    public float ManaBurn;

    /// <summary>
    /// NovaChance is a 0 to 100 percentage. The Nova fields describe the eight-projectile ring
    /// ImpactProperty spawns, with NovaIndex selecting from ProjectileObjs.
    /// </summary>
    [Header("")]
    public float NovaChance;
    public int NovaIndex;
    public float NovaSpeed = 10f;
    public float NovaAccuracy = 1f;
    public float NovaDamage = 10f;

    /// <summary>
    /// Each chance is rolled separately per hit as a 0 to 100 percentage. A value of 0 never
    /// applies, and values above 100 always do.
    /// </summary>
    [Header("")]
    public float stunChance;

    [Header("")]
    public float slowChance;

    [Header("")]
    public float burnChance;
    /// <summary>
    /// Written into CharHealth.burnDamage when the burn roll succeeds.
    /// </summary>
    public float burnDamage = 25f;
}
