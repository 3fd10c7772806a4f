using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using ChartboostSDK;

/// <summary>
/// Inventory screen controller. Category 99 means "all items"; 0-6 are the equipment slots shown on
/// sortButtons; category 7 may hold several equipped items at once.
/// </summary>
public class InventoryListing : MonoBehaviour
{
    public int currentlySelectedCategory = 99;
    public GameObject ConnectionErrorPopup;
    public GameObject connectionPanel;
    private string http_Version;
    private bool FetchingAds = false;

    public Text gold;
    public Text gem;
    public Text loots;
    public Text sellText;
    public Sprite[] elementSpriteBG;

    public Image lootButton;
    public GameObject lootWindow;
    public Text lootName;
    public Text lootDescription;
    public Image lootImage;
    public Image lootElementBG;

    public RectTransform inventoryPanel;

    public Text[] itemNames;
    public GameObject[] itemButtons;
    public Image[] itemIcons;
    public GameObject[] equippedIcon;

    public GameObject[] sortButtons;
    public Sprite[] spriteCategory;

    public Text popupItemName;
    public Text popupItemDescription;

    public GameObject equipButton;
    public GameObject unequipButton;

    public Text playerProfile;

    public GameObject comparePanel;
    public GameObject compareVendor;

    public GameObject popupPanel;
    public Image popupElementBG;

    public GameObject repairPopup;
    public Text repairTokenButtonText;
    public Text refreshTokenButtonText;

    public GameObject repairButtonAds;
    public GameObject refreshButtonAds;

    public ItemVendor IVendor;

    public GameObject equipmentPanel;
    public GameObject spellPanel;
    public GameObject sellPopup;

    public List<item> items;
    public int currentlySelectedItem;
    public Text inventorySpace;

    public GameObject ItemBreakNotif;
    public Text ItemBreakText;
    void Start()
    {
        // Preloads a Chartboost interstitial so one can be shown after a connection check.
        if (!Chartboost.hasInterstitial(CBLocation.Default))
        {
            Chartboost.cacheInterstitial(CBLocation.Default);
        }

        ConnectionErrorPopup.SetActive(false);
        connectionPanel.SetActive(false);
        http_Version = "https://downloads.example/game/Version.txt";

        //Android
        http_Version = "https://downloads.example/game/Version-Android.txt";
        


        // PlayerPrefs.GetInt returns 0 for a missing key, so the notice stays hidden until
        // itemBreakDismiss deletes the count and another break sets it.
        if(PlayerPrefs.GetInt("ItemBroke") == 0)
        {
            ItemBreakNotif.SetActive(false);
        }
        else
        {
            ItemBreakText.text = PlayerPrefs.GetInt("ItemBroke") + " of your equipment have broken. Equipment wears off over time, check its durability.";
        }
        
        spellPanel.SetActive(false);
        gold.text = PlayerPrefs.GetInt("playerGold").ToString();
        gem.text = PlayerPrefs.GetInt("playerGem").ToString();
        int lootCount = PlayerPrefs.GetInt("playerLoot");
        loots.text = lootCount.ToString();

        if (lootCount == 0)
        {
            lootButton.color = Color.grey;
        }
        lootWindow.SetActive(false);
        popupPanel.SetActive(false);
        repairPopup.SetActive(false);
        comparePanel.SetActive(false);
        sellPopup.SetActive(false);
        // The arrays of equipped icons, item buttons, icons and names are expected to hold 100
        // entries each.
        for (int i = 0; i < 100; i++)
        {
            equippedIcon[i].SetActive(false);
        }
        // Passing 99 while currentlySelectedCategory is already 99 falls into the toggle-off
        // branch, which still lists everything.
        listInventory(99);

        repairTokenButtonText.text = "Use Token (" + PlayerPrefs.GetInt("playerToken") + " left)";
        refreshTokenButtonText.text = "Use Token (" + PlayerPrefs.GetInt("playerToken") + " left)";
    }
    public void itemBreakDismiss()
    {
        PlayerPrefs.DeleteKey("ItemBroke");
    }
    public void listInventory(int itemCategory )
    {
        for (int a = 0; a < sortButtons.Length; a++)
        {
            sortButtons[a].transform.GetChild(0).GetComponent<Image>().color = Color.white;
        }
        // Choosing the active category again clears the filter back to 99. Callers that want a
        // category kept shown set currentlySelectedCategory to the opposite state beforehand.
        if (currentlySelectedCategory != itemCategory)
        {
            currentlySelectedCategory = itemCategory;
            // Only categories 0 to sortButtons.Length-1 have a button to mark; 99 must never reach
            // this branch.
            if (itemCategory < sortButtons.Length)
                sortButtons[itemCategory].transform.GetChild(0).GetComponent<Image>().color = Color.red;
        }
        else
        {
            currentlySelectedCategory = 99;
            itemCategory = 99;
        }
        

        items = Inventory.loadFromInventory();

        inventorySpace.text = "Space: " + items.Count + "/100";

        List<item> tempItemList = new List<item>();
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].category == itemCategory || itemCategory == 99)
            {
                // inventoryID is the position in the full saved list, so buttons keep pointing at
                // the right item while filtered.
                items[i].inventoryID = i;
                tempItemList.Add(items[i]);
            }
        }
        // Rows are filled in reverse order so the newest item appears first; for 3 matches, row 0
        // shows tempItemList[2].
        int x = tempItemList.Count - 1;
        for (int i = 0; i < tempItemList.Count; i++)
        {
            itemButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
            itemButtons[i].SetActive(true);
            itemIcons[i].sprite = spriteCategory[tempItemList[x].category];
            itemNames[i].text = tempItemList[x].name;
            itemButtons[i].GetComponent<InventoryButton>().inventoryID = tempItemList[x].inventoryID;

            if (tempItemList[x].equipped == 1)
            {
                equippedIcon[i].SetActive(true);
            }
            else
            {
                equippedIcon[i].SetActive(false);
            }
            x--;
        }

        for (int i = tempItemList.Count; i < 100; i++)
        {
            itemButtons[i].SetActive(false);
        }

        // Each row is 119.5 units high plus 50 of padding; 4 items give a height of 528.
        inventoryPanel.sizeDelta = new Vector2(604, (tempItemList.Count * 119.5f) + 50);

        updateEquippedPanel();
        generatePlayerProfile();

        comparePanel.GetComponent<CompareItem>().itemName.text = "None";
        comparePanel.GetComponent<Transform>().FindChild("itemIcon").gameObject.SetActive(false);
        comparePanel.GetComponent<CompareItem>().itemDescription.text = "This slot is empty. Equip something!";
        comparePanel.GetComponent<CompareItem>().compareSpellSwitch.SetActive(false);

        // Shows the equipped item of the filtered category in the compare panel; under 99 no item
        // matches, so the empty-slot text stays.
        for (int i = 0; i < items.Count; i++)
        {
            if(items[i].category == itemCategory && items[i].equipped == 1)
            {
                comparePanel.GetComponent<CompareItem>().compareWindow(items, i);
                break;
            }
        }
        
    }

    public void popupWindow(int index)
    {
        // Only the first items.Count buttons are reset, since the visible rows never exceed the
        // item count.
        for(int i = 0; i < items.Count; i++)
        {
            itemButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
        }
        
        currentlySelectedItem = index;

        popupPanel.SetActive(true);

        if (items[index].equipped == 1)
        {
            equipButton.SetActive(false);
            unequipButton.SetActive(true);
        }
        else if (items[index].equipped == 0)
        {
            equipButton.SetActive(true);
            unequipButton.SetActive(false);    
        }

        popupItemName.text = items[currentlySelectedItem].name;
        popupPanel.transform.FindChild("itemIcon").GetComponent<Image>().sprite = spriteCategory[items[currentlySelectedItem].category];
        popupItemDescription.text = ItemGenerator.generateDescription(items[currentlySelectedItem]);
        popupElementBG.sprite = getBGImage(items[currentlySelectedItem]);

        comparePanel.GetComponent<CompareItem>().itemName.text = "None";
        comparePanel.GetComponent<Transform>().FindChild("itemIcon").gameObject.SetActive(false);
        comparePanel.GetComponent<CompareItem>().itemDescription.text = "This slot is empty. Equip something!";
        comparePanel.GetComponent<CompareItem>().compareSpellSwitch.SetActive(false);

        comparePanel.GetComponent<CompareItem>().compareWindow(items, currentlySelectedItem);
        // The sale price equals the item's current durability.
        sellText.text = "Sell this item for " + items[currentlySelectedItem].durability + " gems?";
    }

    public void generatePlayerProfile()
    {
        playerStats stats = CalculateStats.calculateStats();
        playerProfile.text = CalculateStats.generatePlayerProfile(stats);
    }

    public void sellItem()
    {
        PlayerPrefs.SetInt("playerGem", PlayerPrefs.GetInt("playerGem") + items[currentlySelectedItem].durability);
        gem.text = PlayerPrefs.GetInt("playerGem").ToString();

        int category = items[currentlySelectedItem].category;
        
        // Indexes after the removed item shift down; listInventory rewrites every inventoryID, so
        // it must run before another selection.
        items.RemoveAt(currentlySelectedItem);
        Inventory.saveToInventory(items);
        popupPanel.SetActive(false);
        comparePanel.SetActive(false);

        // Flips the state so the toggle in listInventory ends on showing this item's category.
        if (currentlySelectedCategory == 99)
        {
            currentlySelectedCategory = category;
        }
        else
        {
            currentlySelectedCategory = 99;
        }
        
        listInventory(category);
    }

    public void equip()
    {
        equipButton.SetActive(false);
        unequipButton.SetActive(true);

        int category = items[currentlySelectedItem].category;
        // Equipping clears other equipped items of the same category, except category 7, where
        // several may stay equipped.
        if (category != 7)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].category == category)
                {
                    items[i].equipped = 0;
                }
            }
        }
        
        items[currentlySelectedItem].equipped = 1;
        Inventory.saveToInventory(items);
        comparePanel.GetComponent<CompareItem>().compareWindow(items, currentlySelectedItem);

        if (currentlySelectedCategory == 99)
        {
            currentlySelectedCategory = category;
        }
        else
        {
            currentlySelectedCategory = 99;
        }

        listInventory(category);
    }
    public void unEquip()
    {
        equipButton.SetActive(true);
        unequipButton.SetActive(false);

        int category = items[currentlySelectedItem].category;

        items[currentlySelectedItem].equipped = 0;
        Inventory.saveToInventory(items);
        comparePanel.GetComponent<CompareItem>().compareWindow(items, currentlySelectedItem);

        if (currentlySelectedCategory == 99)
        {
            currentlySelectedCategory = category;
        }
        else
        {
            currentlySelectedCategory = 99;
        }

        listInventory(category);
    }

    /// <summary>
    /// Fills the seven slot buttons with the first equipped item of each category, or 0 durability
    /// and no icon when the slot is empty.
    /// </summary>
    void updateEquippedPanel()
    {
        for (int i = 0; i < 7; i++)
        {
            sortButtons[i].transform.FindChild("Durability").GetComponent<Text>().text = "0";
            sortButtons[i].transform.FindChild("Icon").gameObject.SetActive(false);
            for (int c = 0; c < items.Count; c++)
            {
                if (items[c].category == i && items[c].equipped == 1)
                {
                    sortButtons[i].transform.FindChild("Icon").gameObject.SetActive(true);
                    sortButtons[i].transform.FindChild("Durability").GetComponent<Text>().text = items[c].durability.ToString();
                    break;
                }
            }
        }
    }

    public void SwitchPanel()
    {
        comparePanel.SetActive(false);
        if (equipmentPanel.activeInHierarchy)
        {
            equipmentPanel.SetActive(false);
            spellPanel.SetActive(true);
            
        }
        else if (spellPanel.activeInHierarchy)
        {
            equipmentPanel.SetActive(true);
            spellPanel.SetActive(false);
        }
    }

    public void generateItem()
    {
        // FetchingAds stops a second check from starting while one is running; it is cleared when
        // checkConnection ends.
        if (!FetchingAds)
        {
            if (PlayerPrefs.GetInt("playerLoot") > 0 && items.Count < 100)
            {
                connectionPanel.SetActive(true);
                StartCoroutine("checkConnection", 1);
            }
        }
            
    }
    public void repairDurability()
    {
        if (!FetchingAds)
        {
            connectionPanel.SetActive(true);
            StartCoroutine("checkConnection", 2);
        }
    }

    public void RefreshVendor()
    {
        if (!FetchingAds)
        {
            connectionPanel.SetActive(true);
            StartCoroutine("checkConnection", 3);
        }
    }


    /// <summary>
    /// Token path: a repair adds 2 durability without an advert. With no tokens left, scene 6 is
    /// loaded instead.
    /// </summary>
    public void repairToken()
    {
        if (PlayerPrefs.GetInt("playerToken") > 0)
        {
            PlayerPrefs.SetInt("playerToken", PlayerPrefs.GetInt("playerToken") - 1);
            PlayerPrefs.Save();
            repairTokenButtonText.text = "Use Token (" + PlayerPrefs.GetInt("playerToken") + " left)";
            refreshTokenButtonText.text = "Use Token (" + PlayerPrefs.GetInt("playerToken") + " left)";

            items[currentlySelectedItem].durability += 2;
            Inventory.saveToInventory(items);

            popupWindow(currentlySelectedItem);
        }
        else
        {
            SceneManager.LoadScene(6);
        }
    }

    public void refreshToken()
    {
        if (PlayerPrefs.GetInt("playerToken") > 0)
        {
            PlayerPrefs.SetInt("playerToken", PlayerPrefs.GetInt("playerToken") - 1);
            PlayerPrefs.Save();
            repairTokenButtonText.text = "Use Token (" + PlayerPrefs.GetInt("playerToken") + " left)";
            refreshTokenButtonText.text = "Use Token (" + PlayerPrefs.GetInt("playerToken") + " left)";

            IVendor.RefreshNewItem();
        }
        else
        {
            SceneManager.LoadScene(6);
        }
    }

    /// <summary>
    /// type 1 opens loot, 2 repairs the selected item, 3 refreshes the vendor. The action runs only
    /// if the version file downloads without error.
    /// </summary>
    IEnumerator checkConnection(int type)
    {
        FetchingAds = true;

        //Version Checker
        WWW Version = new WWW(http_Version);
        yield return Version;

        int pass = 1;

        if (!string.IsNullOrEmpty(Version.error))
        {
            print("Error downloading Version Number");
            pass = 0;
            
        }

        if (pass == 1)
        {
            //Connected
            if (type == 1)
            {
                GeneratingItems();
            }
            else if (type == 2)
            {
                Repairing();
            }
            else if (type == 3) 
            {
                RefreshingItem();
            }

        }
        else
        {
            ConnectionErrorPopup.SetActive(true);
            //NoConnection
        }

        FetchingAds = false;
    }

    void GeneratingItems()
    {
        // Loot shows an advert unless the RemoveAds key exists; repair and refresh show one either
        // way. Unity Ads is tried first, Chartboost second, and the next Chartboost advert is
        // cached after one is shown.
        if (!PlayerPrefs.HasKey("RemoveAds"))
        {
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
            }
            else
                if (Chartboost.hasInterstitial(CBLocation.Default))
                {
                    Chartboost.showInterstitial(CBLocation.Default);
                    Chartboost.cacheInterstitial(CBLocation.Default);
                }

        }

        


        int lootCount = PlayerPrefs.GetInt("playerLoot");
        connectionPanel.SetActive(false);
        // The loot count is checked again because it may have changed while the download was
        // pending.
        if (lootCount > 0)
        {
            lootCount--;
            loots.text = lootCount.ToString();
            PlayerPrefs.SetInt("playerLoot", lootCount);

            if (lootCount == 0)
            {
                lootButton.color = Color.grey;
            }

            item newItem = ItemGenerator.generate();
            lootWindow.SetActive(true);
            popupPanel.SetActive(false);
            lootName.text = newItem.name;
            lootImage.sprite = spriteCategory[newItem.category];
            lootDescription.text = ItemGenerator.generateDescription(newItem);
            lootElementBG.sprite = getBGImage(newItem);

            // Loads a fresh copy from storage so the new item is appended to the saved list, then
            // listInventory reloads items from it.
            List<item> inventory = Inventory.loadFromInventory();
            inventory.Add(newItem);
            Inventory.saveToInventory(inventory);

            if(currentlySelectedCategory == 99)
            {
                currentlySelectedCategory = newItem.category;
            }
            else
            {
                currentlySelectedCategory = 99;
            }

            listInventory(newItem.category);
        }
    }

    void Repairing()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
            if (Chartboost.hasInterstitial(CBLocation.Default))
            {
                Chartboost.showInterstitial(CBLocation.Default);
                Chartboost.cacheInterstitial(CBLocation.Default);
            }
        connectionPanel.SetActive(false);
        items[currentlySelectedItem].durability += 2;
        Inventory.saveToInventory(items);

        popupWindow(currentlySelectedItem);
    }

    void RefreshingItem()
    {
        if (Advertisement.IsReady())
        {
            Advertisement.Show();
        }
        else
            if (Chartboost.hasInterstitial(CBLocation.Default))
            {
                Chartboost.showInterstitial(CBLocation.Default);
                Chartboost.cacheInterstitial(CBLocation.Default);
            }

        connectionPanel.SetActive(false);
        IVendor.RefreshNewItem();
    }

    void Update()
    {
        // Advert buttons are shown only while some advert is ready, checked again every frame.
        if (Advertisement.IsReady() || Chartboost.hasInterstitial(CBLocation.Default))
        {
            repairButtonAds.SetActive(true);
            refreshButtonAds.SetActive(true);
        }
        else
        {
            repairButtonAds.SetActive(false);
            refreshButtonAds.SetActive(false);
        }
    }

    /// <summary>
    /// Picks an element background: index 1-3 from the projectile element, or from whichever single
    /// defence value is positive; anything else uses index 0.
    /// </summary>
    private Sprite getBGImage(item Item)
    {
        int index = 0;
        if (Item.projectileElementalIndex == 1 || (Item.projectileElementalIndex == 0 && Item.def1 > 0 && Item.def2 == 0 && Item.def3 == 0))
        {
            index = 1;
        }
        else
        if (Item.projectileElementalIndex == 2 || (Item.projectileElementalIndex == 0 && Item.def1 == 0 && Item.def2 > 0 && Item.def3 == 0))
        {
            index = 2;
        }

        else
        if (Item.projectileElementalIndex == 3 || (Item.projectileElementalIndex == 0 && Item.def1 == 0 && Item.def2 == 0 && Item.def3 > 0))
        {
            index = 3;
        }

        return elementSpriteBG[index];
    }
}
