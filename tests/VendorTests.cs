/*
 * Tests the vendor panel inside InventoryScreen. Open builds a fresh stock, backdates RefreshTime,
 * saves a two-item inventory and creates the screen. The tests then check the listed rows, the
 * item card and compare window, and buying with too little gold, enough gold and a full inventory.
 * They also cover the hourly countdown and restock, and refreshing by advert or by token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class VendorTests : HostTest
{
    InventoryScreen screen;
    List<item> stock;

    void Open(double refreshedMinutesAgo = 0)
    {
        Inventory.NewVendorList();
        PlayerPrefs.SetString("RefreshTime", Ago(refreshedMinutesAgo));
        stock = Inventory.loadVendorItems();
        // Worn shares stock[0]'s category, so the compare window shows Worn when stock[0] is
        // selected.
        item worn = Item("Worn", stock[0].category, 1);
        Inventory.saveToInventory(new List<item> { worn, Item("Spare", 2) });
        screen = new InventoryScreen();
        EngineHost.Frame();
    }

    static IEnumerable<string> Stock() { return Inventory.loadVendorItems().Select(i => i.name + i.price); }

    /// <summary>
    /// Listed returns the text of the third child of each active vendor row.
    /// </summary>
    string[] Listed() { return screen.vendorRows.Where(r => r.activeSelf).Select(r => r.transform.GetChild(2).GetComponent<UnityEngine.UI.Text>().text).ToArray(); }

    [Fact]
    public void StockAndBuying()
    {
        Open();
        ItemVendor vendor = screen.vendor;
        Assert.Equal(stock.Select(i => i.name), Listed());
        Assert.False(screen.vendorButton.VendorWindow.activeSelf);
        screen.vendorButton.openVendor();
        EngineHost.Frame();
        Assert.True(screen.vendorButton.VendorWindow.activeSelf);

        // other is an item outside both owned categories, so its compare window reads None with
        // the empty-slot text.
        int other = stock.FindIndex(i => i.category != stock[0].category && i.category != 2);
        screen.vendorRows[other].GetComponent<InventoryButton>().selectVendorItem();
        Assert.True(vendor.vendorCard.activeSelf);
        Assert.Equal(stock[other].name, vendor.statName.text);
        Assert.Equal(ItemGenerator.generateDescription(stock[other]), vendor.statDescription.text);
        Assert.Equal(stock[other].price.ToString(), vendor.Pricetext.text);
        Assert.Equal("None", vendor.compareWindow.itemName.text);
        Assert.Equal("This slot is empty. Equip something!", vendor.compareWindow.itemDescription.text);

        screen.vendorRows[0].GetComponent<InventoryButton>().selectVendorItem();
        Assert.Equal("Worn", vendor.compareWindow.itemName.text);
        // Selecting row 0 highlights it red and returns the earlier selection to white.
        Assert.Equal(Color.red, screen.Highlight(screen.vendorRows[0]));
        Assert.Equal(Color.white, screen.Highlight(screen.vendorRows[other]));

        // One gold short shows the popup and changes nothing: five rows are still listed and two
        // items are in the inventory.
        PlayerPrefs.SetInt("playerGold", stock[0].price - 1);
        screen.vendorRows[0].GetComponent<InventoryButton>().buyItem();
        Assert.True(vendor.insufficientPopup.activeSelf);
        Assert.Equal(5, Listed().Length);
        Assert.Equal(2, Inventory.loadFromInventory().Count);

        // Paying price + 10 leaves 10 gold. The item leaves the stock and the list, is saved after
        // the two owned items, the space reads 3/100 and the card closes.
        PlayerPrefs.SetInt("playerGold", stock[0].price + 10);
        screen.vendorRows[0].GetComponent<InventoryButton>().buyItem();
        Assert.Equal(10, PlayerPrefs.GetInt("playerGold"));
        Assert.Equal("10", vendor.Gold.text);
        Assert.Equal(stock.Skip(1).Select(i => i.name), Listed());
        Assert.Equal(stock.Skip(1).Select(i => i.name + i.price), Stock());
        Assert.Equal(stock[0].name, Inventory.loadFromInventory()[2].name);
        Assert.Equal("Space: 3/100", screen.listing.inventorySpace.text);
        Assert.Equal(stock[0].name, screen.Name(0));
        Assert.False(vendor.vendorCard.activeSelf);

        // With 100 items the inventory is full, so the purchase is refused with no charge and no
        // change to the stock.
        Inventory.saveToInventory(Enumerable.Range(0, 100).Select(i => Item("Spare", 2)).ToList());
        screen.listing.listInventory(99);
        PlayerPrefs.SetInt("playerGold", stock[1].price);
        screen.vendorRows[0].GetComponent<InventoryButton>().buyItem();
        Assert.Equal(stock[1].price, PlayerPrefs.GetInt("playerGold"));
        Assert.Equal(stock.Skip(1).Select(i => i.name + i.price), Stock());
        Assert.Equal(100, Inventory.loadFromInventory().Count);

        screen.vendorButton.closeVendor();
        Assert.False(screen.vendorButton.VendorWindow.activeSelf);
    }

    [Fact]
    public void CountdownAndHourlyRestock()
    {
        // Refreshed 20 minutes ago means 60 − 20 = 40 minutes left.
        Open(20);
        EngineHost.Frame();
        Assert.Equal("New items will be available in 40 minutes.", screen.vendor.itemRefreshText.text);

        EngineHost.Reset();
        // At 61 minutes the first frame replaces the stock and restarts RefreshTime, so the next
        // frame reads a full 60 minutes.
        Open(61);
        var before = stock.Select(i => i.name + i.price).ToList();
        EngineHost.Frame();
        Assert.NotEqual(before, Stock());
        Assert.Equal(5, Listed().Length);
        Assert.True((DateTime.Now - DateTime.FromBinary(long.Parse(PlayerPrefs.GetString("RefreshTime")))).TotalMinutes < 1);
        EngineHost.Frame();
        Assert.Equal("New items will be available in 60 minutes.", screen.vendor.itemRefreshText.text);
    }

    [Fact]
    public void RefreshByAdvertOrToken()
    {
        Serve("Version-Android.txt", "1");
        Open();
        var before = Stock().ToList();
        // RefreshVendor replaces the stock after one frame, and every new item is listed.
        screen.listing.RefreshVendor();
        EngineHost.Frame();
        var afterAdvert = Stock().ToList();
        Assert.NotEqual(before, afterAdvert);
        Assert.Equal(afterAdvert.Count, Listed().Length);

        PlayerPrefs.SetInt("playerToken", 2);
        // refreshToken spends one token at once and the label shows how many are left.
        screen.listing.refreshToken();
        Assert.NotEqual(afterAdvert, Stock());
        Assert.Equal(1, PlayerPrefs.GetInt("playerToken"));
        Assert.Equal("Use Token (1 left)", screen.listing.refreshTokenButtonText.text);

        PlayerPrefs.SetInt("playerToken", 0);
        var kept = Stock().ToList();
        // With no tokens, it loads scene 6 instead and keeps the stock.
        screen.listing.refreshToken();
        EngineHost.Frame();
        Assert.Equal(6, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(kept, Stock());
    }
}
