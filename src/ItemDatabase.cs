/*
 * Looks up Inspector-listed items by ID, returning the first match, or null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemDatabase : MonoBehaviour {

	public List<Item> items;

	public Item FindItem(int ID)
	{
       
        
		for (int i = 0; i < items.Count; i++)
		{ 
			if (items[i].ID == ID)
				
				return items[i];
			}
			return null; 
	}
}
