/*
 * Builds, in code, the object tree that InventoryListing and ItemVendor expect: their public
 * fields are filled with new nodes, rows and compare panels. Many fields are set by name through
 * reflection, and a name with no matching public field throws. Rows follow a fixed child order
 * (highlight, icon, name), which the icon and name arrays and the test helpers index into. The
 * vendor is stocked and its refresh time set before any component runs, unless a test has set
 * RefreshTime already.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The inventory screen as the editor holds it: InventoryListing with its 100 rows and 7 slot
// buttons, the popup, compare, loot and other panels, and the vendor (ItemVendor) with its 20 rows.
public class InventoryScreen
{
    /// <summary>
    /// These forward to the HostTest helpers so every node is created with a RectTransform.
    /// </summary>
    static GameObject Node(string name, GameObject parent = null) { return HostTest.Node(name, parent); }
    static T Node<T>(string name, GameObject parent) where T : Component { return HostTest.Node<T>(name, parent); }

    public readonly InventoryListing listing;
    public readonly ItemVendor vendor;
    public readonly GameObject[] rows;
    public readonly GameObject[] vendorRows;
    public readonly InventoryButton popupButtons;
    public readonly InventoryButton vendorButton;
    public readonly CompareItem compare;
    /// <summary>
    /// One named sprite per item category, public so tests can check which sprite was chosen.
    /// </summary>
    public readonly Sprite[] categorySprites = Enumerable.Range(0, 8).Select(i => new Sprite { name = "Category" + i }).ToArray();
    readonly Sprite[] elementSprites = Enumerable.Range(0, 4).Select(i => new Sprite { name = "Element" + i }).ToArray();

    public InventoryScreen()
    {
        // Init stocks the vendor and starts its clock before the player reaches this screen.
        if (!PlayerPrefs.HasKey("RefreshTime"))
        {
            Inventory.NewVendorList();
            PlayerPrefs.SetString("RefreshTime", System.DateTime.Now.ToBinary().ToString());
        }
        GameObject canvas = Node("Canvas");
        listing = canvas.AddComponent<InventoryListing>();
        vendor = canvas.AddComponent<ItemVendor>();
        // The listing is linked to the vendor on the same canvas.
        listing.IVendor = vendor;
        foreach (string name in new[] { "ConnectionErrorPopup", "connectionPanel", "lootWindow", "equipButton", "unequipButton",
            "compareVendor", "repairPopup", "repairButtonAds", "refreshButtonAds", "equipmentPanel", "spellPanel", "sellPopup", "ItemBreakNotif" })
            typeof(InventoryListing).GetField(name).SetValue(listing, Node(name, canvas));
        foreach (string name in new[] { "gold", "gem", "loots", "sellText", "lootName", "lootDescription", "popupItemName",
            "popupItemDescription", "playerProfile", "repairTokenButtonText", "refreshTokenButtonText", "inventorySpace", "ItemBreakText" })
            typeof(InventoryListing).GetField(name).SetValue(listing, Node<Text>(name, canvas));
        foreach (string name in new[] { "lootButton", "lootImage", "lootElementBG", "popupElementBG" })
            typeof(InventoryListing).GetField(name).SetValue(listing, Node<Image>(name, canvas));
        listing.elementSpriteBG = elementSprites;
        listing.spriteCategory = categorySprites;
        listing.inventoryPanel = (RectTransform)Node("inventoryPanel", canvas).transform;

        listing.popupPanel = Node("popupPanel", canvas);
        Node<Image>("itemIcon", listing.popupPanel);
        listing.comparePanel = Node("comparePanel", canvas);
        compare = Compare(listing.comparePanel);

        // The 100 listing rows all use the popup panel, so selecting any of them opens that panel.
        rows = Enumerable.Range(0, 100).Select(i => Row("Item" + i, listing.popupPanel)).ToArray();
        listing.itemButtons = rows;
        // Child 1 is the icon and child 2 the name, following the order Row creates them in.
        listing.itemIcons = rows.Select(r => r.transform.GetChild(1).GetComponent<Image>()).ToArray();
        listing.itemNames = rows.Select(r => r.transform.GetChild(2).GetComponent<Text>()).ToArray();
        listing.equippedIcon = rows.Select(r => Node("Equipped", r)).ToArray();
        // Each of the 7 equipment slots has Background, Durability and Icon children, which tests
        // look up by name.
        listing.sortButtons = Enumerable.Range(0, 7).Select(i =>
        {
            GameObject slot = Node("Slot" + i, canvas);
            Node<Image>("Background", slot);
            Node<Text>("Durability", slot);
            Node<Image>("Icon", slot);
            return slot;
        }).ToArray();
        popupButtons = Node<InventoryButton>("PopupButtons", listing.popupPanel);
        popupButtons.panel = listing.popupPanel;

        GameObject vendorWindow = Node("VendorWindow", canvas);
        vendorButton = Node<InventoryButton>("VendorButton", canvas);
        vendorButton.panel = listing.popupPanel;
        vendorButton.VendorWindow = vendorWindow;
        // Vendor rows are made without a popup and then placed under the vendor window.
        vendorRows = Enumerable.Range(0, 20).Select(i => Row("Vendor" + i, null)).ToArray();
        foreach (GameObject row in vendorRows) row.transform.SetParent(vendorWindow.transform);
        vendor.itemButtons = vendorRows;
        vendor.itemIcons = vendorRows.Select(r => r.transform.GetChild(1).GetComponent<Image>()).ToArray();
        vendor.itemNames = vendorRows.Select(r => r.transform.GetChild(2).GetComponent<Text>()).ToArray();
        vendor.spriteCategory = categorySprites;
        vendor.elementSpriteBG = elementSprites;
        vendor.inventoryPanel = (RectTransform)Node("vendorPanel", vendorWindow).transform;
        foreach (string name in new[] { "vendorCard", "vendorCompare", "insufficientPopup", "refreshPopup", "statPanel" })
            typeof(ItemVendor).GetField(name).SetValue(vendor, Node(name, vendorWindow));
        foreach (string name in new[] { "Gold", "Pricetext", "statName", "statDescription", "itemRefreshText" })
            typeof(ItemVendor).GetField(name).SetValue(vendor, Node<Text>(name, vendorWindow));
        Node<Image>("itemIcon", vendor.statPanel);
        vendor.lootElementBG = Node<Image>("lootElementBG", vendor.vendorCard);
        // The vendor has its own compare panel, built the same way as the listing's.
        vendor.compareWindow = Compare(vendor.vendorCompare);
    }

    CompareItem Compare(GameObject panel)
    {
        CompareItem c = panel.AddComponent<CompareItem>();
        Node<Image>("itemIcon", panel);
        c.itemName = Node<Text>("itemName", panel);
        c.itemDescription = Node<Text>("itemDescription", panel);
        c.compareSpellSwitch = Node("compareSpellSwitch", panel);
        c.lootElementBG = Node<Image>("lootElementBG", panel);
        c.spriteCategory = categorySprites;
        c.elementSpriteBG = elementSprites;
        return c;
    }

    // A row: the button with its highlight (child 0), icon and name.
    GameObject Row(string name, GameObject popup)
    {
        GameObject row = Node(name);
        // The button gets its popup here, before the child nodes are added.
        InventoryButton button = row.AddComponent<InventoryButton>();
        button.panel = popup;
        Node<Image>("Highlight", row);
        Node<Image>("Icon", row);
        Node<Text>("Name", row);
        return row;
    }

    public InventoryButton Button(int row) { return rows[row].GetComponent<InventoryButton>(); }
    public string Name(int row) { return listing.itemNames[row].text; }
    public Color Highlight(GameObject row) { return row.transform.GetChild(0).GetComponent<Image>().color; }

    /// <summary>
    /// Only rows that are active count, so this is the number of items currently shown.
    /// </summary>
    public int VisibleRows { get { return rows.Count(r => r.activeSelf); } }
}
