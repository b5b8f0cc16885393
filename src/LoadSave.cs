/*
 * Adds two buttons that save and load inventory and equipment contents through PlayerPrefs. Each
 * inventory slot i is stored as an item ID under "item"+i. A consumable also gets its stack size
 * under "itemCon"+i. Each equipment slot is stored under "equip"+i. Loading walks the current slot
 * counts and rebuilds items from the database by ID.
 */
using UnityEngine;
	
/// <summary>
/// This script can be attached to the inventory test scene to quickly save and load the inventory.
/// </summary>

public class LoadSave : MonoBehaviour {
	
	public InventoryManager inventory;
	
	public ItemDatabase dataBase;
	
	void OnGUI()
	{
		//Save item in inventory and equipment
		if(GUI.Button(new Rect( Screen.width * 0.9f , Screen.height * 0.85f, Screen.width * 0.1f, Screen.height* 0.05f), "Save Inventory"))
		{
			
			for( int i = 0 ; i < inventory.items.Count; i++)
			{
				if( inventory.items[i].itemType == EquipmentSlotType.consumable)
				{
					PlayerPrefs.SetInt("itemCon"+i.ToString(), inventory.items[i].stackSize);
					
				}
				
				PlayerPrefs.SetInt("item"+i.ToString(), inventory.items[i].ID) ; 
			}
			
			for( int i = 0 ; i < inventory.equipmentSlots.Count; i++)
			{
				PlayerPrefs.SetInt("equip"+i.ToString(), (inventory.equipmentSlots[i].item.ID));
			}
		}
		
		//Load item in inventory and equipment
		if(GUI.Button(new Rect(Screen.width * 0.9f, Screen.height * 0.9f, Screen.width * 0.1f, Screen.height* 0.05f), "Load Inventory"))
		{
			for( int i = 0 ; i < inventory.items.Count; i++)
			{
				// GetInt returns 0 for a missing key, so slots that were never saved are left
				// unchanged; a slot saved empty (ID 0) is emptied.
				if(PlayerPrefs.GetInt("item"+i.ToString()) != 0)
				{
					if( dataBase.FindItem(PlayerPrefs.GetInt("item"+i.ToString())).itemType == EquipmentSlotType.consumable)
					{
						Item tmp = dataBase.FindItem(PlayerPrefs.GetInt("item"+i.ToString()));
						Texture2D icon = tmp.icon;
						// The icon is detached before DeepCopy and reattached to both objects
						// afterwards. The copy shares the texture, and the object FindItem
						// returned gets its icon back.
						tmp.icon = null;
						
						Item tmp2 = InventoryManager.DeepCopy(tmp);
						tmp2.icon = icon;
						tmp.icon = icon;
							
						// The saved stack size goes on the copy, not on the object FindItem
						// returned.
						tmp2.stackSize = PlayerPrefs.GetInt("itemCon"+i.ToString());
						
						inventory.items[i] = tmp2;
					}
					else
					{
						// Non-consumables are assigned as FindItem returns them, with no copy.
						inventory.items[i] = dataBase.FindItem(PlayerPrefs.GetInt("item"+i.ToString()));
					}
				}
				else if(PlayerPrefs.GetInt("item"+i.ToString(), -1) == 0)
				{
					inventory.items[i] = InventoryManager.emptyitem();
				}
				
			}
			
			for( int i = 0 ; i < inventory.equipmentSlots.Count; i++)
			{
				if(PlayerPrefs.GetInt("equip"+i.ToString()) != 0)
					inventory.equipmentSlots[i].item = dataBase.FindItem(PlayerPrefs.GetInt("equip"+i.ToString()));
				else if(PlayerPrefs.GetInt("equip"+i.ToString(), -1) == 0)
					inventory.equipmentSlots[i].item = InventoryManager.emptyitem();
			}
		}
			
		
	}
	
}
