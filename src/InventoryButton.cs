/*
 * Attached to each inventory and vendor button, it forwards UI clicks to the scene's
 * InventoryListing and ItemVendor, which it looks up once in Start. Its inventoryID is written by
 * InventoryListing.listInventory and is an index into the listing's items list, so selecting,
 * selling, equipping and comparing act on that list inside the listing.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryButton : MonoBehaviour {

    public int inventoryID;
    public GameObject panel;
    public GameObject VendorWindow;
    private InventoryListing inventoryComponent;
    private ItemVendor vendorComponent;

    void Start()
    {
        if (VendorWindow != null)
        {
            VendorWindow.SetActive(false);
        }
        // FindObjectOfType returns one active instance, so the scene should hold a single listing
        // and a single vendor; every handler below dereferences these two fields.
        inventoryComponent = (InventoryListing)FindObjectOfType(typeof(InventoryListing));
        vendorComponent = (ItemVendor)FindObjectOfType(typeof(ItemVendor));
    }

    public void selectItem()
    {
        inventoryComponent.popupWindow(inventoryID);

        // Colouring this button red must come after popupWindow, because popupWindow first resets
        // the listed buttons to white.
        transform.GetChild(0).GetComponent<Image>().color = Color.red;
    }

    public void sellItem()
    {
        inventoryComponent.sellItem();
    }

    public void sellButton()
    {
        inventoryComponent.sellPopup.SetActive(true);
    }

    public void equipItem()
    {
        inventoryComponent.equip();
    }

    public void unEquipItem()
    {
        inventoryComponent.unEquip();
    }

    public void closePanel()
    {

        // Assumes itemButtons holds at least 100 entries, the inventory capacity used throughout.
        for (int i = 0; i < 100; i++)
        {
            inventoryComponent.itemButtons[i].transform.GetChild(0).GetComponent<Image>().color = Color.white;
        }

        panel.SetActive(false);
    }

    public void selectVendorItem()
    {
        vendorComponent.vendorStatWindow(inventoryID);

        transform.GetChild(0).GetComponent<Image>().color = Color.red;
    }
    public void openVendor()
    {
        // Clears the red selection marks and hides the panel before the vendor window is shown.
        closePanel();
        VendorWindow.SetActive(true);
    }
    public void closeVendor()
    {
        VendorWindow.SetActive(false);
    }
    public void buyItem()
    {
        vendorComponent.Buy();
    }
    public void compareButton()
    {
        if (!inventoryComponent.comparePanel.activeInHierarchy)
        {
            inventoryComponent.comparePanel.SetActive(true);
            inventoryComponent.comparePanel.GetComponent<CompareItem>().compareWindow(inventoryComponent.items, inventoryComponent.currentlySelectedItem);
        }
        else if (inventoryComponent.comparePanel.activeInHierarchy)
        {
            inventoryComponent.comparePanel.SetActive(false);  
        }
    }
}
