/*
 * A spider that, when right-clicked, drops its listed items, plays a death animation and destroys
 * itself after two seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Spider : MonoBehaviour
{
	public List<int> itemIDs;
	private List<Item> items;
	private ItemDatabase itemDatabase;
	private InventoryManager inventory;
	private bool dead;

	// Use this for initialization
	void Start ()
	{
		// Both managers are found by tag, so objects with these tags must exist when Start runs.
		inventory = GameObject.FindGameObjectWithTag ("InventoryManager").GetComponent<InventoryManager> ();
		itemDatabase = GameObject.FindGameObjectWithTag ("ItemDatabase").GetComponent<ItemDatabase> ();
		items = new List<Item> ();

		foreach (int id in itemIDs) {
			// Each ID is looked up once at start.
			items.Add (itemDatabase.FindItem(id));
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	void OnMouseOver ()
	{
		// The dead flag stops a second right-click from dropping the loot again before the object
		// is destroyed.
		if (Input.GetMouseButtonDown (1) && !dead) {
			Death ();
		}
	}

	void Death ()
	{
		foreach (Item i in items) {
			inventory.DropItem(this.transform, i);
		}

		dead = true;
		// The two-second delay lets the death animation play before the object is removed.
		Destroy (this.gameObject, 2);
		this.GetComponent<Animation> ().Play ("death1");
	}
}
