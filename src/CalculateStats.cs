/*
 * Turns the inventory into derived player data. calculateStats adds every equipped item's base
 * stats onto fixed starting values to make one playerStats. getSpells turns the default attack,
 * plus each equipped category 7 item, into a list of spellStats. generatePlayerProfile renders a
 * playerStats as display text. Both builders reload the list from Inventory.loadFromInventory on
 * each call, so they reflect the inventory at that moment.
 */
using UnityEngine;
using System.Collections.Generic;

public class CalculateStats{
	/// <summary>
	/// Starts from the base values below and adds each equipped item's stats whatever its category,
	/// so spell items count too. Fields not set here, such as healPerSec or dropChance, start at
	/// zero as float defaults.
	/// </summary>
	public static playerStats calculateStats(){
		List<item> items = Inventory.loadFromInventory ();
		playerStats tempStats = new playerStats ();
		tempStats.health = 1000;
		tempStats.mana = 1000;
		tempStats.def1 = 0;
		tempStats.def2 = 0;
		tempStats.def3 = 0;
		tempStats.goldPerKill = 3;
		tempStats.moveSpeed = 3;
		tempStats.attackSpeed = 0.5f;
		tempStats.attackVolley = 10;
		tempStats.reloadSpeed = 2.5f;
		// Only items whose equipped value is exactly 1 contribute; any other value is skipped.
		for(int i = 0; i < items.Count; i++){
			if(items[i].equipped == 1){
				tempStats.health += items[i].health;
				tempStats.mana += items[i].mana;
				tempStats.def1 += items[i].def1;
				tempStats.def2 += items[i].def2;
				tempStats.def3 += items[i].def3;
				tempStats.healPerSec += items[i].healPerSec;
				tempStats.healPerHit += items[i].healPerHit;
				tempStats.healPerKill += items[i].healPerKill;
				tempStats.manaPerSec += items[i].manaPerSec;
				tempStats.manaPerHit += items[i].manaPerHit;
				tempStats.manaPerKill += items[i].manaPerKill;
				tempStats.goldPerKill += items[i].goldPerKill;
				tempStats.dropChance += items[i].dropChance;
				tempStats.moveSpeed += items[i].moveSpeed;
				tempStats.attackSpeed += items[i].attackSpeed;
				tempStats.attackVolley += items[i].attackVolley;
				// Reload time is the one stat items lower: base 2.5 with two equipped items of
				// reloadSpeed 0.5 each gives 1.5 seconds.
				tempStats.reloadSpeed -= items[i].reloadSpeed;
			}
		}
		return tempStats;
	}
	/// <summary>
	/// Returns the built-in default attack first, so the list always has at least one entry. It is
	/// followed by one entry per equipped category 7 item, in inventory order.
	/// </summary>
	public static List<spellStats> getSpells(){
		List<item> items = Inventory.loadFromInventory ();
		List<spellStats> stats = new List<spellStats> ();
		// Fields not assigned for the default attack, such as mana cost, piercing and every nova,
		// stun, slow and burn value, stay zero.
		spellStats newStat = new spellStats ();
		newStat.projectileIndex = 0;
		newStat.projectileElementalIndex = 0;
		newStat.projectileGenerateMana = 5;
		newStat.projectileSpeed = 5.2f;
		newStat.projectileAccuracy = 0.35f;
		newStat.projectileDamage = 25;
		newStat.projectileSplit = 1;
		newStat.impactIndex = 0;
		stats.Add (newStat);
		for(int i = 0; i < items.Count; i++){
			if(items[i].category == 7 && items[i].equipped == 1){
				// Each spell item is copied field by field into its own entry, so its values
				// replace the defaults rather than adding to them.
				spellStats tempStat = new spellStats();
				tempStat.projectileIndex = items[i].projectileIndex;
				tempStat.projectileElementalIndex = items[i].projectileElementalIndex;
				tempStat.projectileConsumeMana = items[i].projectileConsumeMana;
				tempStat.projectileGenerateMana = items[i].projectileGenerateMana;
				tempStat.projectileSpeed = items[i].projectileSpeed;
				tempStat.projectileAccuracy = items[i].projectileAccuracy;
				tempStat.projectileDamage = items[i].projectileDamage;
				tempStat.projectilePiercing = items[i].projectilePiercing;
				tempStat.projectileSplit = items[i].projectileSplit;
				tempStat.impactIndex = items[i].impactIndex;
				tempStat.impactNovaChance = items[i].impactNovaChance;
				tempStat.impactNovaIndex = items[i].impactNovaIndex;
				tempStat.impactNovaSpeed = items[i].impactNovaSpeed;
				tempStat.impactNovaAccuracy = items[i].impactNovaAccuracy;
				tempStat.impactNovaDamage = items[i].impactNovaDamage;
				tempStat.impactStunChance = items[i].impactStunChance;
				tempStat.impactSlowChance = items[i].impactSlowChance;
				tempStat.impactBurnChance = items[i].impactBurnChance;
				tempStat.impactBurnDamage = items[i].impactBurnDamage;
				stats.Add(tempStat);
			}
		}
		return stats;
	}
	/// <summary>
	/// F0 rounds to whole numbers, so fractional stats show rounded. Move and attack speed are
	/// scaled by 100, so the base 3 and 0.5 read as 300 and 50.
	/// </summary>
	public static string generatePlayerProfile(playerStats stats){
		string output = "\nTotal Health: " + (stats.health).ToString("F0") + 
			"\nTotal Mana: " + (stats.mana).ToString("F0") + 
			"\nWater Defense: " + (stats.def1).ToString("F0") + 
			"\nFire Defense: " + (stats.def2).ToString("F0") + 
			"\nEarth Defense: " + (stats.def3).ToString("F0") + 
			"\nMove Speed: " + (stats.moveSpeed*100).ToString("F0") + 
			"\n\nAttack Speed: " + (stats.attackSpeed*100).ToString("F0") + 
			"\nAttacks Per Volley : " + stats.attackVolley + 
			"\nVolley Cooldown: " + (stats.reloadSpeed).ToString("F1") + " Secs\n";
		// Regeneration lines appear only when the total is positive; zero or negative values are
		// left out.
		if(stats.healPerSec > 0) output += "\nHeal Per Seconds: " + (stats.healPerSec).ToString("F0");
		if(stats.healPerHit > 0) output += "\nHeal Per Hit: " + (stats.healPerHit).ToString("F0");
		if(stats.healPerKill > 0) output += "\nHeal Per Kill: " + (stats.healPerKill).ToString("F0");
		if(stats.manaPerSec > 0) output += "\nMana Per Seconds: " + (stats.manaPerSec).ToString("F0");
		if(stats.manaPerHit > 0) output += "\nMana Per Hit: " + (stats.manaPerHit).ToString("F0");
		if(stats.manaPerKill > 0) output += "\nMana Per Kill: " + (stats.manaPerKill).ToString("F0");
		// Gold per kill is always listed. A positive drop chance is printed in its default number
		// format followed by a percent sign.
		output += "\nGold Per Kill: " + stats.goldPerKill;
		if(stats.dropChance > 0) output += "\nItem Drop Rate +" + stats.dropChance + "%";
		return output;
	}
}

/// <summary>
/// Holds every stat an item can carry. The code here treats equipped == 1 as equipped and category
/// 7 as a spell, reading base stats for totals and skill stats for spells.
/// </summary>
public class item{
	public int inventoryID;
	public int price;
	//Base Stats
	public string name;
	public int category;
	public float health;
	public float mana;
	public float def1;
	public float def2;
	public float def3;
	public float healPerSec;
	public float healPerHit;
	public float healPerKill;
	public float manaPerSec;
	public float manaPerHit;
	public float manaPerKill;
	public int goldPerKill;
	public float dropChance;
	public float moveSpeed;
	public float attackSpeed;
	public int attackVolley;
	public float reloadSpeed;
	//Skill Stats
	public int projectileIndex;
	public int projectileElementalIndex;
	public float projectileConsumeMana;
	public float projectileGenerateMana;
	public float projectileSpeed;
	public float projectileAccuracy;
	public float projectileDamage;
	public int projectilePiercing;
	public int projectileSplit;
	public int impactIndex;
	public float impactNovaChance;
	public int impactNovaIndex;
	public float impactNovaSpeed;
	public float impactNovaAccuracy;
	public float impactNovaDamage;
	public float impactStunChance;
	public float impactSlowChance;
	public float impactBurnChance;
	public float impactBurnDamage;
	//Other
	public int durability;
	public int equipped;
}
/// <summary>
/// Summed totals produced by calculateStats, with the same base stat fields as item.
/// </summary>
public class playerStats{
	public float health;
	public float mana;
	public float def1;
	public float def2;
	public float def3;
	public float healPerSec;
	public float healPerHit;
	public float healPerKill;
	public float manaPerSec;
	public float manaPerHit;
	public float manaPerKill;
	public int goldPerKill;
	public float dropChance;
	public float moveSpeed;
	public float attackSpeed;
	public int attackVolley;
	public float reloadSpeed;
}
/// <summary>
/// One attack's settings as returned by getSpells, mirroring the skill stat fields of item.
/// </summary>
public class spellStats{
	//Skill Stats
	public int projectileIndex;
	public int projectileElementalIndex;
	public float projectileConsumeMana;
	public float projectileGenerateMana;
	public float projectileSpeed;
	public float projectileAccuracy;
	public float projectileDamage;
	public int projectilePiercing;
	public int projectileSplit;
	public int impactIndex;
	public float impactNovaChance;
	public int impactNovaIndex;
	public float impactNovaSpeed;
	public float impactNovaAccuracy;
	public float impactNovaDamage;
	public float impactStunChance;
	public float impactSlowChance;
	public float impactBurnChance;
	public float impactBurnDamage;
}
