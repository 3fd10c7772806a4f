/*
 * Builds per-character lists of projectile and impact settings by finding the scene's GameSetting
 * and reading the loadouts of the character at the given index. For each loadout entry,
 * projectile() and impact() each produce one entry, in loadout order, so the two lists line up by
 * index. The index fields in each loadout pick prefabs from the ProjectileObjs and ImpactObjs
 * arrays assigned in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class Projectile_DB : MonoBehaviour {

    //0 is always melee for AI and neutral for Player
    [Header("Projectile 0 is always Melee or neutral(Player)")]
    public GameObject[] ProjectileObjs;
    /// <summary>
    /// Loadout impactIndex values are positions in this array.
    /// </summary>
    public GameObject[] ImpactObjs;

    /// <summary>
    /// Reassigned at the start of both projectile() and impact(), so it holds whatever the latest
    /// scene search returned.
    /// </summary>
    private GameSetting GS;

    public List<projectileProperties> projectile(int characterSetting)
    {
        // FindObjectOfType searches the scene on every call; if it finds no GameSetting, GS is
        // null and the loop header throws.
        GS = FindObjectOfType(typeof(GameSetting)) as GameSetting;
        List<projectileProperties> projectiles = new List<projectileProperties>();

        // The loadout count is read once into c; a character with no loadouts yields an empty
        // list, and an out-of-range characterSetting throws.
        for (int i = 0, c = GS.Characters[characterSetting].LoadOuts.Count; i < c; i++)
        {
            projectileProperties projectile = new projectileProperties();
            projectile.ProjectileObj = ProjectileObjs[GS.Characters[characterSetting].LoadOuts[i].projectileIndex];
            projectile.speed = GS.Characters[characterSetting].LoadOuts[i].projectileSpeed;
            projectile.accuracy = GS.Characters[characterSetting].LoadOuts[i].projectileAccuracy;
            projectile.generateMana = GS.Characters[characterSetting].LoadOuts[i].generateMana;
            projectile.consumeMana = GS.Characters[characterSetting].LoadOuts[i].consumeMana;
            projectile.elementalIndex = GS.Characters[characterSetting].LoadOuts[i].elementalIndex;
            projectile.piercing = GS.Characters[characterSetting].LoadOuts[i].Piercing;
            projectile.split = GS.Characters[characterSetting].LoadOuts[i].split;
            // Marks this as a regular shot; the projectiles built in impact() set this to true
            // instead.
            projectile.isNova = false;
            projectile.damage = GS.Characters[characterSetting].LoadOuts[i].ProjectileDamage;
            projectiles.Add(projectile);
        }

        return projectiles;
    }

    public List<impactProperties> impact(int characterSetting)
    {
        GS = FindObjectOfType(typeof(GameSetting)) as GameSetting;
        List<impactProperties> impacts = new List<impactProperties>();
        #region NovaImpact
        for (int i = 0, c = GS.Characters[characterSetting].LoadOuts.Count; i < c; i++)
        {
            impactProperties impact = new impactProperties();
            impact.ImpactObj = ImpactObjs[GS.Characters[characterSetting].LoadOuts[i].impactIndex];
            impact.manaBurn = GS.Characters[characterSetting].LoadOuts[i].ManaBurn;
            impact.NovaChance = GS.Characters[characterSetting].LoadOuts[i].NovaChance;
            impact.stunChance = GS.Characters[characterSetting].LoadOuts[i].stunChance;
            impact.slowChance = GS.Characters[characterSetting].LoadOuts[i].slowChance;
            impact.burnChance = GS.Characters[characterSetting].LoadOuts[i].burnChance;
            impact.burnDamage = GS.Characters[characterSetting].LoadOuts[i].burnDamage;
            /*Nova effect Projectile*/
            projectileProperties projectileNova = new projectileProperties();
            projectileNova.isNova = true;
            projectileNova.ProjectileObj = ProjectileObjs[GS.Characters[characterSetting].LoadOuts[i].NovaIndex];
            projectileNova.speed = GS.Characters[characterSetting].LoadOuts[i].NovaSpeed;
            projectileNova.accuracy = GS.Characters[characterSetting].LoadOuts[i].NovaAccuracy;
            projectileNova.damage = GS.Characters[characterSetting].LoadOuts[i].NovaDamage;
            // Each impact carries its own nova projectile, taken from the same loadout entry as
            // the impact.
            impact.NovaProjectile = projectileNova;
            impacts.Add(impact);
        }

        #endregion
        return impacts;
    }


    /// <summary>
    /// Plain data holder filled by projectile() and by impact() for novas.
    /// </summary>
    public class projectileProperties
    {
        //generic
        public bool isNova;
        public GameObject ProjectileObj;
        public int elementalIndex;

        public float damage;
        public float speed;
        public float accuracy;
        public float generateMana;
        public float consumeMana;
        public bool piercing;
        public int split;
    }

    public class impactProperties
    {
        public GameObject ImpactObj;
        public float manaBurn;
        public float NovaChance;
        public projectileProperties NovaProjectile;
        public float stunChance;
        public float slowChance;
        public float burnChance;
        public float burnDamage;
    }
}
