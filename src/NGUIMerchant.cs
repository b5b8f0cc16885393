/*
 * Holds the merchant window's three category lists and shows one of them at a time in a
 * numerically ordered set of slots. NGUIMerchantController assigns its own list objects here, so
 * edits made through AddItem or the slots change that controller's stock. Weap, Armor and Misc
 * each switch the shown list, highlight its tab and repaint every slot by index, so slot b shows
 * entry b of the current list. AddItem first switches to the item's tab, then fills a free entry
 * and repaints.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUIMerchant : MonoBehaviour {
	[HideInInspector]
	public  List<NGUIItem> selectedTabItems;
	[HideInInspector]
	public List<NGUIItem> weapons;
	[HideInInspector]
	public  List<NGUIItem> armors;
	[HideInInspector]
	public  List<NGUIItem> miscellaneous;
	[HideInInspector]
	public List<NGUIMerchantSlot> slots;
	private NGUIInventory inventory;
	[HideInInspector]
	public bool showMerchantWindow;
	private NGUIItemDatabase database;
	public UISprite weaponsTabBackground;
	public UISprite armorsTabBackground;
	public UISprite miscellaneousTabBackground;




	/// <summary>
	/// Orders slots by their object names read as integers, so 2 sorts before 10. Every slot name
	/// must parse as an int, or the sort fails.
	/// </summary>
	static int CompareListByName(NGUIMerchantSlot i1, NGUIMerchantSlot i2){

		return int.Parse(i1.transform.name) - int.Parse(i2.transform.name);
	}
	IEnumerator Start () {
		weaponsTabBackground.color = Color.grey;
		armorsTabBackground.color = Color.grey;
		miscellaneousTabBackground.color = Color.grey;

		inventory = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<NGUIInventory> ();
				
		// Only active objects are found by tag. Each slot's item is blanked before the slot is
		// listed.
		GameObject[] tempSlots = GameObject.FindGameObjectsWithTag ("MerchantSlot");	
		slots = new List<NGUIMerchantSlot> ();


		for (int c = 0; c<tempSlots.Length; c++)
		{		
			tempSlots[c].GetComponent<NGUIMerchantSlot>().item.itemName = string.Empty;
			slots.Add(tempSlots[c].GetComponent<NGUIMerchantSlot>());
		}

		slots.Sort(CompareListByName);
		// Children are hidden only after the end-of-frame wait, so lookups made earlier in this
		// frame still find them active.
		yield return new WaitForEndOfFrame();
		foreach (Transform child in transform) {
			child.gameObject.SetActive(false);}
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			foreach (Transform child in transform) 
			{
				child.gameObject.SetActive(false);
				showMerchantWindow = false;
			}
		}
	}
	
	/// <summary>
	/// Places a sold item in the first empty entry of its category list: weapons, consumables, or
	/// armor for everything else. It then repaints the slots from selectedTabItems. If the list has
	/// no empty entry, the item is not stored.
	/// </summary>
	public void AddItem(NGUIItem item){
		
		if (item.itemType == ItemType.weapon) {
			Weap();
			for (int c = 0; c<selectedTabItems.Count; c++)
			{
				if(weapons[c].itemName == string.Empty)
				{
					weapons[c] = item;
					break;
				}
			}
			
		}
		else if (item.itemType == ItemType.consumable) {
			Misc();

			// A consumable whose name is already listed is not added again. Otherwise, on reaching
			// the last index, the first empty entry takes it. For example, with [Potion, empty,
			// empty] and a new Elixir, no name matches, and at c == 2 Elixir is placed at index 1.
			for (int c = 0; c<selectedTabItems.Count; c++)
			{
				if(item.itemName == miscellaneous[c].itemName)
				{
					break;
				}
				
				if(c == miscellaneous.Count-1){
					
					for (int d = 0; d<miscellaneous.Count; d++){
						if(miscellaneous[d].itemName == string.Empty){
							miscellaneous[d] = item;
							break;
						}
					}
				}
				
			}
		}
		
		else {
			Armor();
			for (int c = 0; c<selectedTabItems.Count; c++)
			{
				if(armors[c].itemName == string.Empty)
				{
					armors[c] = item;
					break;
				}
			}
		}
		// This repaint repeats what the tab switch above did, now including the new entry.
		for (int c = 0; c<slots.Count; c++)
		{
			slots[c].item = new NGUIItem();
			slots[c].item.itemName = string.Empty;
			slots[c].sprite.spriteName = inventory.emptySlotName;
		}
		for (int b = 0; b<selectedTabItems.Count; b++)
		{
			if(selectedTabItems[b].itemName != string.Empty)
			{
				slots[b].item = selectedTabItems[b];
				slots[b].sprite.spriteName = selectedTabItems[b].spriteName;
			}
			else 
			{
				slots[b].sprite.spriteName = inventory.emptySlotName;	
			}
		}
	}
	
	public void Close(){
		showMerchantWindow = false;
		foreach (Transform child in transform) {
			child.gameObject.SetActive(false);
		}
	}

	public void Weap(){
		// selectedTabItems becomes the same list object as weapons, so later writes to either are
		// seen through both.
		selectedTabItems = weapons;
		weaponsTabBackground.color = Color.white;
		armorsTabBackground.color = Color.grey;
		miscellaneousTabBackground.color = Color.grey;
		for (int c = 0; c<slots.Count; c++)
		{
			slots[c].item = new NGUIItem();
			slots[c].item.itemName = string.Empty;
			slots[c].sprite.spriteName = inventory.emptySlotName;
		}
		// Entry b is shown in slot b, so the list must not have more entries than there are slots.
		for (int b = 0; b<weapons.Count; b++)
		{
			if(weapons[b].itemName != string.Empty)
			{
				slots[b].item = weapons[b];
				slots[b].sprite.spriteName = weapons[b].spriteName;
			}
			else 
			{
				slots[b].sprite.spriteName = inventory.emptySlotName;	
			}
		}

	}
	
	public void Armor(){		
		selectedTabItems = armors;
		weaponsTabBackground.color = Color.grey;
		armorsTabBackground.color = Color.white;
		miscellaneousTabBackground.color = Color.grey;
		for (int c = 0; c<slots.Count; c++)
		{
			slots[c].item = new NGUIItem();
			slots[c].item.itemName = string.Empty;
			slots[c].sprite.spriteName = inventory.emptySlotName;
		}
		for (int b = 0; b<armors.Count; b++)
		{
			if(armors[b].itemName != string.Empty)
			{
				slots[b].item = armors[b];
				slots[b].sprite.spriteName = armors[b].spriteName;
			}
			else 
			{
				slots[b].sprite.spriteName = inventory.emptySlotName;	
			}
		}
		
	}
	
	public void Misc(){
		selectedTabItems = miscellaneous;
		weaponsTabBackground.color = Color.grey;
		armorsTabBackground.color = Color.grey;
		miscellaneousTabBackground.color = Color.white;
		for (int c = 0; c<slots.Count; c++)
		{
			slots[c].item = new NGUIItem();
			slots[c].item.itemName = string.Empty;
			slots[c].sprite.spriteName = inventory.emptySlotName;
		}
		
		for (int b = 0; b<miscellaneous.Count; b++)
		{
			
			if(miscellaneous[b].itemName != string.Empty)
			{
				slots[b].item = miscellaneous[b];
				slots[b].sprite.spriteName = miscellaneous[b].spriteName;
			}	
			else 
			{
				slots[b].sprite.spriteName = inventory.emptySlotName;	
			}	
		}
	}
}
