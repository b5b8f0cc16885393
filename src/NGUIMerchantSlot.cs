/*
 * Makes one merchant slot interactive. The player can buy its item by right-clicking or by
 * dragging it out, open the split window on a stackable item, sell by dropping an inventory item
 * onto the slot, and see a tooltip. Items move through inventory.draggedItem: OnDrag hands the
 * slot's item to it, and on release the item returns here unless DropSucces has run first and
 * cleared the drag. The slot depends on NGUI calling OnPress, OnDrag, OnDrop and OnTooltip on it,
 * and on objects tagged Merchant, ItemSplitWindow, Inventory and uiCamera.
 */
using UnityEngine;
using System.Collections;
using System;

public class NGUIMerchantSlot : MonoBehaviour {
	
	[HideInInspector]
	public NGUIItem item;
	private NGUIInventory inventory;

	[HideInInspector]
	public UISprite sprite;
	private UISprite dragItem;
	private UILabel dragLabel;
	/// <summary>
	/// Set from the first drag event until release or DropSucces.
	/// </summary>
	private bool dragging;	
	[HideInInspector]
	public NGUIItemSplitWindow splitWindow;

	private  Camera uiCamera;

	private NGUIMerchant merchant;
	public UISprite tooltipBackground;
	public UILabel  tooltipLabel;

	
	void Start(){
		merchant = GameObject.FindGameObjectWithTag ("Merchant").GetComponent<NGUIMerchant>();
		splitWindow = GameObject.FindGameObjectWithTag ("ItemSplitWindow").GetComponent<NGUIItemSplitWindow> ();
		inventory = GameObject.FindGameObjectWithTag ("Inventory").GetComponent<NGUIInventory>();
		
		sprite = GetComponent<UISprite> ();		
		uiCamera = GameObject.FindGameObjectWithTag("uiCamera").GetComponent<Camera>();
	}
	
	/// <summary>
	/// Removes the dragged item from whichever merchant list holds it. The match is by reference,
	/// because OnDrag passed the list's own object to inventory.draggedItem; the armor and misc
	/// tabs are then repainted. It also destroys this slot's drag visuals and leaves the slot
	/// empty.
	/// </summary>
	void DropSucces(){
		for (int c = 0; c<merchant.weapons.Count; c++)
		{
			if(inventory.draggedItem == merchant.weapons[c])
			{
				merchant.weapons[c] = new NGUIItem();
				merchant.weapons[c].itemName = string.Empty;
			}
		}
		
		for (int c = 0; c<merchant.armors.Count; c++)
		{
			if(inventory.draggedItem == merchant.armors[c])
			{
				merchant.armors[c] = new NGUIItem();
				merchant.armors[c].itemName = string.Empty;
				merchant.Armor ();
			}
		}
		
		for (int c = 0; c<merchant.miscellaneous.Count; c++)
		{
			if(inventory.draggedItem == merchant.miscellaneous[c])
			{
				merchant.miscellaneous[c] = new NGUIItem();
				merchant.miscellaneous[c].itemName = string.Empty;
				merchant.Misc ();
			}
		}
		
		Destroy(dragItem.gameObject);
		if(dragLabel){
			Destroy(dragLabel.gameObject);
		}
		sprite.spriteName = inventory.emptySlotName;
		dragging = false;
	}
	
	
	
	
	// handles dragging of items
	IEnumerator OnPress(bool state) {
		
		if(state){					
			//right mouse action ( transfer to inventory )
			if( (!Input.GetKey(KeyCode.LeftShift)) && (Input.GetMouseButtonDown(1) )){
				// Buying: one unit is copied into the inventory. The list entry that is this same
				// object is then replaced by an empty placeholder, and the slot is cleared.
				if(item.itemName != string.Empty){	
					item.stackSize = 1;//setting the stack size
					inventory.AddItem(NGUIInventory.DeepCopy(item));
					
					if(item.itemType == ItemType.weapon){
						//remove the item from the merchant list
						for (int c = 0; c<merchant.weapons.Count; c++)
						{
							if(merchant.weapons[c] == item)
							{
								merchant.weapons[c] = new NGUIItem();
								merchant.weapons[c].itemName = string.Empty;
								//update slot sprite
								sprite.spriteName = inventory.emptySlotName;
								//update item info
								item = new NGUIItem();
								item.itemName = string.Empty;
								break;
							}
						}
						
					}
					// Armor and accessory purchases are matched in armors the same way.
					if(item.itemType != ItemType.consumable){
						//remove the item from the merchant list
						for (int c = 0; c<merchant.armors.Count; c++)
						{
							if(merchant.armors[c] == item)
							{
								merchant.armors[c] = new NGUIItem();
								merchant.armors[c].itemName = string.Empty;
								//update slot sprite
								sprite.spriteName = inventory.emptySlotName;
								//update item info
								item = new NGUIItem();
								item.itemName = string.Empty;
								break;
							}
						}					
						
					}	
					
				}
			}else if(Input.GetKey(KeyCode.LeftShift) && Input.GetMouseButtonDown(0) && item.stackAble ){
				// Shift+left click on a stackable item opens the split window at the cursor, in
				// buying mode, with a count of 1. Mouse pixels divided by screen size give
				// viewport coordinates; for example, (960, 540) on a 1920×1080 screen becomes
				// (0.5, 0.5), the centre.
				splitWindow.itemToSplit = item;
				splitWindow.stackSize = 1;
				splitWindow.buying = true;
				Vector3 mousPos = Input.mousePosition;
				mousPos.x /= Screen.width;
				mousPos.y /= Screen.height;
				
				//calculate the position based of the cam size
				mousPos = uiCamera.ViewportToWorldPoint(mousPos); 
				splitWindow.transform.position = mousPos;
				foreach (Transform child in splitWindow.transform) {
					child.gameObject.SetActive(true);		
				}
			}
			
		}else{
			// On release the coroutine waits one physics step. If DropSucces has not cleared
			// dragging by then, the item in inventory.draggedItem is put back in this slot and the
			// drag visuals are destroyed.
			yield return new WaitForFixedUpdate();
		
			if(dragging ){
				item = inventory.draggedItem;
				sprite.spriteName = item.spriteName ;
				dragging = false;
				inventory.draggedItem = new NGUIItem();	
				if(dragItem){
					Destroy(dragItem.gameObject);
				}
				if(dragLabel){
					Destroy(dragLabel.gameObject);
				}
			}
			
		}
		yield return new WaitForEndOfFrame();		
	}	
	
	/// <summary>
	/// Selling: only drops from an inventory or equipment slot are accepted. A copy of the dragged
	/// item is added to the merchant through AddItem, inventory.draggedItem is emptied, and
	/// DropSucces is sent to the source object.
	/// </summary>
	void OnDrop(GameObject origin){
		if(origin.GetComponent<NGUIInventorySlot>() || origin.GetComponent<NGUIEquipmentSlot>()){
			merchant.AddItem( NGUIInventory.DeepCopy(inventory.draggedItem));
			inventory.draggedItem = new NGUIItem();
			inventory.draggedItem.itemName = string.Empty;
			origin.SendMessage("DropSucces");
			Destroy(inventory.dragItem);
			Destroy(inventory. dragLabel);
		}
	}	
	
	//item dragging
	
	void OnDrag(Vector2 offset){
		
		// Left button only. The first event of a drag from a non-empty slot builds the drag
		// visuals and moves the item into inventory.draggedItem; later events only move the
		// visuals.
		if(Input.GetMouseButton(0)){
			
			//code to make we aren't dragging an empty slot
			if(!dragging&& item.itemName !=string.Empty)
			{
				item.stackSize =1;
				foreach (Transform child in splitWindow.transform) {
					child.gameObject.SetActive(false);		
				}
				if (item.stackAble==true){
					//creating the dragLabel	
					dragLabel = NGUITools.AddWidget<UILabel>(transform.parent.gameObject);    
					//updates the text			
					dragLabel.text = item.stackSize.ToString();
					dragLabel.bitmapFont = inventory.labelFont;  
					dragLabel.pivot = UIWidget.Pivot.BottomRight;	
					dragLabel.MakePixelPerfect();
				}
				//creating the dragItem    		
				dragItem = NGUITools.AddWidget<UISprite>(transform.parent.gameObject);  
				dragItem.pivot = UIWidget.Pivot.Top;
				dragItem.atlas = inventory.atlas;
				dragItem.spriteName = item.spriteName;
				dragItem.width = sprite.width;
				dragItem.height = sprite.height;
				
				
				
				
				//set the inventory dragged item
				inventory.draggedItem = item;
				
				// The slot now holds a fresh empty item, while the original object lives on in
				// inventory.draggedItem for DropSucces to match.
				sprite.spriteName = inventory.emptySlotName;
				item = new NGUIItem(); 
				item.itemName = string.Empty;
			}	
			
			dragging = true;
			
			if(dragItem){
				
				//calculate the position of mousPos
				Vector3 mousPos = Input.mousePosition;
				// Clamping keeps the sprite on screen; for example, a mouse x of 2000 on a
				// 1920-wide screen gives 1, the right edge.
				mousPos.x = Mathf.Clamp01(mousPos.x / Screen.width);
				mousPos.y = Mathf.Clamp01(mousPos.y / Screen.height);
				
				//calculate the position based of the cam size
				dragItem.transform.position = uiCamera.ViewportToWorldPoint(mousPos);
				if(dragLabel){
					dragLabel.transform.position = uiCamera.ViewportToWorldPoint(mousPos);
					// The count label sits one sprite width to the right of and one sprite height
					// below the cursor, at z -2.
					dragLabel.transform.localPosition = new Vector3( dragLabel.transform.localPosition.x+ dragItem.width, dragLabel.transform.localPosition.y - dragItem.height,-2);
					
					//bring to front
					dragLabel.depth = 100;
				}
				
				//bring to front
				dragItem.depth = 100;
			}
		}
	}	
	
	/// <summary>
	/// Builds the tooltip text by item type, sizes the background to the printed text, and
	/// positions it near the cursor. An empty slot or show == false hides it instead.
	/// </summary>
	void OnTooltip(bool show){
		if(show){
			if(item.itemName!=string.Empty){
				tooltipBackground.gameObject.SetActive(true);
				tooltipLabel.gameObject.SetActive(true);
				string tooltipText = string.Empty;
				
				//if weapon
				if(item.itemType == ItemType.weapon){
					//weapon name
					tooltipText +=item.itemName + "\n \n";
					
					
					//one or two handed
					if(item.twoHanded){
						tooltipText +="Two-Hand\t\t\t\t\t" + item.itemType.ToString()+"\n";
					}else{
						tooltipText +="One-Hand\t\t\t\t\t" + item.itemType.ToString()+"\n";
					}
					
					//display damage
					tooltipText +=item.minDamage.ToString() +"-"+ item.maxDamage.ToString()+" Damage\t\tSpeed " +item.attackSpeed.ToString()+" \n";
					// Damage per second is the average hit divided by attackSpeed, rounded to two
					// places; for example, 4-8 damage at speed 2 gives (12 / 2) / 2 = 3.
					tooltipText +="("+ Math.Round(((double)(item.minDamage+item.maxDamage)/2 / item.attackSpeed),2).ToString()+ " Damage per second)\n \n";
					
					
					//display bonusses
					if(item.strenght>0){
						tooltipText +=" + "+item.strenght.ToString()+" Strength \n";
					}
					if(item.dexterity>0){
						tooltipText +="+ "+item.dexterity.ToString()+" Dexterity \n";
					}
					if(item.vitality>0){
						tooltipText +="+ "+item.vitality.ToString()+" Vitality\n";
					}
					if(item.magic>0){
						tooltipText+="+ "+item.magic.ToString()+" Magic\n";
					}
					
					//if armor || accessory
				}else if(item.itemType != ItemType.consumable){
					//item name
					tooltipText +=item.itemName+"\n";
					
					//display type
					tooltipText +=	item.itemType.ToString()+"\n";
					
					//display armor
					tooltipText +=item.armor.ToString()+" Armor\n";
					
					
					//display bonusses
					if(item.strenght>0){
						tooltipText +=" + "+item.strenght.ToString()+" Strength\n";
					}
					if(item.dexterity>0){
						tooltipText +="+ "+item.dexterity.ToString()+" Dexterity\n";
					}
					if(item.vitality>0){
						tooltipText +="+ "+item.vitality.ToString()+" Vitality\n";
					}
					if(item.magic>0){
						tooltipText +="+ "+item.magic.ToString()+" Magic\n";
					}	
					
				}else
				{
					//item name
					tooltipText +=item.itemName+"\n";					
					tooltipText +=item.useEffect;
				}
				tooltipLabel.text = tooltipText;
				Vector2 size = tooltipLabel.printedSize;
				
				//set tooltip size
				tooltipBackground.width = Mathf.RoundToInt(size.x);
				tooltipBackground.height = Mathf.RoundToInt(size.y);
				// The background stays at the label's x, 10 units above it, at z 1.
				tooltipBackground.transform.localPosition = new Vector3(tooltipLabel.transform.localPosition.x,tooltipLabel.transform.localPosition.y+10,1);
				
				
				Vector3 pos = Input.mousePosition;
				Transform t = tooltipBackground.transform.parent;
				Vector3 bounds = tooltipBackground.transform.localScale;
				pos.x = Mathf.Clamp01(pos.x / Screen.width);
				pos.y = Mathf.Clamp01(pos.y / Screen.height);
				// val and size2 turn the background's local scale into a fraction of the screen,
				// and min holds half of that fraction. Clamping pos.y to [min.y, 1 - min.y] keeps
				// the tooltip's centre at least that far from the top and bottom edges.
				float val = uiCamera.orthographicSize / t.parent.lossyScale.y;
				float size2 = (Screen.height * 0.5f) / val;
				Vector2 min = new Vector2(size2 * bounds.x / 2f / Screen.width, size2 * bounds.y/2f / Screen.height);
				
				// Adjust the vertical position
				pos.y = Mathf.Max(pos.y, min.y);
				pos.y = Mathf.Min(pos.y, 1f - min.y);
				
				t.position = uiCamera.ViewportToWorldPoint(pos);
				pos = t.localPosition;
				pos.x = Mathf.Round(pos.x);
				pos.y = Mathf.Round(pos.y);
				// The rounded x is discarded here: the tooltip's x comes from the parent's own
				// local x minus half the background's x scale, not from the mouse.
				pos.x = tooltipBackground.transform.parent.localPosition.x - tooltipBackground.transform.localScale.x/2;// sets the tooltip direction
				pos.z=-5;// brings it in front of it's parent
				t.localPosition = pos;
			}else{
				tooltipBackground.gameObject.SetActive(false);
				tooltipLabel.gameObject.SetActive(false);
				
			}
		}else{
			tooltipBackground.gameObject.SetActive(false);
			tooltipLabel.gameObject.SetActive(false);
		}
	}
	
}
