/*
 * Gives a world merchant its stock and opens the shared merchant window for it. Start resolves
 * each ID in itemsToLoad through the tagged ItemDatabase and sorts the items into weapon, armor
 * and miscellaneous lists. A right click within talkRange makes this the active merchant, hands it
 * those lists, and opens the window and the inventory. Update closes the window once the player
 * leaves talkRange while this merchant is still the active one.
 */
using UnityEngine;
using System.Collections.Generic;

public class MerchantController : MonoBehaviour
{

    public List<int> itemsToLoad;

    [HideInInspector]
    public List<Item> itemsWeapons;
    [HideInInspector]
    public List<Item> itemsArmor;
    [HideInInspector]
    public List<Item> itemsMisc;

    public float talkRange;

    private Transform player;
    private Transform myTransform;

    private MerchantManager merchantManager;

    private ItemDatabase dataBase;

    void Start()
    {
        dataBase = GameObject.FindGameObjectWithTag("ItemDatabase").GetComponent<ItemDatabase>();
        myTransform = transform;
        player = GameObject.FindGameObjectWithTag("Player").transform;
        merchantManager = GameObject.FindGameObjectWithTag("MerchantManager").GetComponent<MerchantManager>();


        // Weapons go to itemsWeapons, any other non-consumable type to itemsArmor, and consumables
        // to itemsMisc; a repeated ID adds the same item again.
        for(int i = 0; i < itemsToLoad.Count; i++)
        {
            if (dataBase.FindItem(itemsToLoad[i]).itemType == EquipmentSlotType.weapon)
            {
                itemsWeapons.Add(dataBase.FindItem(itemsToLoad[i]));
            }
            else if(dataBase.FindItem(itemsToLoad[i]).itemType != EquipmentSlotType.consumable)
            {
                itemsArmor.Add(dataBase.FindItem(itemsToLoad[i]));
            }
            else if (dataBase.FindItem(itemsToLoad[i]).itemType == EquipmentSlotType.consumable)
            {
                itemsMisc.Add(dataBase.FindItem(itemsToLoad[i]));
            }

           

        }

      
       

    }
	
	void Update ()
    {
	    // Checking merchantManager.merchant stops a distant merchant from closing a window that
	    // another merchant opened.
	    if(Vector3.Distance(myTransform.position,player.position) > talkRange && merchantManager.merchant == this)
        {
            merchantManager.showMerchantWindow = false;
            
            
        }
	}

    void OnMouseOver()
    {
        if (Vector3.Distance(myTransform.position, player.position) < talkRange && Input.GetMouseButtonDown(1))
        {
            merchantManager.merchant = this;
            merchantManager.showMerchantWindow = true;
            merchantManager.inventory.showInventory = true;
            // The lists are handed over by reference, so entries the manager removes on purchase
            // also leave this merchant's stock.
            merchantManager.itemsWeapons = itemsWeapons;
            merchantManager.itemsArmor = itemsArmor;
            merchantManager.itemsMisc = itemsMisc;
            
        }
    }
}
