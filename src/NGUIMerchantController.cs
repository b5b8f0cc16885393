/*
 * Stocks one merchant from a list of item IDs and opens the shared merchant window when this
 * object is right-clicked. Start waits half a second, builds three lists as long as the merchant's
 * slot list, and puts each database item into the first empty entry of its category. On a right
 * click, Update lends these lists to NGUIMerchant, shows the weapons tab, and activates both the
 * merchant and inventory windows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NGUIMerchantController : MonoBehaviour {
	
	public List<int> itemsToLoad;
	[HideInInspector]
	public	List<NGUIItem> weapons;
	[HideInInspector]
	public	List<NGUIItem> armors ;
	[HideInInspector]
	public	List<NGUIItem> miscellaneous;
	private NGUIMerchant merchant;
	
	
	
	private NGUIInventory inventory;
	private NGUIItemDatabase database;
	
	IEnumerator Start () {
		
		// The wait gives NGUIMerchant.Start time to collect its slots, whose count sizes the lists
		// below.
		yield return new WaitForSeconds (0.5f);
		inventory = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<NGUIInventory> ();
		
		merchant = GameObject.FindGameObjectWithTag ("Merchant").GetComponent<NGUIMerchant> ();
		database = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<NGUIItemDatabase>();
		
		// Each placeholder has an empty itemName, which marks a free entry for the scans below and
		// in NGUIMerchant.
		weapons = new List<NGUIItem> ();
		
		for (int c = 0; c<merchant.slots.Count; c++)
		{
			NGUIItem item = new NGUIItem();
			item.itemName = string.Empty;
			weapons.Add(item);
		}
		
		armors = new List<NGUIItem> ();
		
		for (int c = 0; c<merchant.slots.Count; c++)
		{
			NGUIItem item = new NGUIItem();
			item.itemName = string.Empty;
			armors.Add(item);
		}
		
		miscellaneous = new List<NGUIItem> ();
		
		for (int c = 0; c<merchant.slots.Count; c++)
		{
			NGUIItem item = new NGUIItem();
			item.itemName = string.Empty;
			miscellaneous.Add(item);
		}
		
		// Weapons go to weapons, consumables to miscellaneous, and every other type to armors. An
		// ID whose list is already full is skipped.
		for (int c = 0; c<itemsToLoad.Count; c++)
		{
			if(database.FindItem(itemsToLoad[c]).itemType == ItemType.weapon)
			{
				for (int f = 0; f<weapons.Count; f++)
				{
					if(weapons[f].itemName == string.Empty)
					{
						weapons[f] = NGUIInventory.DeepCopy(database.FindItem(itemsToLoad[c]));
						break;
					}
				}
			}
			else if (database.FindItem(itemsToLoad[c]).itemType != ItemType.consumable)
			{
				for (int f = 0; f<armors.Count; f++)
				{
					if(armors[f].itemName == string.Empty)
					{
						armors[f] = NGUIInventory.DeepCopy(database.FindItem(itemsToLoad[c]));
						break;
					}
				}
			}
			else if (database.FindItem(itemsToLoad[c]).itemType == ItemType.consumable)
			{
				for (int f = 0; f<miscellaneous.Count; f++)
				{
					if(miscellaneous[f].itemName == string.Empty)
					{
						miscellaneous[f] = NGUIInventory.DeepCopy(database.FindItem(itemsToLoad[c]));
						break;
					}
				}
			}
		}
		yield return new WaitForEndOfFrame();
	}




	void Update () {



		//Raycast from mousepos to check if an interactionbox is clicked
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		// Opens only on a right click landing on a collider whose object has this merchant's name,
		// once Start has found the merchant window.
		if(Physics.Raycast(ray, out hit) && Input.GetMouseButtonDown(1) && merchant){
			if(hit.transform.name == gameObject.name  )
			{
				// The merchant receives these list objects themselves, so items bought or sold
				// there change this merchant's stock for its next opening.
				merchant.weapons = weapons;
				merchant.armors = armors;
				merchant.miscellaneous = miscellaneous;
				// This block repeats the work of NGUIMerchant.Weap inline: it highlights the
				// weapons tab, clears every slot, then fills the slots by index.
				merchant.selectedTabItems = merchant.weapons;
				merchant.weaponsTabBackground.color = Color.white;
				merchant.armorsTabBackground.color = Color.grey;
				merchant.miscellaneousTabBackground.color = Color.grey;
				merchant.showMerchantWindow = true;
				for (int c = 0; c<merchant.slots.Count; c++)
				{
					merchant.slots[c].item = new NGUIItem();
					merchant.slots[c].item.itemName = string.Empty;
					merchant.slots[c].sprite.spriteName = inventory.emptySlotName;
				}
				for (int b = 0; b<merchant.selectedTabItems.Count; b++)
				{
					if(merchant.selectedTabItems[b].itemName != string.Empty)
					{
						merchant.slots[b].item = merchant.selectedTabItems[b];
						merchant.slots[b].sprite.spriteName = merchant.selectedTabItems[b].spriteName;
					}
					else 
					{
						merchant.slots[b].sprite.spriteName = inventory.emptySlotName;	
					}
				}	
				foreach (Transform child in merchant.transform) {
					child.gameObject.SetActive(true);		
				}
				// The inventory window is activated along with the merchant, so both are visible
				// together.
				foreach (Transform child in inventory.transform) {
					child.gameObject.SetActive(true);		
				}
				
			}
		}
	}
}
