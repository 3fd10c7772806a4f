using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ItemVendor : MonoBehaviour
{
	public RectTransform inventoryPanel;
    public Text[] itemNames;
    public GameObject[] itemButtons;
    public Image[] itemIcons;
    public Sprite[] spriteCategory;
    public GameObject vendorCard;
    public GameObject vendorCompare;
    public GameObject insufficientPopup;
    public Text Gold;
    public Text Pricetext;
    public Text statName;
    public Text statDescription;
    public GameObject statPanel;
    private List<item> VendorItems = new List<item>();
    public CompareItem compareWindow;
    private int selectedItemIndex;
    private InventoryListing inventoryComponent;
    public Text itemRefreshText;
    public GameObject refreshPopup;

    public Image lootElementBG;
    public Sprite[] elementSpriteBG;

    void Start ()
	{
        insufficientPopup.SetActive(false);
        vendorCard.SetActive(false);
        vendorCompare.SetActive(false);
        refreshPopup.SetActive(false);
        inventoryComponent = (InventoryListing)FindObjectOfType(typeof(InventoryListing));
        // Depends on RefreshTime already existing; an absent or non-numeric value makes
        // Convert.ToInt64 throw in Start.
        VendorItems = Inventory.loadVendorItems();
        listInventory();

        oldRefreshDate = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("RefreshTime")));
    }


    private System.DateTime oldRefreshDate;

    void Update()
    {
        // Uses local time, so a clock change shifts or skips the countdown.
        System.TimeSpan difference = System.DateTime.Now.Subtract(oldRefreshDate);
        int minutesPassed = (int)difference.TotalMinutes;
        itemRefreshText.text = "New items will be available in " + (60-minutesPassed).ToString() + " minutes.";

        // After 60 minutes the stock is rebuilt and the timer restarts from now, not from the
        // previous mark, so missed hours do not stack.
        if(minutesPassed>=60)
        {
            RefreshNewItem();
            PlayerPrefs.SetString("RefreshTime", System.DateTime.Now.ToBinary().ToString());
            oldRefreshDate = System.DateTime.FromBinary(System.Convert.ToInt64(PlayerPrefs.GetString("RefreshTime")));
        }
    }

    public void RefreshNewItem()
    {
        Inventory.NewVendorList();
        VendorItems = Inventory.loadVendorItems();
        listInventory();
    }

    void listInventory()
    {
        // itemButtons and related arrays must hold at least as many slots as vendor items; the
        // second loop assumes exactly 20.
        for (int i = 0; i < VendorItems.Count; i++)
        {
            VendorItems[i].inventoryID = i;     //assign ID base on loop
            itemButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
            itemButtons[i].SetActive(true);     //enable button
            itemIcons[i].sprite = spriteCategory[VendorItems[i].category];
            itemNames[i].text =VendorItems[i].name;
            itemButtons[i].GetComponent<InventoryButton>().inventoryID = VendorItems[i].inventoryID;
        }

        for (int i = VendorItems.Count; i < 20; i++)
        {
            itemButtons[i].SetActive(false);
        }

        // Panel height grows by 119.5 per item plus a 50 padding: 3 items give 408.5.
        inventoryPanel.sizeDelta = new Vector2(604, (VendorItems.Count * 119.5f) + 50);
    }

    public void vendorStatWindow(int index)
    {
        selectedItemIndex = index;
        vendorCard.SetActive(true);
        vendorCompare.SetActive(true);


        for (int i = 0; i < VendorItems.Count; i++)
        {
            itemButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
        }

        statName.text = VendorItems[index].name;
        statPanel.transform.FindChild("itemIcon").GetComponent<Image>().sprite = spriteCategory[VendorItems[index].category];

        statDescription.text = ItemGenerator.generateDescription(VendorItems[index]);

        lootElementBG.sprite = getBGImage(VendorItems[index]);

        Pricetext.text =VendorItems[index].price.ToString();


        //OTHER PANEL
        compareWindow.itemName.text = "None";
        compareWindow.GetComponent<Transform>().FindChild("itemIcon").gameObject.SetActive(false);
        compareWindow.itemDescription.text = "This slot is empty. Equip something!";
        compareWindow.compareSpellSwitch.SetActive(false);

        // Shows the equipped item of the same category for comparison; the default "empty" text
        // stays when none is equipped.
        for (int i = 0; i < inventoryComponent.items.Count; i++)
        {
            if (inventoryComponent.items[i].category == VendorItems[index].category && inventoryComponent.items[i].equipped == 1)
            {
                compareWindow.compareWindow(inventoryComponent.items, i);
                break;
            }
        }
    }

    private Sprite getBGImage(item Item)
    {
        int index = 0;
        // Gem element wins; otherwise a single non-zero defense type picks the background, and
        // mixed or no defenses use index 0.
        if (Item.projectileElementalIndex == 1 || (Item.projectileElementalIndex == 0 && Item.def1 > 0 && Item.def2 == 0 && Item.def3 == 0)) {index = 1;}
        else if(Item.projectileElementalIndex == 2 || (Item.projectileElementalIndex == 0 && Item.def1 == 0 && Item.def2 > 0 && Item.def3 == 0)) { index = 2; }
        else if (Item.projectileElementalIndex == 3 || (Item.projectileElementalIndex == 0 && Item.def1 == 0 && Item.def2 == 0 && Item.def3 > 0)) { index = 3; }

        return elementSpriteBG[index];
    }

    public void Buy()
    {
        item Item = VendorItems[selectedItemIndex];

        if (inventoryComponent.items.Count >= 100)
        {
            return;
        }
        if (PlayerPrefs.GetInt("playerGold") >= Item.price)
        {
            PlayerPrefs.SetInt("playerGold", PlayerPrefs.GetInt("playerGold") - Item.price);
            Gold.text = PlayerPrefs.GetInt("playerGold").ToString();
            // Removed before relisting, so inventoryIDs are reassigned and selectedItemIndex no
            // longer points at the bought item.
            VendorItems.RemoveAt(selectedItemIndex);
            Inventory.SaveVendorItems(VendorItems);
            listInventory();
            vendorCard.SetActive(false);
            vendorCompare.SetActive(false);

            List<item> inventory = Inventory.loadFromInventory();
            inventory.Add(Item);
            Inventory.saveToInventory(inventory);

            // 99 is passed as the category filter when the inventory list is rebuilt.
            inventoryComponent.currentlySelectedCategory = 99;
            inventoryComponent.listInventory(99);
        }
        else
        {
            insufficientPopup.SetActive(true);
        }
    }
}
