/*
 * Drives an item comparison panel. compareWindow finds the equipped item in the same category as
 * the selected one and shows its icon, name, description and element background. For spells it
 * also gathers all equipped spells, so nextSpell and prevSpell can cycle through them.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class CompareItem : MonoBehaviour {
	public Text itemName;
	public Text itemDescription;
	public GameObject compareSpellSwitch;
	public Sprite[] spriteCategory;
	List<item> spells = new List<item>();
	int selectedSpell = 0;
	public Image lootElementBG;
	public Sprite[] elementSpriteBG;
	public void compareWindow(List<item> items, int currentlySelectedItem) {
		List<item> tempItems = new List<item>();
		tempItems = items;
		int category = tempItems [currentlySelectedItem].category;
		for (int i = 0; i < tempItems.Count; i++) {
			// The first equipped match is shown and the loop breaks; if none exists, the panel
			// keeps its previous contents.
			if ((tempItems [i].category == category) && (tempItems [i].equipped == 1)) {
				if (category == 7){
					compareSpellSwitch.SetActive(true);
					spells.Clear();
					selectedSpell = 0;
					for(int j = 0; j < tempItems.Count; j++){
						if(tempItems[j].category == 7 && tempItems[j].equipped == 1){
							spells.Add(tempItems[j]);
						}
					}
				}
				transform.FindChild("itemIcon").gameObject.SetActive (true);
				transform.FindChild("itemIcon").GetComponent<Image>().sprite = spriteCategory [category];
				itemName.text = tempItems [i].name;
				itemDescription.text = ItemGenerator.generateDescription(tempItems [i]);
				lootElementBG.sprite = getBGImage(tempItems[i]);
				break;
			}
		}
	}
	/// <summary>
	/// Picks background 1 to 3 from projectileElementalIndex, or, when that is 0, from the single
	/// positive defense. For example, def1 5 with def2 and def3 at 0 gives 1, while two positive
	/// defenses fall back to 0.
	/// </summary>
	Sprite getBGImage(item Item){
		int returnValue = 0;
		if(Item.projectileElementalIndex == 1 || (Item.projectileElementalIndex == 0 && Item.def1 > 0 && Item.def2 == 0 && Item.def3 == 0)) returnValue = 1;
		else if(Item.projectileElementalIndex == 2 || (Item.projectileElementalIndex == 0 && Item.def1 == 0 && Item.def2 > 0 && Item.def3 == 0)) returnValue = 2;
		else if(Item.projectileElementalIndex == 3 || (Item.projectileElementalIndex == 0 && Item.def1 == 0 && Item.def2 == 0 && Item.def3 > 0)) returnValue = 3;
		return elementSpriteBG [returnValue];
	}
	/// <summary>
	/// Wraps around the spells list and refreshes only the name and description. It expects
	/// compareWindow to have filled spells first.
	/// </summary>
	public void nextSpell(){
		if(selectedSpell < spells.Count-1) selectedSpell++;
		else selectedSpell = 0;
		itemName.text = spells[selectedSpell].name;
		itemDescription.text = ItemGenerator.generateDescription(spells[selectedSpell]);
	}
	public void prevSpell(){
		if(selectedSpell > 0) selectedSpell--;
		else selectedSpell = spells.Count-1;
		itemName.text = spells[selectedSpell].name;
		itemDescription.text = ItemGenerator.generateDescription(spells[selectedSpell]);
	}
}
