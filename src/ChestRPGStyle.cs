/*
 * Implements a chest that opens once, on a right-click from within interactionRange, and then
 * drops its contents. Start resolves the item IDs into Item objects through the item database. The
 * click plays the Open animation and hands every item to the inventory manager's drop routine at
 * the chest's transform. The chest object is then removed after a delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChestRPGStyle : MonoBehaviour {
	
	public List<int> itemIDs;
	
	public float interactionRange;

	List<Item> items;
	
	Transform player;
	
	bool openChest = false;
	
	ItemDatabase itemDatabase;
	InventoryManager inventory;
	
	// Use this for initialization
	void Start () {
	
		player = GameObject.FindGameObjectWithTag("Player").transform;
		itemDatabase = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<ItemDatabase>();
		inventory = GameObject.FindGameObjectWithTag("InventoryManager").GetComponent<InventoryManager>();
		
		items = new List<Item>();
		
		foreach( int id in itemIDs)
		{
			items.Add(itemDatabase.FindItem(id));
		}
		
	}
	
	void OnMouseOver()
	{
		//On Click open chest
		if(Vector3.Distance(player.position, transform.position) < interactionRange && Input.GetMouseButtonDown(1) && !openChest)
		{
			GetComponent<Animation>().Play("Open");
			openChest = true;
			DropItems();
		}
	}
	
	void DropItems()
	{
		foreach( Item item in items )
		{
			inventory.DropItem(transform, item);
		}
		
		// Destroys the chest ten seconds after the drop.
		Destroy(gameObject, 10);
	}
}
