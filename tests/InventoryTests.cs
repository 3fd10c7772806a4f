/*
 * Tests the inventory screen against saved items and PlayerPrefs: listing order and category
 * filtering, the detail popup and compare panel, equipping and unequipping, selling, loot chests,
 * repairs, item-break notices and panel switching. Other tests check saving and loading, item
 * generation, pricing and stat totals. Open saves a base of three items plus any extras, sets the
 * currencies and builds the screen, so saved index 0 is the Old Hat. The listing shows the newest
 * items first, so row 0 is the last saved item. Loot and repair depend on a served version file.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class InventoryTests : HostTest
{
    InventoryScreen screen;

    // Three items of two categories; the old hat is equipped.
    void Open(params item[] extra)
    {
        // The hat is category 0, equipped, with durability 7 and 100 health. This brings total
        // health to 1100 in the profile.
        item hat = Item("Old Hat", 0, 1, 7);
        hat.health = 100;
        Inventory.saveToInventory(new List<item> { hat, Item("Black Robe", 4), Item("Beanie", 0) }.Concat(extra).ToList());
        PlayerPrefs.SetInt("playerGold", 300);
        PlayerPrefs.SetInt("playerGem", 12);
        PlayerPrefs.SetInt("playerLoot", 2);
        screen = new InventoryScreen();
        EngineHost.Frame();
    }

    [Fact]
    public void ListsNewestFirstAndFiltersByCategory()
    {
        Open();
        InventoryListing listing = screen.listing;
        // The rows show the saved items in reverse order.
        Assert.Equal(new[] { "Beanie", "Black Robe", "Old Hat" }, Enumerable.Range(0, 3).Select(screen.Name));
        Assert.Equal(3, screen.VisibleRows);
        // Only the equipped Old Hat, now in row 2, shows the equipped marker.
        Assert.Equal(new[] { false, false, true }, listing.equippedIcon.Take(3).Select(e => e.activeSelf));
        Assert.Equal("Space: 3/100", listing.inventorySpace.text);
        // Slot 0 shows the durability of the equipped category-0 item. Slot 4 shows 0 because the
        // Black Robe is not equipped.
        Assert.Equal("7", listing.sortButtons[0].transform.FindChild("Durability").GetComponent<UnityEngine.UI.Text>().text);
        Assert.True(listing.sortButtons[0].transform.FindChild("Icon").gameObject.activeSelf);
        Assert.Equal("0", listing.sortButtons[4].transform.FindChild("Durability").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(new[] { "300", "12", "2" }, new[] { listing.gold.text, listing.gem.text, listing.loots.text });
        Assert.Contains("Total Health: 1100", listing.playerProfile.text);
        // A row's inventoryID is the item's index in the saved list, so the newest row points at
        // index 2.
        Assert.Equal(2, screen.Button(0).inventoryID);

        // Filtering on category 0 leaves the two hats, highlights slot 0 and fills the compare
        // panel with the equipped hat.
        listing.listInventory(0);
        Assert.Equal(new[] { "Beanie", "Old Hat" }, Enumerable.Range(0, 2).Select(screen.Name));
        Assert.Equal(2, screen.VisibleRows);
        Assert.Equal(0, screen.Button(1).inventoryID);
        Assert.Equal(Color.red, screen.Highlight(listing.sortButtons[0]));
        Assert.Equal("Old Hat", screen.compare.itemName.text);

        // Calling the same category again turns the filter off and restores the white highlight.
        listing.listInventory(0);
        Assert.Equal(3, screen.VisibleRows);
        Assert.Equal(Color.white, screen.Highlight(listing.sortButtons[0]));
    }

    [Fact]
    public void DetailsCompareAndSpellSwitch()
    {
        item fire = Item("Fire Gem", 7, 1);
        fire.projectileDamage = 80;
        item water = Item("Water Gem", 7, 1);
        water.projectileElementalIndex = 1;
        // The saved order is hat, robe, beanie, fire, water, so rows 0, 1 and 2 are Water Gem,
        // Fire Gem and Beanie.
        Open(fire, water);
        InventoryListing listing = screen.listing;

        screen.Button(2).selectItem();
        EngineHost.Frame();
        Assert.True(listing.popupPanel.activeSelf);
        Assert.Equal("Beanie", listing.popupItemName.text);
        Assert.Equal(ItemGenerator.generateDescription(listing.items[2]), listing.popupItemDescription.text);
        Assert.Equal(Color.red, screen.Highlight(screen.rows[2]));
        Assert.Same(screen.categorySprites[0], listing.popupPanel.transform.FindChild("itemIcon").GetComponent<UnityEngine.UI.Image>().sprite);

        // Compare shows the equipped item of the same category as the selected one. Pressing it
        // again closes the panel.
        screen.popupButtons.compareButton();
        Assert.True(listing.comparePanel.activeSelf);
        Assert.Equal("Old Hat", screen.compare.itemName.text);
        screen.popupButtons.compareButton();
        Assert.False(listing.comparePanel.activeSelf);

        // Selecting another row clears the earlier highlight.
        screen.Button(0).selectItem();
        Assert.Equal(Color.white, screen.Highlight(screen.rows[2]));
        screen.popupButtons.compareButton();
        // With two equipped spells, the compare panel shows a switch to move between them.
        Assert.True(screen.compare.compareSpellSwitch.activeSelf);
        Assert.Equal("Fire Gem", screen.compare.itemName.text);
        // With two spells, next and previous wrap around, going Fire, Water, Fire and back to
        // Water.
        screen.compare.nextSpell();
        Assert.Equal("Water Gem", screen.compare.itemName.text);
        Assert.Contains("Water Element", screen.compare.itemDescription.text);
        screen.compare.nextSpell();
        Assert.Equal("Fire Gem", screen.compare.itemName.text);
        screen.compare.prevSpell();
        Assert.Equal("Water Gem", screen.compare.itemName.text);

        screen.popupButtons.closePanel();
        Assert.False(listing.popupPanel.activeSelf);
        Assert.All(screen.rows, r => Assert.Equal(Color.white, screen.Highlight(r)));
    }

    [Fact]
    public void EquipAndUnequip()
    {
        item gem = Item("Gem", 7, 1);
        item helmet = Item("Helmet", 0);
        helmet.health = 250;
        // The saved order is hat, robe, beanie, gem (equipped), gem two, helmet, so row 0 is the
        // helmet at index 5.
        Open(gem, Item("Gem Two", 7), helmet);
        InventoryListing listing = screen.listing;

        screen.Button(0).selectItem();
        EngineHost.Frame();
        // Equipping the helmet unequips the hat in the same category, and total health becomes
        // 1000 plus the helmet's 250.
        screen.popupButtons.equipItem();
        List<item> saved = Inventory.loadFromInventory();
        Assert.Equal(new[] { 0, 1 }, new[] { saved[0].equipped, saved[5].equipped });
        Assert.Contains("Total Health: 1250", listing.playerProfile.text);
        Assert.True(listing.unequipButton.activeSelf);

        listing.popupWindow(4);
        // A second spell is equipped next to the first, so both gems end up equipped.
        screen.popupButtons.equipItem();
        saved = Inventory.loadFromInventory();
        Assert.Equal(new[] { 1, 1 }, new[] { saved[3].equipped, saved[4].equipped });

        listing.popupWindow(5);
        // Unequipping the helmet does not re-equip the hat, so total health goes back to the base
        // 1000.
        screen.popupButtons.unEquipItem();
        Assert.Equal(0, Inventory.loadFromInventory()[5].equipped);
        Assert.Contains("Total Health: 1000", listing.playerProfile.text);
        Assert.True(listing.equipButton.activeSelf);

        listing.listInventory(0);
        listing.popupWindow(4);
        screen.popupButtons.unEquipItem();
        // After this sequence only the two spell gems are shown, newest first.
        Assert.Equal(new[] { "Gem Two", "Gem" }, Enumerable.Range(0, screen.VisibleRows).Select(screen.Name));
    }

    [Fact]
    public void SellForGems()
    {
        Open();
        // Row 1 is the Black Robe.
        screen.Button(1).selectItem();
        EngineHost.Frame();
        screen.popupButtons.sellButton();
        Assert.True(screen.listing.sellPopup.activeSelf);
        Assert.Equal("Sell this item for 5 gems?", screen.listing.sellText.text);
        // Selling adds 5 gems to the 12, removes the robe from the saved list with the rest in
        // order, and closes the popup.
        screen.popupButtons.sellItem();
        Assert.Equal(17, PlayerPrefs.GetInt("playerGem"));
        Assert.Equal("17", screen.listing.gem.text);
        Assert.Equal(new[] { "Old Hat", "Beanie" }, Inventory.loadFromInventory().Select(i => i.name));
        Assert.False(screen.listing.popupPanel.activeSelf);
    }

    [Fact]
    public void LootChestMakesAndSavesANewItem()
    {
        // The served version file lets the online check succeed.
        Serve("Version-Android.txt", "1");
        Open();
        screen.listing.generateItem();
        // The connection panel is shown while the check is still pending, and the result arrives
        // on the next frame.
        Assert.True(screen.listing.connectionPanel.activeSelf);
        EngineHost.Frame();
        Assert.Contains("Chartboost interstitial shown", EngineHost.log);
        Assert.True(screen.listing.lootWindow.activeSelf);
        Assert.False(screen.listing.connectionPanel.activeSelf);
        // The new item is saved after the three existing ones, and one of the two loot chests is
        // used up.
        item loot = Inventory.loadFromInventory()[3];
        Assert.Equal(loot.name, screen.listing.lootName.text);
        Assert.Equal(ItemGenerator.generateDescription(loot), screen.listing.lootDescription.text);
        Assert.Equal(1, PlayerPrefs.GetInt("playerLoot"));
        Assert.Equal("1", screen.listing.loots.text);
    }

    [Fact]
    public void LootChestOfflineOrEmptyChangesNothing()
    {
        Open();
        // Without a served version file the check fails, the error popup shows, and no chest or
        // item changes.
        screen.listing.generateItem();
        EngineHost.Frame();
        Assert.True(screen.listing.ConnectionErrorPopup.activeSelf);
        Assert.False(screen.listing.lootWindow.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("playerLoot"));
        Assert.Equal(3, Inventory.loadFromInventory().Count);

        Serve("Version-Android.txt", "1");
        screen.listing.ConnectionErrorPopup.SetActive(false);
        screen.listing.connectionPanel.SetActive(false);
        // With zero chests, opening one does nothing, even when online.
        PlayerPrefs.SetInt("playerLoot", 0);
        screen.listing.generateItem();
        EngineHost.Frame();
        Assert.False(screen.listing.connectionPanel.activeSelf);
        Assert.False(screen.listing.lootWindow.activeSelf);
        Assert.Equal(3, Inventory.loadFromInventory().Count);

        PlayerPrefs.SetInt("playerLoot", 2);
        // With 100 saved items the inventory is full, so no loot is made and no chest is spent.
        Inventory.saveToInventory(Enumerable.Range(0, 100).Select(i => Item("Spare", 1)).ToList());
        screen.listing.listInventory(99);
        screen.listing.generateItem();
        EngineHost.Frame();
        Assert.False(screen.listing.lootWindow.activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("playerLoot"));
        Assert.Equal(100, Inventory.loadFromInventory().Count);
    }

    [Fact]
    public void RepairByAdvertOrToken()
    {
        Serve("Version-Android.txt", "1");
        Open();
        // Row 2 is the Old Hat at saved index 0, whose durability is 7.
        screen.Button(2).selectItem();
        // An advert repair adds 2 durability, taking it from 7 to 9.
        screen.listing.repairDurability();
        EngineHost.Frame();
        Assert.Equal(9, Inventory.loadFromInventory()[0].durability);
        Assert.Contains("Durability: 9", screen.listing.popupItemDescription.text);

        PlayerPrefs.SetInt("playerToken", 1);
        // A token repair also adds 2 and uses up the one token.
        screen.listing.repairToken();
        Assert.Equal(11, Inventory.loadFromInventory()[0].durability);
        Assert.Equal(0, PlayerPrefs.GetInt("playerToken"));
        Assert.Equal("Use Token (0 left)", screen.listing.repairTokenButtonText.text);

        // Without a token the game loads scene 6 instead of repairing, and durability stays at 11.
        screen.listing.repairToken();
        EngineHost.Frame();
        Assert.Equal(6, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(11, Inventory.loadFromInventory()[0].durability);
    }

    [Fact]
    public void ItemBreakNotice()
    {
        // The number of broken items is read from PlayerPrefs when the screen opens.
        PlayerPrefs.SetInt("ItemBroke", 2);
        Open();
        Assert.True(screen.listing.ItemBreakNotif.activeSelf);
        Assert.StartsWith("2 of your equipment have broken.", screen.listing.ItemBreakText.text);
        screen.listing.itemBreakDismiss();
        // Dismissing the notice deletes the key, so a later screen does not show it.
        Assert.False(PlayerPrefs.HasKey("ItemBroke"));

        EngineHost.Reset();
        Open();
        Assert.False(screen.listing.ItemBreakNotif.activeSelf);
    }

    [Fact]
    public void SwitchBetweenEquipmentAndSpellPanels()
    {
        Open();
        InventoryListing listing = screen.listing;
        Assert.False(listing.spellPanel.activeSelf);
        // The compare panel is opened first to check that switching panels closes it.
        listing.comparePanel.SetActive(true);
        listing.SwitchPanel();
        Assert.Equal(new[] { false, true, false }, new[] { listing.equipmentPanel.activeSelf, listing.spellPanel.activeSelf, listing.comparePanel.activeSelf });
        listing.SwitchPanel();
        Assert.Equal(new[] { true, false }, new[] { listing.equipmentPanel.activeSelf, listing.spellPanel.activeSelf });
    }

    [Fact]
    public void SaveAndLoadRoundTrip()
    {
        item first = Item("First", 3, 1, 6);
        first.def2 = 4;
        first.reloadSpeed = -0.5f;
        first.mana = 0;
        item second = Item("Second", 7);
        second.impactBurnDamage = 33;
        Inventory.saveToInventory(new List<item> { first, second, Item("Third", 5) });
        // Saving a shorter list replaces the earlier one, so Third is no longer loaded.
        Inventory.saveToInventory(new List<item> { first, second });
        List<item> loaded = Inventory.loadFromInventory();
        Assert.Equal(new[] { "First", "Second" }, loaded.Select(i => i.name));
        // Category, equipped, durability and def2 come back unchanged. The reloadSpeed of -0.5
        // comes back as 0.
        Assert.Equal(new object[] { 3, 1, 6, 4f, 0f, 0f }, new object[] { loaded[0].category, loaded[0].equipped, loaded[0].durability, loaded[0].def2, loaded[0].reloadSpeed, loaded[0].mana });
        Assert.Equal(33f, loaded[1].impactBurnDamage);
        Assert.Equal(0, loaded[1].equipped);
    }

    [Fact]
    public void GeneratedItemsFollowTheirCategory()
    {
        // The stat every item of a category carries, and its range.
        var main = new System.Func<item, float>[] { i => i.mana, i => i.health, i => i.goldPerKill, i => i.reloadSpeed, i => i.health, i => i.mana, i => i.moveSpeed, i => i.projectileDamage };
        // Lower and upper bounds of each category's main stat, in the same category order as main.
        var low = new[] { 50, 50, 1, 0.1f, 50, 75, 0.1f, 30 };
        var high = new[] { 154, 154, 3, 0.5f, 154, 299, 0.3f, 94 };
        var nameCategory = new Dictionary<string, int>();
        // 400 seeded items are enough for every category to appear, which the final check
        // requires.
        for (int n = 0; n < 400; n++)
        {
            item g = ItemGenerator.generate();
            Assert.InRange(g.durability, 5, 9);
            Assert.InRange(main[g.category](g), low[g.category], high[g.category]);
            // The first category seen for a name is recorded, and any later item with that name
            // must have the same category.
            Assert.Equal(g.category, nameCategory.TryGetValue(g.name, out int seen) ? seen : (nameCategory[g.name] = g.category));
            Assert.Equal(g.category == 7, g.projectileElementalIndex > 0);
            if (g.projectileConsumeMana > 0 && g.projectileSplit == 1) Assert.InRange(g.projectileDamage, 70, 94);
            // One entry per description line. Nova and burn chance appear twice because each of
            // those stats is expected to take two lines.
            bool[] listed = { g.health > 0, g.mana > 0, g.def1 > 0, g.def2 > 0, g.def3 > 0, g.healPerSec > 0, g.healPerHit > 0,
                g.healPerKill > 0, g.manaPerSec > 0, g.manaPerHit > 0, g.manaPerKill > 0, g.goldPerKill > 0, g.dropChance > 0,
                g.moveSpeed > 0, g.attackSpeed > 0, g.attackVolley > 0, g.reloadSpeed > 0, g.projectileElementalIndex > 0,
                g.projectileDamage > 0, g.projectileConsumeMana > 0, g.projectileGenerateMana > 0, g.projectilePiercing > 0,
                g.projectileSplit > 1, g.impactNovaChance > 0, g.impactNovaChance > 0, g.impactStunChance > 0,
                g.impactSlowChance > 0, g.impactBurnChance > 0, g.impactBurnChance > 0 };
            string description = ItemGenerator.generateDescription(g);
            Assert.EndsWith("\n\nDurability: " + g.durability, description);
            // The number of non-empty lines is the stats listed above plus the durability line.
            Assert.Equal(listed.Count(b => b) + 1, description.Split('\n').Count(line => line.Length > 0));
        }
        Assert.Equal(8, nameCategory.Values.Distinct().Count());
    }

    [Fact]
    public void GameLevelRaisesPrices()
    {
        // The same seed gives the same item, so only GameLevel differs between the two prices.
        UnityEngine.Random.InitState(3);
        int plain = ItemGenerator.generate().price;
        PlayerPrefs.SetInt("GameLevel", 15);
        UnityEngine.Random.InitState(3);
        // At GameLevel 15 the price becomes the plain price to the power 1.5, give or take 1.
        Assert.Equal((int)System.Math.Round(System.Math.Pow(plain, 1.5)), ItemGenerator.generate().price, 1.0);
    }

    [Fact]
    public void StatsAddEquippedGearAndListSpellsAfterTheDefault()
    {
        item ring = Item("Ring", 3, 1);
        ring.reloadSpeed = 0.5f;
        ring.health = 80;
        item spare = Item("Spare Ring", 3);
        spare.health = 500;
        item spell = Item("Spell", 7, 1);
        spell.projectileIndex = 4;
        spell.reloadSpeed = 0.5f;
        Inventory.saveToInventory(new List<item> { ring, spare, spell, Item("Unused Spell", 7) });
        playerStats stats = CalculateStats.calculateStats();
        // Only equipped gear counts: the ring's 80 health is added to 1000, and the spare ring's
        // 500 is ignored.
        Assert.Equal(1080f, stats.health);
        // The two equipped items add 0.5 reload speed each, giving the 1.5-second volley cooldown
        // shown in the profile.
        Assert.Equal(1.5f, stats.reloadSpeed, 3);
        Assert.Equal(3, stats.goldPerKill);
        List<spellStats> spells = CalculateStats.getSpells();
        // The default spell (index 0, 25 damage) comes first, then the equipped spell. The
        // unequipped spell is left out.
        Assert.Equal(new[] { 0, 4 }, spells.Select(s => s.projectileIndex));
        Assert.Equal(25f, spells[0].projectileDamage);
        // The profile leaves out heal-per lines when those stats are zero.
        Assert.DoesNotContain("Heal Per", CalculateStats.generatePlayerProfile(stats));
        Assert.Contains("Volley Cooldown: 1.5 Secs", CalculateStats.generatePlayerProfile(stats));
    }
}
