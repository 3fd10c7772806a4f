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
	/// <summary>
	/// Shows the equipped item of the same category as the selected one. If none is equipped, the
	/// panel is left unchanged. The list passed in is used directly, not copied.
	/// </summary>
	public void compareWindow(List<item> items, int currentlySelectedItem) {
		int category = items [currentlySelectedItem].category;
		for (int i = 0; i < items.Count; i++) {
			if ((items [i].category == category) && (items [i].equipped == 1)) {
				// For spells, collects every equipped spell so the player can cycle through them,
				// restarting at the first.
				if (category == 7){
					compareSpellSwitch.SetActive(true);
					spells.Clear();
					selectedSpell = 0;
					for(int j = 0; j < items.Count; j++){
						if(items[j].category == 7 && items[j].equipped == 1){
							spells.Add(items[j]);
						}
					}
				}
				transform.FindChild("itemIcon").gameObject.SetActive (true);
				transform.FindChild("itemIcon").GetComponent<Image>().sprite = spriteCategory [category];
				itemName.text = items [i].name;
				itemDescription.text = ItemGenerator.generateDescription(items [i]);
				lootElementBG.sprite = getBGImage(items[i]);
				break;
			}
		}
	}
	/// <summary>
	/// Chooses the element background. A spell's elemental index wins; otherwise an item counts as
	/// an element only when exactly that one defense is positive. Anything else uses sprite 0.
	/// </summary>
	Sprite getBGImage(item Item){
		int returnValue = 0;
		if(Item.projectileElementalIndex == 1 || (Item.projectileElementalIndex == 0 && Item.def1 > 0 && Item.def2 == 0 && Item.def3 == 0)) returnValue = 1;
		else if(Item.projectileElementalIndex == 2 || (Item.projectileElementalIndex == 0 && Item.def1 == 0 && Item.def2 > 0 && Item.def3 == 0)) returnValue = 2;
		else if(Item.projectileElementalIndex == 3 || (Item.projectileElementalIndex == 0 && Item.def1 == 0 && Item.def2 == 0 && Item.def3 > 0)) returnValue = 3;
		return elementSpriteBG [returnValue];
	}
	/// <summary>
	/// Wraps from the last spell back to the first. Requires compareWindow to have filled the list
	/// for a spell; an empty list throws here.
	/// </summary>
	public void nextSpell(){
		if(selectedSpell < spells.Count-1) selectedSpell++;
		else selectedSpell = 0;
		itemName.text = spells[selectedSpell].name;
		itemDescription.text = ItemGenerator.generateDescription(spells[selectedSpell]);
	}
	/// <summary>
	/// Wraps from the first spell to the last.
	/// </summary>
	public void prevSpell(){
		if(selectedSpell > 0) selectedSpell--;
		else selectedSpell = spells.Count-1;
		itemName.text = spells[selectedSpell].name;
		itemDescription.text = ItemGenerator.generateDescription(spells[selectedSpell]);
	}
}
