using UnityEngine;
using System.Collections.Generic;

public class CharacterStats : MonoBehaviour {

	public GameObject playerPrefab;

	/// <summary>
	/// Builds the character table for a level: entry 0 is always the player, entries 1 onward are
	/// the level's enemy list in order, so callers index enemies from 1.
	/// </summary>
	public List<StatsAndAttributes> GenerateCharacterStats()
	{
		List<StatsAndAttributes> currentCharacterStat = new List<StatsAndAttributes> ();

		playerStats playerStats = CalculateStats.calculateStats ();
		List<spellStats> spells = CalculateStats.getSpells ();

		StatsAndAttributes newPlayer = new StatsAndAttributes ();
		newPlayer.CharacterPrefab = playerPrefab;
		newPlayer.MaxHealth = playerStats.health;
		newPlayer.MaxMana = playerStats.mana;
		// Armor is indexed by element number, and slot 0 is padded with zero so that def1..def3
		// land at indices 1..3.
		newPlayer.ElementalArmor.Add (0);
		newPlayer.ElementalArmor.Add (playerStats.def1);
		newPlayer.ElementalArmor.Add (playerStats.def2);
		newPlayer.ElementalArmor.Add (playerStats.def3);
		newPlayer.HealPerSec = playerStats.healPerSec;
		newPlayer.HealPerHit = playerStats.healPerHit;
		newPlayer.HealPerKill = playerStats.healPerKill;
		newPlayer.ManaPerSec = playerStats.manaPerSec;
		newPlayer.ManaPerHit = playerStats.manaPerHit;
		newPlayer.ManaPerKill = playerStats.manaPerKill;
		newPlayer.GoldPerKill = playerStats.goldPerKill;
		// Maps the raw stat onto a percent-style chance with a floor of 2.5, e.g. a stat of 100
		// gives 100/50 + 2.5 = 4.5.
		newPlayer.dropChance = playerStats.dropChance / 50.0f + 2.5f;
		newPlayer.MoveSpeed = playerStats.moveSpeed;
		newPlayer.AttackSpeed = playerStats.attackSpeed;
		newPlayer.VolleyCount = playerStats.attackVolley;
		newPlayer.ReloadDelay = playerStats.reloadSpeed;


		List<spellLoadouts> loadouts = new List<spellLoadouts> ();
		for (int i = 0; i < spells.Count; i++) {
			spellLoadouts loadout = new spellLoadouts ();
			loadout.projectileIndex = spells [i].projectileIndex;
			loadout.elementalIndex = spells [i].projectileElementalIndex;
			loadout.consumeMana = spells [i].projectileConsumeMana;
			loadout.generateMana = spells [i].projectileGenerateMana;
			loadout.projectileSpeed = spells [i].projectileSpeed;
			loadout.projectileAccuracy = spells [i].projectileAccuracy;
			loadout.ProjectileDamage = spells [i].projectileDamage;
			// Only the exact value 1 turns piercing on; any other value leaves it off.
			loadout.Piercing = spells [i].projectilePiercing == 1;
			loadout.split = spells [i].projectileSplit;

			loadout.impactIndex = spells [i].impactIndex;

			loadout.NovaChance = spells [i].impactNovaChance;
			loadout.NovaIndex = spells [i].impactNovaIndex;
			loadout.NovaSpeed = spells [i].impactNovaSpeed;
			loadout.NovaAccuracy = spells [i].impactNovaAccuracy;
			loadout.NovaDamage = spells [i].impactNovaDamage;

			loadout.stunChance = spells [i].impactStunChance;
			loadout.slowChance = spells [i].impactSlowChance;
			loadout.burnChance = spells [i].impactBurnChance;
			loadout.burnDamage = spells [i].impactBurnDamage;

			loadouts.Add (loadout);
		}
		newPlayer.LoadOuts = loadouts;



		currentCharacterStat.Add (newPlayer);

		// Enemy entries are shared references from the level setting, not copies.
		for(int i = 0 ; i < LevelProperties.levelSetting.enemyList.Count ; i++)
			currentCharacterStat.Add (LevelProperties.levelSetting.enemyList[i]);

		return currentCharacterStat;
	}


}
