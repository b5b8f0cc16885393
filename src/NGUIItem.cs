/*
 * Plain serializable data for one item, shared by slots, equipment, merchant and world pickups.
 * One class covers weapons, armor, consumables and stacks, and each reader uses only the fields
 * its case needs.
 */
using UnityEngine;

[System.Serializable]
public class NGUIItem {

	public int ID;
	public ItemType itemType;
	public string itemName;
	public string spriteName;
	public bool twoHanded;

	//WEAPON
	public int minDamage;
	public int maxDamage;
	public float attackSpeed;

	//STAKEABLE
	public bool stackAble;
	public int stackSize;
	public int maxStackSize;

	//CONSUMABLE
	public int healAmount;
	public int manaAmount; 
	public string useEffect;

	//STATS
	public int armor;
	public int strenght;
	public int dexterity;
	public int vitality;
	public int magic;

	public int buyPrice;
	public int sellPrice;

	public GameObject worldObject;
	
}
