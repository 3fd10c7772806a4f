using System.Collections.Generic;
using UnityEngine;

public class Inventory
{
    public Inventory()
    {
    }

    /// <summary>
    /// Removes every per-slot key for slots 0 to 99 and then flushes the store to disk. This range
    /// must cover every index a save can write, otherwise a slot beyond it keeps its old values and
    /// can be loaded as a leftover item after a shorter list is saved.
    /// </summary>
    public static void deleteAllInventory() //ALERT delete existing before attempting a new save to prevent item migration
    {
        // The number of slots cleared here is fixed and does not depend on how many items were
        // saved last time.
        for (int i = 0; i < 100; i++) //because of deleting each, it must be larger than what it would be if not deleting
        {
            // Keys that do not exist are simply ignored by DeleteKey, so slots that were never
            // used are safe to clear.
            PlayerPrefs.DeleteKey(i + "isEquipped");
            PlayerPrefs.DeleteKey(i + "durability");
            PlayerPrefs.DeleteKey(i + "category");
            PlayerPrefs.DeleteKey(i + "name");
            PlayerPrefs.DeleteKey(i + "health");
            PlayerPrefs.DeleteKey(i + "mana");
            PlayerPrefs.DeleteKey(i + "def1");
            PlayerPrefs.DeleteKey(i + "def2");
            PlayerPrefs.DeleteKey(i + "def3");
            PlayerPrefs.DeleteKey(i + "healPerSec");
            PlayerPrefs.DeleteKey(i + "healPerHit");
            PlayerPrefs.DeleteKey(i + "healPerKill");
            PlayerPrefs.DeleteKey(i + "manaPerSec");
            PlayerPrefs.DeleteKey(i + "manaPerHit");
            PlayerPrefs.DeleteKey(i + "manaPerKill");
            PlayerPrefs.DeleteKey(i + "goldPerKill");
            PlayerPrefs.DeleteKey(i + "dropChance");
            PlayerPrefs.DeleteKey(i + "moveSpeed");
            PlayerPrefs.DeleteKey(i + "attackSpeed");
            PlayerPrefs.DeleteKey(i + "attackVolley");
            PlayerPrefs.DeleteKey(i + "reloadSpeed");
            PlayerPrefs.DeleteKey(i + "projectileIndex");
            PlayerPrefs.DeleteKey(i + "projectileElementalIndex");
            PlayerPrefs.DeleteKey(i + "projectileConsumeMana");
            PlayerPrefs.DeleteKey(i + "projectileGenerateMana");
            PlayerPrefs.DeleteKey(i + "projectileSpeed");
            PlayerPrefs.DeleteKey(i + "projectileAccuracy");
            PlayerPrefs.DeleteKey(i + "projectileDamage");
            PlayerPrefs.DeleteKey(i + "projectilePiercing");
            PlayerPrefs.DeleteKey(i + "projectileSplit");
            PlayerPrefs.DeleteKey(i + "impactIndex");
            PlayerPrefs.DeleteKey(i + "impactNovaChance");
            PlayerPrefs.DeleteKey(i + "impactNovaIndex");
            PlayerPrefs.DeleteKey(i + "impactNovaSpeed");
            PlayerPrefs.DeleteKey(i + "impactNovaAccuracy");
            PlayerPrefs.DeleteKey(i + "impactNovaDamage");
            PlayerPrefs.DeleteKey(i + "impactStunChance");
            PlayerPrefs.DeleteKey(i + "impactSlowChance");
            PlayerPrefs.DeleteKey(i + "impactBurnChance");
            PlayerPrefs.DeleteKey(i + "impactBurnDamage");
        }
        // Save flushes the removals so that a crash before the next write cannot bring back the
        // deleted slots.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes each item under keys made of its list index and a field name, for example "3name" or
    /// "3def1", so the list order becomes the slot order that loading reads back. An empty list
    /// leaves only the cleared store. Loading reads at most 100 slots, so items past index 99 are
    /// written but never read back.
    /// </summary>
    public static void saveToInventory(List<item> item)
    {

        // Clearing first matters because stats equal to zero or below are skipped below, so an old
        // positive value under the same key would otherwise survive and be read back into this
        // slot's item.
        deleteAllInventory();

        // The index of each item in the list becomes its storage slot, so reordering the list
        // before saving changes which keys each item is stored under.
        for (int i = 0; i < item.Count; i++)
        {
            // Only positive values are written. Zero, negative or missing stats are left without a
            // key, so loading returns zero for them and a negative value comes back as zero.
            if (item[i].equipped > 0)
            {
                PlayerPrefs.SetInt(i + "isEquipped", item[i].equipped);
            }

            PlayerPrefs.SetInt(i + "durability", item[i].durability);
            PlayerPrefs.SetInt(i + "category", item[i].category);
            // The name is always written, even when it is empty, because loading treats a slot
            // with a name key as an item and a slot without one as the end of the list.
            PlayerPrefs.SetString(i + "name", item[i].name);

            if (item[i].health > 0)
            {
                PlayerPrefs.SetFloat(i + "health", item[i].health);
            }

            if (item[i].mana > 0)
            {
                PlayerPrefs.SetFloat(i + "mana", item[i].mana);
            }

            if (item[i].def1 > 0)
            {
                PlayerPrefs.SetFloat(i + "def1", item[i].def1);
            }

            if (item[i].def2 > 0)
            {
                PlayerPrefs.SetFloat(i + "def2", item[i].def2);
            }

            if (item[i].def3 > 0)
            {
                PlayerPrefs.SetFloat(i + "def3", item[i].def3);
            }

            if (item[i].healPerSec > 0)
            {
                PlayerPrefs.SetFloat(i + "healPerSec", item[i].healPerSec);
            }

            if (item[i].healPerHit > 0)
            {
                PlayerPrefs.SetFloat(i + "healPerHit", item[i].healPerHit);
            }

            if (item[i].healPerKill > 0)
            {
                PlayerPrefs.SetFloat(i + "healPerKill", item[i].healPerKill);
            }

            if (item[i].manaPerSec > 0)
            {
                PlayerPrefs.SetFloat(i + "manaPerSec", item[i].manaPerSec);
            }

            if (item[i].manaPerHit > 0)
            {
                PlayerPrefs.SetFloat(i + "manaPerHit", item[i].manaPerHit);
            }

            if (item[i].manaPerKill > 0)
            {
                PlayerPrefs.SetFloat(i + "manaPerKill", item[i].manaPerKill);
            }

            if (item[i].goldPerKill > 0)
            {
                PlayerPrefs.SetInt(i + "goldPerKill", item[i].goldPerKill);
            }

            if (item[i].dropChance > 0)
            {
                PlayerPrefs.SetFloat(i + "dropChance", item[i].dropChance);
            }

            if (item[i].moveSpeed > 0)
            {
                PlayerPrefs.SetFloat(i + "moveSpeed", item[i].moveSpeed);
            }

            if (item[i].attackSpeed > 0)
            {
                PlayerPrefs.SetFloat(i + "attackSpeed", item[i].attackSpeed);
            }

            if (item[i].attackVolley > 0)
            {
                PlayerPrefs.SetInt(i + "attackVolley", item[i].attackVolley);
            }

            if (item[i].reloadSpeed > 0)
            {
                PlayerPrefs.SetFloat(i + "reloadSpeed", item[i].reloadSpeed);
            }

            if (item[i].projectileIndex > 0)
            {
                PlayerPrefs.SetInt(i + "projectileIndex", item[i].projectileIndex);
            }

            if (item[i].projectileElementalIndex > 0)
            {
                PlayerPrefs.SetInt(i + "projectileElementalIndex", item[i].projectileElementalIndex);
            }

            if (item[i].projectileConsumeMana > 0)
            {
                PlayerPrefs.SetFloat(i + "projectileConsumeMana", item[i].projectileConsumeMana);
            }

            if (item[i].projectileGenerateMana > 0)
            {
                PlayerPrefs.SetFloat(i + "projectileGenerateMana", item[i].projectileGenerateMana);
            }

            if (item[i].projectileSpeed > 0)
            {
                PlayerPrefs.SetFloat(i + "projectileSpeed", item[i].projectileSpeed);
            }

            if (item[i].projectileAccuracy > 0)
            {
                PlayerPrefs.SetFloat(i + "projectileAccuracy", item[i].projectileAccuracy);
            }

            if (item[i].projectileDamage > 0)
            {
                PlayerPrefs.SetFloat(i + "projectileDamage", item[i].projectileDamage);
            }

            if (item[i].projectilePiercing > 0)
            {
                PlayerPrefs.SetInt(i + "projectilePiercing", item[i].projectilePiercing);
            }

            if (item[i].projectileSplit > 0)
            {
                PlayerPrefs.SetInt(i + "projectileSplit", item[i].projectileSplit);
            }

            if (item[i].impactIndex > 0)
            {
                PlayerPrefs.SetInt(i + "impactIndex", item[i].impactIndex);
            }

            if (item[i].impactNovaChance > 0)
            {
                PlayerPrefs.SetFloat(i + "impactNovaChance", item[i].impactNovaChance);
            }

            if (item[i].impactNovaIndex > 0)
            {
                PlayerPrefs.SetInt(i + "impactNovaIndex", item[i].impactNovaIndex);
            }

            if (item[i].impactNovaSpeed > 0)
            {
                PlayerPrefs.SetFloat(i + "impactNovaSpeed", item[i].impactNovaSpeed);
            }

            if (item[i].impactNovaAccuracy > 0)
            {
                PlayerPrefs.SetFloat(i + "impactNovaAccuracy", item[i].impactNovaAccuracy);
            }

            if (item[i].impactNovaDamage > 0)
            {
                PlayerPrefs.SetFloat(i + "impactNovaDamage", item[i].impactNovaDamage);
            }

            if (item[i].impactStunChance > 0)
            {
                PlayerPrefs.SetFloat(i + "impactStunChance", item[i].impactStunChance);
            }

            if (item[i].impactSlowChance > 0)
            {
                PlayerPrefs.SetFloat(i + "impactSlowChance", item[i].impactSlowChance);
            }

            if (item[i].impactBurnChance > 0)
            {
                PlayerPrefs.SetFloat(i + "impactBurnChance", item[i].impactBurnChance);
            }

            if (item[i].impactBurnDamage > 0)
            {
                PlayerPrefs.SetFloat(i + "impactBurnDamage", item[i].impactBurnDamage);
            }
        }

        // Flushes all of the inventory writes in one go after every item has been stored.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Rebuilds the inventory list in slot order. The result is empty when slot 0 has no name, and
    /// it never holds more than 100 items.
    /// </summary>
    public static List<item> loadFromInventory()
    {
        List<item> itemsToLoad = new List<item>();

        // Slots are read in order from 0 and stop at the first slot without a name, so a gap in
        // the indices hides every later item. The limit of 100 matches the range cleared by
        // deleteAllInventory.
        for (int i = 0; i < 100; i++) //loops through 100 items
        {
            // The name key marks a slot as present; every other key may be absent, and the Get
            // calls then return zero, which matches the skipped non-positive values on save.
            if (PlayerPrefs.HasKey(i + "name")) //if it has an object with index being the example "0name"  -> create variable
            {
                item placeHolder = new item();

                // isEquipped is only stored when it is positive, so an unequipped item reads back
                // as 0.
                placeHolder.equipped = PlayerPrefs.GetInt(i + "isEquipped");
                placeHolder.durability = PlayerPrefs.GetInt(i + "durability");
                placeHolder.category = PlayerPrefs.GetInt(i + "category");
                placeHolder.name = PlayerPrefs.GetString(i + "name");
                placeHolder.health = PlayerPrefs.GetFloat(i + "health");
                placeHolder.mana = PlayerPrefs.GetFloat(i + "mana");
                placeHolder.def1 = PlayerPrefs.GetFloat(i + "def1");
                placeHolder.def2 = PlayerPrefs.GetFloat(i + "def2");
                placeHolder.def3 = PlayerPrefs.GetFloat(i + "def3");
                placeHolder.healPerSec = PlayerPrefs.GetFloat(i + "healPerSec");
                placeHolder.healPerHit = PlayerPrefs.GetFloat(i + "healPerHit");
                placeHolder.healPerKill = PlayerPrefs.GetFloat(i + "healPerKill");
                placeHolder.manaPerSec = PlayerPrefs.GetFloat(i + "manaPerSec");
                placeHolder.manaPerHit = PlayerPrefs.GetFloat(i + "manaPerHit");
                placeHolder.manaPerKill = PlayerPrefs.GetFloat(i + "manaPerKill");
                placeHolder.goldPerKill = PlayerPrefs.GetInt(i + "goldPerKill");
                placeHolder.dropChance = PlayerPrefs.GetFloat(i + "dropChance");
                placeHolder.moveSpeed = PlayerPrefs.GetFloat(i + "moveSpeed");
                placeHolder.attackSpeed = PlayerPrefs.GetFloat(i + "attackSpeed");
                placeHolder.attackVolley = PlayerPrefs.GetInt(i + "attackVolley");
                placeHolder.reloadSpeed = PlayerPrefs.GetFloat(i + "reloadSpeed");
                placeHolder.projectileIndex = PlayerPrefs.GetInt(i + "projectileIndex");
                placeHolder.projectileElementalIndex = PlayerPrefs.GetInt(i + "projectileElementalIndex");
                placeHolder.projectileConsumeMana = PlayerPrefs.GetFloat(i + "projectileConsumeMana");
                placeHolder.projectileGenerateMana = PlayerPrefs.GetFloat(i + "projectileGenerateMana");
                placeHolder.projectileSpeed = PlayerPrefs.GetFloat(i + "projectileSpeed");
                placeHolder.projectileAccuracy = PlayerPrefs.GetFloat(i + "projectileAccuracy");
                placeHolder.projectileDamage = PlayerPrefs.GetFloat(i + "projectileDamage");
                placeHolder.projectilePiercing = PlayerPrefs.GetInt(i + "projectilePiercing");
                placeHolder.projectileSplit = PlayerPrefs.GetInt(i + "projectileSplit");
                placeHolder.impactIndex = PlayerPrefs.GetInt(i + "impactIndex");
                placeHolder.impactNovaChance = PlayerPrefs.GetFloat(i + "impactNovaChance");
                placeHolder.impactNovaIndex = PlayerPrefs.GetInt(i + "impactNovaIndex");
                placeHolder.impactNovaSpeed = PlayerPrefs.GetFloat(i + "impactNovaSpeed");
                placeHolder.impactNovaAccuracy = PlayerPrefs.GetFloat(i + "impactNovaAccuracy");
                placeHolder.impactNovaDamage = PlayerPrefs.GetFloat(i + "impactNovaDamage");
                placeHolder.impactStunChance = PlayerPrefs.GetFloat(i + "impactStunChance");
                placeHolder.impactSlowChance = PlayerPrefs.GetFloat(i + "impactSlowChance");
                placeHolder.impactBurnChance = PlayerPrefs.GetFloat(i + "impactBurnChance");
                placeHolder.impactBurnDamage = PlayerPrefs.GetFloat(i + "impactBurnDamage");


                itemsToLoad.Add(placeHolder);
            }
            else break; //you know it found everything when the next item doesnt have a name
        }
        // Items come back in the same order they were saved in, because each one's index is its
        // storage slot.
        return itemsToLoad;
    }


    /// <summary>
    /// Removes the keys for vendor slots 0 to 4, which is the same range that loadVendorItems
    /// reads, and then flushes the store.
    /// </summary>
    public static void deleteAllVendorItems()
    {
        for (int i = 0; i < 5; i++) //because of deleting each, it must be larger than what it would be if not deleting
        {
            PlayerPrefs.DeleteKey(i + "Vendordurability");
            PlayerPrefs.DeleteKey(i + "Vendorcategory");
            PlayerPrefs.DeleteKey(i + "Vendorname");
            PlayerPrefs.DeleteKey(i + "Vendorprice");
            PlayerPrefs.DeleteKey(i + "Vendorhealth");
            PlayerPrefs.DeleteKey(i + "Vendormana");
            PlayerPrefs.DeleteKey(i + "Vendordef1");
            PlayerPrefs.DeleteKey(i + "Vendordef2");
            PlayerPrefs.DeleteKey(i + "Vendordef3");
            PlayerPrefs.DeleteKey(i + "VendorhealPerSec");
            PlayerPrefs.DeleteKey(i + "VendorhealPerHit");
            PlayerPrefs.DeleteKey(i + "VendorhealPerKill");
            PlayerPrefs.DeleteKey(i + "VendormanaPerSec");
            PlayerPrefs.DeleteKey(i + "VendormanaPerHit");
            PlayerPrefs.DeleteKey(i + "VendormanaPerKill");
            PlayerPrefs.DeleteKey(i + "VendorgoldPerKill");
            PlayerPrefs.DeleteKey(i + "VendordropChance");
            PlayerPrefs.DeleteKey(i + "VendormoveSpeed");
            PlayerPrefs.DeleteKey(i + "VendorattackSpeed");
            PlayerPrefs.DeleteKey(i + "VendorattackVolley");
            PlayerPrefs.DeleteKey(i + "VendorreloadSpeed");
            PlayerPrefs.DeleteKey(i + "VendorprojectileIndex");
            PlayerPrefs.DeleteKey(i + "VendorprojectileElementalIndex");
            PlayerPrefs.DeleteKey(i + "VendorprojectileConsumeMana");
            PlayerPrefs.DeleteKey(i + "VendorprojectileGenerateMana");
            PlayerPrefs.DeleteKey(i + "VendorprojectileSpeed");
            PlayerPrefs.DeleteKey(i + "VendorprojectileAccuracy");
            PlayerPrefs.DeleteKey(i + "VendorprojectileDamage");
            PlayerPrefs.DeleteKey(i + "VendorprojectilePiercing");
            PlayerPrefs.DeleteKey(i + "VendorprojectileSplit");
            PlayerPrefs.DeleteKey(i + "VendorimpactIndex");
            PlayerPrefs.DeleteKey(i + "VendorimpactNovaChance");
            PlayerPrefs.DeleteKey(i + "VendorimpactNovaIndex");
            PlayerPrefs.DeleteKey(i + "VendorimpactNovaSpeed");
            PlayerPrefs.DeleteKey(i + "VendorimpactNovaAccuracy");
            PlayerPrefs.DeleteKey(i + "VendorimpactNovaDamage");
            PlayerPrefs.DeleteKey(i + "VendorimpactStunChance");
            PlayerPrefs.DeleteKey(i + "VendorimpactSlowChance");
            PlayerPrefs.DeleteKey(i + "VendorimpactBurnChance");
            PlayerPrefs.DeleteKey(i + "VendorimpactBurnDamage");
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Vendor keys use the same index prefix followed by "Vendor" and the field name, for example
    /// "0Vendorname", so they never collide with the player inventory keys such as "0name". Unlike
    /// the inventory, this stores price and leaves out isEquipped.
    /// </summary>
    public static void SaveVendorItems(List<item> item)
    {

        // The vendor keys are cleared first for the same reason as the inventory: skipped zero
        // stats must not pick up old values. The clear only covers slots 0 to 4, so only up to
        // five vendor items are reliably replaced.
        deleteAllVendorItems();

        for (int i = 0; i < item.Count; i++)
        {
            PlayerPrefs.SetInt(i + "Vendordurability", item[i].durability);
            PlayerPrefs.SetInt(i + "Vendorcategory", item[i].category);
            // Price is written unconditionally, so a price of zero is kept as an explicit key
            // rather than left out.
            PlayerPrefs.SetInt(i + "Vendorprice", item[i].price);
            PlayerPrefs.SetString(i + "Vendorname", item[i].name);

            if (item[i].health > 0)
            {
                PlayerPrefs.SetFloat(i + "Vendorhealth", item[i].health);
            }

            if (item[i].mana > 0)
            {
                PlayerPrefs.SetFloat(i + "Vendormana", item[i].mana);
            }

            if (item[i].def1 > 0)
            {
                PlayerPrefs.SetFloat(i + "Vendordef1", item[i].def1);
            }

            if (item[i].def2 > 0)
            {
                PlayerPrefs.SetFloat(i + "Vendordef2", item[i].def2);
            }

            if (item[i].def3 > 0)
            {
                PlayerPrefs.SetFloat(i + "Vendordef3", item[i].def3);
            }

            if (item[i].healPerSec > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorhealPerSec", item[i].healPerSec);
            }

            if (item[i].healPerHit > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorhealPerHit", item[i].healPerHit);
            }

            if (item[i].healPerKill > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorhealPerKill", item[i].healPerKill);
            }

            if (item[i].manaPerSec > 0)
            {
                PlayerPrefs.SetFloat(i + "VendormanaPerSec", item[i].manaPerSec);
            }

            if (item[i].manaPerHit > 0)
            {
                PlayerPrefs.SetFloat(i + "VendormanaPerHit", item[i].manaPerHit);
            }

            if (item[i].manaPerKill > 0)
            {
                PlayerPrefs.SetFloat(i + "VendormanaPerKill", item[i].manaPerKill);
            }

            if (item[i].goldPerKill > 0)
            {
                PlayerPrefs.SetInt(i + "VendorgoldPerKill", item[i].goldPerKill);
            }

            if (item[i].dropChance > 0)
            {
                PlayerPrefs.SetFloat(i + "VendordropChance", item[i].dropChance);
            }

            if (item[i].moveSpeed > 0)
            {
                PlayerPrefs.SetFloat(i + "VendormoveSpeed", item[i].moveSpeed);
            }

            if (item[i].attackSpeed > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorattackSpeed", item[i].attackSpeed);
            }

            if (item[i].attackVolley > 0)
            {
                PlayerPrefs.SetInt(i + "VendorattackVolley", item[i].attackVolley);
            }

            if (item[i].reloadSpeed > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorreloadSpeed", item[i].reloadSpeed);
            }

            if (item[i].projectileIndex > 0)
            {
                PlayerPrefs.SetInt(i + "VendorprojectileIndex", item[i].projectileIndex);
            }

            if (item[i].projectileElementalIndex > 0)
            {
                PlayerPrefs.SetInt(i + "VendorprojectileElementalIndex", item[i].projectileElementalIndex);
            }

            if (item[i].projectileConsumeMana > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorprojectileConsumeMana", item[i].projectileConsumeMana);
            }

            if (item[i].projectileGenerateMana > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorprojectileGenerateMana", item[i].projectileGenerateMana);
            }

            if (item[i].projectileSpeed > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorprojectileSpeed", item[i].projectileSpeed);
            }

            if (item[i].projectileAccuracy > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorprojectileAccuracy", item[i].projectileAccuracy);
            }

            if (item[i].projectileDamage > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorprojectileDamage", item[i].projectileDamage);
            }

            if (item[i].projectilePiercing > 0)
            {
                PlayerPrefs.SetInt(i + "VendorprojectilePiercing", item[i].projectilePiercing);
            }

            if (item[i].projectileSplit > 0)
            {
                PlayerPrefs.SetInt(i + "VendorprojectileSplit", item[i].projectileSplit);
            }

            if (item[i].impactIndex > 0)
            {
                PlayerPrefs.SetInt(i + "VendorimpactIndex", item[i].impactIndex);
            }

            if (item[i].impactNovaChance > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorimpactNovaChance", item[i].impactNovaChance);
            }

            if (item[i].impactNovaIndex > 0)
            {
                PlayerPrefs.SetInt(i + "VendorimpactNovaIndex", item[i].impactNovaIndex);
            }

            if (item[i].impactNovaSpeed > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorimpactNovaSpeed", item[i].impactNovaSpeed);
            }

            if (item[i].impactNovaAccuracy > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorimpactNovaAccuracy", item[i].impactNovaAccuracy);
            }

            if (item[i].impactNovaDamage > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorimpactNovaDamage", item[i].impactNovaDamage);
            }

            if (item[i].impactStunChance > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorimpactStunChance", item[i].impactStunChance);
            }

            if (item[i].impactSlowChance > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorimpactSlowChance", item[i].impactSlowChance);
            }

            if (item[i].impactBurnChance > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorimpactBurnChance", item[i].impactBurnChance);
            }

            if (item[i].impactBurnDamage > 0)
            {
                PlayerPrefs.SetFloat(i + "VendorimpactBurnDamage", item[i].impactBurnDamage);
            }
        }

        // Flushes every vendor write in one go after all the items have been stored.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Reads at most five vendor slots in order and stops at the first one without a name, so the
    /// result holds between zero and five items. Vendor items never have equipped set, so it stays
    /// at the default of a new item.
    /// </summary>
    public static List<item> loadVendorItems()
    {
        List<item> itemsToLoad = new List<item>();

        for (int i = 0; i < 5; i++) //loops through 5 items
        {
            if (PlayerPrefs.HasKey(i + "Vendorname")) //if it has an object with index being the example "0Vendorname"  -> create variable
            {
                item placeHolder = new item();

                placeHolder.durability = PlayerPrefs.GetInt(i + "Vendordurability");
                placeHolder.price = PlayerPrefs.GetInt(i + "Vendorprice");
                placeHolder.category = PlayerPrefs.GetInt(i + "Vendorcategory");
                placeHolder.name = PlayerPrefs.GetString(i + "Vendorname");
                placeHolder.health = PlayerPrefs.GetFloat(i + "Vendorhealth");
                placeHolder.mana = PlayerPrefs.GetFloat(i + "Vendormana");
                placeHolder.def1 = PlayerPrefs.GetFloat(i + "Vendordef1");
                placeHolder.def2 = PlayerPrefs.GetFloat(i + "Vendordef2");
                placeHolder.def3 = PlayerPrefs.GetFloat(i + "Vendordef3");
                placeHolder.healPerSec = PlayerPrefs.GetFloat(i + "VendorhealPerSec");
                placeHolder.healPerHit = PlayerPrefs.GetFloat(i + "VendorhealPerHit");
                placeHolder.healPerKill = PlayerPrefs.GetFloat(i + "VendorhealPerKill");
                placeHolder.manaPerSec = PlayerPrefs.GetFloat(i + "VendormanaPerSec");
                placeHolder.manaPerHit = PlayerPrefs.GetFloat(i + "VendormanaPerHit");
                placeHolder.manaPerKill = PlayerPrefs.GetFloat(i + "VendormanaPerKill");
                placeHolder.goldPerKill = PlayerPrefs.GetInt(i + "VendorgoldPerKill");
                placeHolder.dropChance = PlayerPrefs.GetFloat(i + "VendordropChance");
                placeHolder.moveSpeed = PlayerPrefs.GetFloat(i + "VendormoveSpeed");
                placeHolder.attackSpeed = PlayerPrefs.GetFloat(i + "VendorattackSpeed");
                placeHolder.attackVolley = PlayerPrefs.GetInt(i + "VendorattackVolley");
                placeHolder.reloadSpeed = PlayerPrefs.GetFloat(i + "VendorreloadSpeed");
                placeHolder.projectileIndex = PlayerPrefs.GetInt(i + "VendorprojectileIndex");
                placeHolder.projectileElementalIndex = PlayerPrefs.GetInt(i + "VendorprojectileElementalIndex");
                placeHolder.projectileConsumeMana = PlayerPrefs.GetFloat(i + "VendorprojectileConsumeMana");
                placeHolder.projectileGenerateMana = PlayerPrefs.GetFloat(i + "VendorprojectileGenerateMana");
                placeHolder.projectileSpeed = PlayerPrefs.GetFloat(i + "VendorprojectileSpeed");
                placeHolder.projectileAccuracy = PlayerPrefs.GetFloat(i + "VendorprojectileAccuracy");
                placeHolder.projectileDamage = PlayerPrefs.GetFloat(i + "VendorprojectileDamage");
                placeHolder.projectilePiercing = PlayerPrefs.GetInt(i + "VendorprojectilePiercing");
                placeHolder.projectileSplit = PlayerPrefs.GetInt(i + "VendorprojectileSplit");
                placeHolder.impactIndex = PlayerPrefs.GetInt(i + "VendorimpactIndex");
                placeHolder.impactNovaChance = PlayerPrefs.GetFloat(i + "VendorimpactNovaChance");
                placeHolder.impactNovaIndex = PlayerPrefs.GetInt(i + "VendorimpactNovaIndex");
                placeHolder.impactNovaSpeed = PlayerPrefs.GetFloat(i + "VendorimpactNovaSpeed");
                placeHolder.impactNovaAccuracy = PlayerPrefs.GetFloat(i + "VendorimpactNovaAccuracy");
                placeHolder.impactNovaDamage = PlayerPrefs.GetFloat(i + "VendorimpactNovaDamage");
                placeHolder.impactStunChance = PlayerPrefs.GetFloat(i + "VendorimpactStunChance");
                placeHolder.impactSlowChance = PlayerPrefs.GetFloat(i + "VendorimpactSlowChance");
                placeHolder.impactBurnChance = PlayerPrefs.GetFloat(i + "VendorimpactBurnChance");
                placeHolder.impactBurnDamage = PlayerPrefs.GetFloat(i + "VendorimpactBurnDamage");


                itemsToLoad.Add(placeHolder);
            }
            else break; //you know it found everything when the next item doesnt have a name
        }
        return itemsToLoad;
    }

    /// <summary>
    /// Replaces the stored vendor stock with five newly generated items. The old stock is discarded
    /// even if generation fails partway, because the clear happens first.
    /// </summary>
    public static void NewVendorList()
    {
            // This clear runs again inside SaveVendorItems. Running it here also removes the old
            // stock before any generation happens.
            deleteAllVendorItems();

        List<item> itemList = new List<item>();
        // Five matches the number of slots that loadVendorItems reads and that
        // deleteAllVendorItems clears. Generating more items would store keys that are never
        // loaded and never cleared.
        for (int i = 0; i < 5; i++)
        {
            itemList.Add(ItemGenerator.generate());
        }

        // A single save at the end means the new stock is written all at once, after all five
        // items have been generated.
        SaveVendorItems(itemList);
        
    }

}
