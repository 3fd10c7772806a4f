/*
 * Builds the per-level character table from the stored player stats and spells. The player's entry
 * comes first, followed by the current level's enemy entries, so callers can treat index 0 as the
 * player and higher indices as enemies.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterStats : MonoBehaviour {

	public GameObject playerPrefab;

	public List<StatsAndAttributes> GenerateCharacterStats()
	{
		List<StatsAndAttributes> currentCharacterStat = new List<StatsAndAttributes> ();

		playerStats playerStats = CalculateStats.calculateStats ();
		List<spellStats> spells = CalculateStats.getSpells ();

		StatsAndAttributes newPlayer = new StatsAndAttributes ();
		newPlayer.CharacterPrefab = playerPrefab;
		newPlayer.MaxHealth = playerStats.health;
		newPlayer.MaxMana = playerStats.mana;
		// Index 0 holds zero, so index n holds defn for n from 1 to 3.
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
		// Scales the stored drop stat down and adds a base; for example, 100 gives 100 / 50 + 2.5
		// = 4.5.
		newPlayer.dropChance = playerStats.dropChance / 50.0f + 2.5f;
		newPlayer.MoveSpeed = playerStats.moveSpeed;
		newPlayer.AttackSpeed = playerStats.attackSpeed;
		newPlayer.VolleyCount = playerStats.attackVolley;
		newPlayer.ReloadDelay = playerStats.reloadSpeed;


		List<spellLoadouts> tempList = new List<spellLoadouts> ();
		// Copies each spell record into a loadout and keeps the spells' order.
		for (int i = 0; i < spells.Count; i++) {
			spellLoadouts temp = new spellLoadouts ();
			temp.projectileIndex = spells [i].projectileIndex;
			temp.elementalIndex = spells [i].projectileElementalIndex;
			temp.consumeMana = spells [i].projectileConsumeMana;
			temp.generateMana = spells [i].projectileGenerateMana;
			temp.projectileSpeed = spells [i].projectileSpeed;
			temp.projectileAccuracy = spells [i].projectileAccuracy;
			temp.ProjectileDamage = spells [i].projectileDamage;
			// Only a stored value of exactly 1 counts as piercing; any other number gives false.
			temp.Piercing = (spells [i].projectilePiercing == 1) ? true : false;
			temp.split = spells [i].projectileSplit;

			temp.impactIndex = spells [i].impactIndex;

			temp.NovaChance = spells [i].impactNovaChance;
			temp.NovaIndex = spells [i].impactNovaIndex;
			temp.NovaSpeed = spells [i].impactNovaSpeed;
			temp.NovaAccuracy = spells [i].impactNovaAccuracy;
			temp.NovaDamage = spells [i].impactNovaDamage;

			temp.stunChance = spells [i].impactStunChance;
			temp.slowChance = spells [i].impactSlowChance;
			temp.burnChance = spells [i].impactBurnChance;
			temp.burnDamage = spells [i].impactBurnDamage;

			tempList.Add (temp);
		}
		newPlayer.LoadOuts = tempList;



		currentCharacterStat.Add (newPlayer);

		// Enemies follow the player in the level's list order, so enemy i of that list ends up at
		// index i + 1.
		for(int i = 0 ; i < LevelProperties.levelSetting.enemyList.Count ; i++)
			currentCharacterStat.Add (LevelProperties.levelSetting.enemyList[i]);

		return currentCharacterStat;
	}


}
