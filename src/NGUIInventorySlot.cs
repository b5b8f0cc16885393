/*
 * Runs one inventory slot: it shows the slot's item sprite and stack count and handles NGUI's
 * press, drag, drop and tooltip events. A drag moves the item into the shared
 * NGUIInventory.draggedItem and creates a sprite and label that follow the mouse. The slot the
 * item lands on reads that shared item in OnDrop and calls DropSucces on the source slot through
 * SendMessage. A release over no UI object spawns the item into the world near the player.
 * Right-click equips or uses the item, shift+right-click sells it while the merchant window is
 * open, and shift+left-click opens the split window. inventory.slotOrigin records where a carried
 * item came from, so a stack remainder can go back there.
 */
using UnityEngine;
using System.Collections;


public class NGUIInventorySlot : MonoBehaviour {

	
	/// <summary>
	/// Items released over no UI object are spawned around this transform's position, with its
	/// rotation.
	/// </summary>
	private Transform player;
	/// <summary>
	/// An empty slot holds an NGUIItem whose itemName is string.Empty. Every check in this class
	/// tests that name, not null.
	/// </summary>
	[HideInInspector]
	public NGUIItem item;
	[HideInInspector]
	public UISprite sprite;
	/// <summary>
	/// True from the first drag event until the item is placed, dropped into the world or
	/// DropSucces runs. While it is true, no second drag copy is made and shift+left-click does not
	/// open the split window.
	/// </summary>
	private bool dragging = false;
	/// <summary>
	/// These are the mouse-following sprite and count label for a drag started from this slot. They
	/// are separate from inventory.dragItem and inventory.dragLabel, which the split window
	/// creates.
	/// </summary>
	private UISprite dragItem;
	private UILabel dragLabel;
    private NGUIInventory inventory;
	private Camera uiCamera;
	public UILabel stackLabel;
	public UISprite tooltipBackground;
	public UILabel tooltipLabel;
	/// <summary>
	/// Found by tag in Start. It is shown by shift+left-click and hidden when a drag starts, both
	/// by toggling its children.
	/// </summary>
	NGUIItemSplitWindow splitWindow;
	NGUIMerchant merchant;

    void Awake()
    {
        // The slot's own UISprite shows the item's spriteName, or inventory.emptySlotName when the
        // slot is empty. Other slots also change it through inventory.slotOrigin.sprite.
        sprite = GetComponent<UISprite>();
    }

    void Start()
    {
    	// Each lookup needs an active object with that tag. With none, FindGameObjectWithTag
    	// returns null and the chained call throws.
    	merchant = GameObject.FindGameObjectWithTag("Merchant").GetComponent<NGUIMerchant>();
    	splitWindow = GameObject.FindGameObjectWithTag("ItemSplitWindow").GetComponent<NGUIItemSplitWindow>();
    	//Find the player transform
        player = GameObject.FindGameObjectWithTag("Player").transform;
        //Get the uiCamera component and reference it as "uiCamera"
        uiCamera = GameObject.FindGameObjectWithTag("uiCamera").GetComponent<Camera>();
        //Get the inventory component and reference it as "inventory"
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<NGUIInventory>();

        // A stack label with no font of its own takes the inventory's labelFont, the same font the
        // drag labels use.
        if(!stackLabel.bitmapFont)
        {
        	stackLabel.bitmapFont = inventory.labelFont;
        }
    }





	/// <summary>
	/// Updates the slot called ever frame
	/// </summary> 
    void Update()
    {
    	// Each frame the count label is refreshed for stackable items and hidden for other items.
    	// SetActive is only called when the state actually changes.
    	if(item.stackAble)
    	{
    		stackLabel.text = item.stackSize.ToString();
            if(!stackLabel.gameObject.activeSelf)
            {
            	stackLabel.gameObject.SetActive(true);
            }
    	}
    	else
    	{
            if(stackLabel.gameObject.activeSelf)
            {
                stackLabel.gameObject.SetActive(false);
            }
    	}
        
        
    }

    //IENUMERATOR THAT IS CALLED WHEN THE SLOT IS PRESSED OR RELEASED
    IEnumerator OnPress(bool state)
    {
        // On press, if an item is already carried through inventory.dragItem (which the split
        // window's Okay creates), this click places it. It merges into a matching stack, swaps
        // with a different item or fills an empty slot. The use, sell and split checks below then
        // run on whatever item this slot holds afterwards.
        if(state == true)///WHILE THE MOUSE BUTTON IS BEING HELD
        {
            //DRAG AND DROP INVENTORY SWAP
            //IF DRAG AND DROP ITEM IS NOT EMPTY AND THERE IS A DRAG AND DROP ITEM
            if (inventory.draggedItem.itemName != string.Empty && inventory.dragItem)
            {
                //IF THIS ITEM IS NOT EMTY
                if (item.itemName != string.Empty)
                {
                    //CHECK IF ITEMS ARE SAME AND CAN BE STACKED
                    if (item.stackAble && inventory.draggedItem.stackAble && inventory.draggedItem.itemName == item.itemName)
                    {
                        //IF STACKING DOES NOT EXCEED STACK SIZE ADD TO EXISTING STACK
                        if (item.stackSize + inventory.draggedItem.stackSize <= item.maxStackSize)
                        {
                            //ADD
                            item.stackSize = item.stackSize + inventory.draggedItem.stackSize;
                            //ADD ITEM DESTROY DRAG AND DROP ITEM
                            inventory.draggedItem = new NGUIItem();
                            // The whole carried stack fit, and the carried item was reset just
                            // above, so only its sprite and label remain to be destroyed.
                            Destroy(inventory.dragItem);
                            Destroy(inventory.dragLabel);
                        }
                        else ///IF STACKING EXCEEDS STACK SIZE
                        {
                            //ADD TO EXISTING STACK
                            inventory.draggedItem.stackSize = item.stackSize + inventory.draggedItem.stackSize - item.maxStackSize;
                            //SWITCH SLOTS
                            // Overflow: the part above maxStackSize goes back onto what
                            // inventory.slotOrigin kept, and this stack is filled. Example: 8 here
                            // plus 5 carried with a max of 10 leaves 10 here and 3 more in the origin.
                            if (inventory.slotOrigin.item.itemName == inventory.draggedItem.itemName)
                                inventory.slotOrigin.item.stackSize += inventory.draggedItem.stackSize;
                            else
                                inventory.slotOrigin.item = inventory.draggedItem;
                            inventory.slotOrigin.sprite.spriteName = inventory.draggedItem.spriteName;
                            item.stackSize = item.maxStackSize;

                            Destroy(inventory.dragItem);
                            Destroy(inventory.dragLabel);

                        }

                    }
                    else
                    {
                        //SWITCH SLOTS

                        NGUIItem tempItem;


                        sprite.spriteName = inventory.draggedItem.spriteName;

                        // With different items, this slot takes the carried item and its old item
                        // becomes inventory.draggedItem. That item remains there after the carried
                        // sprite and label are destroyed.
                        tempItem = item;
                        item = inventory.draggedItem;

                        sprite.spriteName = item.spriteName;

                        inventory.draggedItem = tempItem;
                        inventory.dragItem.spriteName = tempItem.spriteName;

                        Destroy(inventory.dragItem);
                        Destroy(inventory.dragLabel);



                    }
                }
                else
                {


                    //PLACE ITEM AND DESTROY DRAG & DROP ITEM
                    item = inventory.draggedItem;


                    sprite.spriteName = inventory.draggedItem.spriteName;

                    Destroy(inventory.dragItem);
                    Destroy(inventory.dragLabel);

                    // On an empty slot the carried item moves in whole. draggedItem is then
                    // replaced by a new item with an empty name, so later checks see nothing
                    // carried.
                    inventory.draggedItem = new NGUIItem();
                    inventory.draggedItem.itemName = string.Empty;


                }
            }

            //USE ITEM / CONSUME OR EQUIP
            if (Input.GetMouseButtonDown(1) && item.itemName != string.Empty && Input.GetKey(KeyCode.LeftShift) == false)
            {
                // Right-click without shift: anything but a consumable is equipped, with this slot
                // recorded as slotOrigin. A consumable is used and its stack drops by one.
                if (item.itemType != ItemType.consumable)
                {
                    inventory.slotOrigin = this;
                    EquipItem(item);
                    
                }
                else
                {
                    UseItem(item);
                    
                    // Example: a stack of 3 becomes 2 and stays. A stack of 1 becomes 0, so the
                    // slot is reset to a new empty item and inventory.emptySlotName.
                    item.stackSize--;
                    //SET ITEM TO EMPTY

                    if (item.stackSize <= 0)
                    {

                        item = new NGUIItem();
                        item.itemName = string.Empty;
                        sprite.spriteName = inventory.emptySlotName;
                    }
                    
                }
            }
            else if (Input.GetMouseButtonDown(1) && item.itemName != string.Empty && Input.GetKey(KeyCode.LeftShift) == true && merchant.showMerchantWindow == true) //PLACE ITEM TO MERCHANT
            {
                // Shift+right-click while merchant.showMerchantWindow is true gives the merchant
                // the result of NGUIInventory.DeepCopy. This slot's item is then replaced by a new
                // object, not changed in place.
                merchant.AddItem(NGUIInventory.DeepCopy(item));
                item = new NGUIItem();
                item.itemName = string.Empty;
                sprite.spriteName = inventory.emptySlotName;
            }
            else if (Input.GetMouseButtonDown(0) && item.stackAble && item.stackSize > 1 && dragging == false && Input.GetKey(KeyCode.LeftShift))
            {
                // Shift+left-click on a stack of two or more, with no drag under way, opens the
                // split window on this item with an amount of 1. slotOrigin records the source
                // slot.
                splitWindow.itemToSplit = item;
                splitWindow.stackSize = 1;
                inventory.slotOrigin = this;

                // Mouse pixels are divided by the screen size to give viewport coordinates for
                // uiCamera. Example: (960, 540) on a 1920x1080 screen gives (0.5, 0.5), the
                // centre. Unlike in OnDrag, the value is not clamped here.
                Vector3 mousePos = Input.mousePosition;

                mousePos.x /= Screen.width;
                mousePos.y /= Screen.height;

                mousePos = uiCamera.ViewportToWorldPoint(mousePos);
                splitWindow.transform.position = mousePos;

                // The window is shown by activating its children; the split window's own
                // GameObject is not toggled.
                foreach(Transform child in splitWindow.transform)
                {
                	child.gameObject.SetActive(true);
                }
            }
        }
        else      ///WHEN THE MOUSE IS NOT HELD BUTTON
        {
            //DROP THE DRAG AND DROP ITEM ON THE GROUND
            yield return new WaitForFixedUpdate();
            // On release the coroutine first waits for the next fixed update. If a drag is under
            // way and the pointer is then over no NGUI object, the carried item's worldObject
            // prefab is spawned 2 units above the player and up to 1 unit off in x and z. The
            // prefab's NGUIItemController gets a DeepCopy of the item.
            if (!UICamera.hoveredObject && dragging)
            {
                //CHECK IF IVE DRAGGED TO OUTSIDE THE WINDOW IF I HAVE INSTANTIATE THE DROPPED ITEM

                GameObject drop = Instantiate(inventory.draggedItem.worldObject, new Vector3(player.position.x + Random.Range(-1f, 1f), player.position.y + 2, player.position.z + Random.Range(-1f, 1f)), player.rotation);

                NGUIItemController dropData = drop.GetComponent<NGUIItemController>();

                dropData.item = NGUIInventory.DeepCopy(inventory.draggedItem);

                // dragging is cleared and draggedItem gets a new item, so no slot treats the
                // dropped item as still carried.
                dragging = false;

                inventory.draggedItem = new NGUIItem();
                Destroy(dragItem.gameObject);
                Destroy(dragLabel.gameObject);
            }
            else if (dragItem && dragging)
            {
                //PLACE THE DRAG AND DROP ITEM
                item = inventory.draggedItem;

                // This runs only while dragging is still true, which means DropSucces has not
                // cleared it. The item then returns to this slot, which OnDrag had emptied.
                sprite.spriteName = item.spriteName;
                dragging = false;

                inventory.draggedItem = new NGUIItem();

                Destroy(dragItem.gameObject);
                Destroy(dragLabel.gameObject);
            }

        }
        yield return new WaitForEndOfFrame();
    }


    //THIS FUNCTION IS CALLED ON A DRAG AND DROP SWITCH THOSE ARE CALLED FROM ANOTHER SCRIPT BECAUSE OF NAGUI GUI SYSTEM
    void DropSucces()
    {
        // Called through SendMessage on the slot a drag started from, once another slot's OnDrop
        // has taken the item. It destroys the mouse-following sprite and label and leaves this
        // slot empty. Because it resets item, the receiving slot must call it before giving this
        // slot anything back, as in a swap.
        if (dragItem)
        {
            //DESTROY DRAGANDDROP ITEM AND SET SPRITE BACK TO DEFAULT
            Destroy(dragItem.gameObject);
            Destroy(dragLabel.gameObject);
            item = new NGUIItem();
            item.itemName = string.Empty;
            sprite.spriteName = inventory.emptySlotName;
            dragging = false;
        }
    }

    void OnDrop(GameObject drag)
    {

        // Runs on the slot under the cursor; drag is the object the drag started on. If nothing is
        // carried, there is nothing to place.
        if (inventory.draggedItem.itemName == string.Empty)
        {
            return;
        }
        else if (drag.GetComponent<NGUIInventorySlot>())        ////CHECKS IF THE DROP OBJECT OR HOVERED OBJECT HAS A INVENTORY SLOT COMPONENT
        {
            // Source is another inventory slot. Items merge when both are stackable and have the
            // same name; the part above maxStackSize goes back to slotOrigin, which is the source
            // slot. Example: 7 here and 6 dropped with a max of 10 gives 10 here and 3 back in the
            // source.
            NGUIInventorySlot slot = drag.GetComponent<NGUIInventorySlot>();

            if (slot)
            {
                if (item.itemName != string.Empty)   
                {
                    if (item.stackAble && inventory.draggedItem.stackAble && inventory.draggedItem.itemName == item.itemName)
                    {
                        if (item.stackSize + inventory.draggedItem.stackSize <= item.maxStackSize)
                        {
                            item.stackSize = item.stackSize + inventory.draggedItem.stackSize;
                            //ADD ITEM AND DESTROY THE ITEM THAT IS ATTACHED TO THE MOUSE CURSOR
                            drag.SendMessage("DropSucces");
                        }
                        else
                        {
                            // DropSucces must run first because it empties the source slot. Run
                            // later, it would wipe the remainder written to slotOrigin.
                            drag.SendMessage("DropSucces");
                            inventory.draggedItem.stackSize = item.stackSize + inventory.draggedItem.stackSize - item.maxStackSize;

                            inventory.slotOrigin.item = inventory.draggedItem;
                            inventory.slotOrigin.sprite.spriteName = inventory.draggedItem.spriteName;
                            item.stackSize = item.maxStackSize;

                            
                        }

                    }
                    else
                    {
                        //TELL THE ONE THAT IT IS DROPPING INTO THAT ITS DONE IM DONE I DONT NEED YOU ANYMORE
                        drag.SendMessage("DropSucces");
                        //SWITCH SLOTS
                        slot.sprite.spriteName = item.spriteName;
                        // Swap: after DropSucces has emptied the source, the source receives this
                        // slot's old item and this slot takes the carried one.
                        slot.item = item;

                        sprite.spriteName = inventory.draggedItem.spriteName;
                        item = inventory.draggedItem;
                    }
                }
                else if (inventory.draggedItem.itemName != string.Empty)
                {
                    //TELL THE ONE THAT IT IS DROPPING INTO THAT ITS DONE IM DONE I DONT NEED YOU ANYMORE

                    drag.SendMessage("DropSucces");
                    //PLACE ITEM DESTROY DRAG AND DROP ITEM
                    item = inventory.draggedItem;

                    // Empty target: the carried item moves in and draggedItem is reset.
                    sprite.spriteName = inventory.draggedItem.spriteName;
                    inventory.draggedItem = new NGUIItem();

                }

            }

        }
        else if (drag.GetComponent<NGUIEquipmentSlot>())        ////CHECKS IF THE DROP OBJECT OR HOVERED OBJECT HAS A EQUIPMENT SLOT COMPONENT
        {
            // Source is an equipment slot. If this slot's item has the equipment slot's type, the
            // two swap, and if this slot is empty it takes the carried item. A non-empty slot of
            // another type stays unchanged, and the carried item goes into the inventory through
            // AddItem.
            NGUIEquipmentSlot slot = drag.GetComponent<NGUIEquipmentSlot>();

            if (slot)
            {
                if (item.itemName != string.Empty && slot.slotType == item.itemType)
                {

                    drag.SendMessage("DropSucces");
                    //SWITCH SLOTS
                    slot.sprite.spriteName = item.spriteName;
                    print(slot.sprite.spriteName);
                    slot.item = item;
                    // containsItem is set together with slot.item when an item is swapped into the
                    // equipment slot.
                    slot.containsItem = true;

                    item = inventory.draggedItem;
                    sprite.spriteName = item.spriteName;

 
                }
                else if (item.itemName == string.Empty)
                {
                    drag.SendMessage("DropSucces");
                    //PLACE ITEM DESTROY DRAG AND DROP ITEM
                    item = inventory.draggedItem;


                    sprite.spriteName = inventory.draggedItem.spriteName;
                    //DSETROY DRAGANDDROPITEM
                    inventory.draggedItem = new NGUIItem();
                }
                else if (inventory.draggedItem.itemName != string.Empty)
                {

                    slot.SendMessage("DropSucces");
                    //DSETROY DRAGANDDROPITEM
                    inventory.AddItem(NGUIInventory.DeepCopy(inventory.draggedItem));
                    

                }
            }
        }
		else if(drag.GetComponent<NGUIMerchantSlot>())
		{
		    // Source is a merchant slot, and only an empty slot accepts its item. A non-empty slot
		    // returns before the reset at the end, so inventory.draggedItem still holds the item.
		    if (item.itemName == string.Empty)
	        {
		        drag.SendMessage("DropSucces");
                //PLACE ITEM DESTROY DRAG AND DROP ITEM
	            item = inventory.draggedItem;
	            sprite.spriteName = item.spriteName;
	        }
            else
            {
                return;
            }
		}
        // Every path that placed or redirected the carried item ends here, which clears the shared
        // drag state.
        inventory.draggedItem = new NGUIItem();
        inventory.draggedItem.itemName = string.Empty;
    }
    /// <summary>
    /// NGUI calls this for each drag movement. The first call with the left button held on a
    /// non-empty slot starts the drag, and every call then moves the drag sprite and label to the
    /// mouse.
    /// </summary>
    void OnDrag(Vector2 offset)
    {
        if (Input.GetMouseButton(0))
        {
            if (dragging == false && item.itemName != string.Empty)
            {
                //HIDE THE SPLIT WINDOW
                foreach(Transform child in splitWindow.transform)
                {
                	// Starting a drag hides the split window by deactivating its children, the
                	// same way Cancel does.
                	child.gameObject.SetActive(false);
                }

                //ADD A WIDGET TO THE inventory GAMEOBJECT
                dragItem = NGUITools.AddWidget<UISprite>(transform.parent.gameObject);

                // The drag sprite just added under the slot's parent is pivoted at its top. It
                // uses the inventory atlas, the item's sprite and this slot sprite's size.
                dragItem.pivot = UIWidget.Pivot.Top;

                //GIVE THE DRAG&DROP SPRITE THE ATLAS
                dragItem.atlas = inventory.atlas;
                //DECLARE THE SPRITENAME OF THE DRAG ITEM
                dragItem.spriteName = item.spriteName;

                dragItem.width = sprite.width;
                dragItem.height = sprite.height;

                

                dragLabel = NGUITools.AddWidget<UILabel>(transform.parent.gameObject);

                dragLabel.bitmapFont = inventory.labelFont;
                dragLabel.pivot = UIWidget.Pivot.BottomRight;



                // Only stackable items get a count on the drag label; for other items the label
                // has no text.
                if (item.stackAble)
                {
                    dragLabel.text = item.stackSize.ToString();
                }
                
                
                dragLabel.MakePixelPerfect();


                //SET THE DRAG AND DROP ITEM AND SET STACK ITEM DEFAULT
                inventory.draggedItem = item;
                // The item itself moves into inventory.draggedItem and this slot is reset to
                // empty, recorded as slotOrigin. A release that lands nowhere puts the item back
                // here in OnPress.
                sprite.spriteName = inventory.emptySlotName;
                item = new NGUIItem();
                item.itemName = string.Empty;


                inventory.slotOrigin = this;


            }
            // dragging is set on each left-button drag event that has a drag sprite, so not on an
            // empty slot.
            if (dragItem)
            {
                dragging = true;
            }


        }

        if (dragItem)
        {
            //MAKE THE ITEM FOLLOW THE MOUSE
            Vector3 mousePos = Input.mousePosition;

            // Mouse pixels become viewport coordinates clamped to 0 to 1, so the sprite stays on
            // screen when the cursor leaves the window. Example: x = 2000 on a 1920-wide screen
            // clamps to 1.
            mousePos.x = Mathf.Clamp01(mousePos.x / Screen.width);
            mousePos.y = Mathf.Clamp01(mousePos.y / Screen.height);
            dragItem.transform.position = uiCamera.ViewportToWorldPoint(mousePos);

            // Depth 20 and a local z of -10 put the drag sprite in front of the slots.
            dragItem.depth = 20;

            dragItem.transform.localPosition = new Vector3(dragItem.transform.localPosition.x, dragItem.transform.localPosition.y, -10f);

            dragLabel.transform.position = uiCamera.ViewportToWorldPoint(mousePos);
            // The count label is placed 1.5 label widths right of the sprite and one sprite height
            // down, then given the sprite's depth and z.
            dragLabel.transform.localPosition = new Vector3(dragLabel.transform.localPosition.x + dragLabel.width * 1.5f, dragLabel.transform.localPosition.y - dragItem.height, -2f);

            dragLabel.depth = 20;

            dragLabel.transform.localPosition = new Vector3(dragLabel.transform.localPosition.x, dragLabel.transform.localPosition.y, -10f);
        }
    }

    /// <summary>
    /// NGUI calls this with show true on hover. Only a non-empty slot shows a tooltip; its text
    /// depends on the item type, and the background is resized to fit the text.
    /// </summary>
    void OnTooltip(bool show)
    {
    	//IF MOUSE HOVERS OVER A NON EMPTY ITEM
        if(show == true && item.itemName != string.Empty)
        {
        	//SHOW THE BACKGROUND AND LABEL
        	tooltipBackground.gameObject.SetActive(true);
        	tooltipLabel.gameObject.SetActive(true);

        	//CLEAR TOOLTIP STRING
        	string txt = string.Empty;

	        // Weapons list name, hand count and type, damage range and speed, and a
	        // damage-per-second figure. Stats are listed only when they are above zero.
	        if(item.itemType == ItemType.weapon)
	        {
                //ITEM NAME
	        	txt = txt + item.itemName + "\n \n";

                //ITEM TYPE
	        	if(item.twoHanded == true)
	        	{ 
	        		txt = txt + "Two-Hand" + "\t\t\t\t\t" + item.itemType + "\n";

	        	}
	        	else
	        	{
	        		txt = txt + "One-Hand" + "\t\t\t\t\t" + item.itemType + "\n";
	        	}
                //DAMAGE SPEED
	        	txt = txt + item.minDamage + "-" + item.maxDamage + " Damage" + "\t\tSpeed " + item.attackSpeed + " \n";
	        	// (minDamage + maxDamage) / 2 is integer division, and only then is the result
	        	// divided by attackSpeed. Example: 4 and 9 give 6, and at speed 1.5 that is 4
	        	// damage per second. A speed of 0 gives infinity.
	        	txt = txt + "("+System.Math.Round((item.minDamage + item.maxDamage)/2f/item.attackSpeed, 2)+" Damage per second)\n \n";
                //STATS
	        	if(item.strenght > 0)
	        	{
	        		txt = txt + " + " +  item.strenght + " Strength \n";
	        	}
	        	if(item.dexterity > 0)
	        	{
	        		txt = txt + "+ " + item.dexterity + " Dexterity \n";
	        	}
	        	if(item.vitality > 0)
	        	{
	        		txt = txt + "+ " + item.vitality + " Vitality" +  "\n";
	        	}
	        	if(item.magic > 0)
	        	{
	        		txt = txt + "+ " + item.magic + " Magic" + "\n";
	        	}
	        }
	        else if(item.itemType != ItemType.consumable)
	        {
                //ITEM NAME
	        	txt = txt + item.itemName + "\n";
                //ITEM TYPE
	        	txt = txt + item.itemType + "\n";
                //ARMOR
	        	txt = txt + item.armor + " Armor" + "\n";
                //STATS
	        	if(item.strenght > 0)
	        	{
	        		txt = txt + " + " +  item.strenght + " Strength" + "\n";
	        	}
	        	if(item.dexterity > 0)
	        	{
	        		txt = txt + "+ " + item.dexterity + " Dexterity" + "\n";
	        	}
	        	if(item.vitality > 0)
	        	{
	        		txt = txt + "+ " + item.vitality + " Vitality" +  "\n";
	        	}
	        	if(item.magic > 0)
	        	{
	        		txt = txt + "+ " + item.magic + " Magic" + "\n";
	        	}
	        }
	        else
	        {
                //ITEM NAME
	        	txt = txt + item.itemName + "\n";
                //EFFECT
	        	txt = txt + item.useEffect;
	        }

	        //SET THE TOOLTIP TEXT
	        tooltipLabel.text = txt;
	        //SET TOOLTIP WIDTH AND HEIGHT
	        Vector2 size = tooltipLabel.printedSize;

	        // The background takes the label's printed size, rounded to whole pixels.
	        tooltipBackground.width = Mathf.RoundToInt(size.x);
	        tooltipBackground.height = Mathf.RoundToInt(size.y);

	        //SET TOOLTIP POSITION
	        tooltipBackground.transform.localPosition = new Vector3(tooltipLabel.transform.localPosition.x, tooltipLabel.transform.localPosition.y + 10, 1f);

        	Vector3 v = Input.mousePosition;
        	Transform back = tooltipBackground.transform.parent;
	        Vector3 bounds = tooltipBackground.transform.localScale;
	        v.x = Mathf.Clamp01(v.x / Screen.width);
	        v.y = Mathf.Clamp01(v.y / Screen.height);
	        // ratio and size2 turn the background's local scale into a fraction of the screen, and
	        // ofs is half of that in viewport units. Clamping y between ofs.y and 1 - ofs.y keeps
	        // the tooltip vertically on screen. Example: with ofs.y at 0.1, a cursor at y 0.95 is
	        // moved to 0.9.
	        float ratio = uiCamera.orthographicSize / back.parent.lossyScale.y;
	        float size2 = Screen.height * 0.5f / ratio;

	        Vector2 ofs = new Vector2(size2 * bounds.x / 2 / Screen.width, (size2 * (bounds.y / 2)) / Screen.height);

	        v.y = Mathf.Max(v.y, ofs.y);
	        v.y = Mathf.Min(v.y, 1f - ofs.y);
	        back.position = uiCamera.ViewportToWorldPoint(v);
	        v = back.localPosition;
	        v.x = Mathf.Round(v.x);
	        v.y = Mathf.Round(v.y);
        	// x becomes the mouse-based local x minus half the background's x scale, which shifts
        	// the tooltip left. A z of -5 puts it in front.
        	v.x = tooltipBackground.transform.parent.localPosition.x - (tooltipBackground.transform.localScale.x / 2);
        	v.z = -5f;

	        back.localPosition = v;

        }
        else
        {
            //DISABLE THE TOOOLTIP INSTEAD OF DESTROYING IT
        	tooltipBackground.gameObject.SetActive(false);
        	tooltipLabel.gameObject.SetActive(false);
        	

        }

    }

    /// <summary>
    /// Only logs the heal and mana amounts that are above zero; this method changes no values.
    /// </summary>
    void UseItem(NGUIItem useItem)
    {
    	if(item.healAmount > 0 && item.manaAmount > 0)
    	{
    		print("Health increased by: " + item.healAmount + "and mana increased by: " + item.manaAmount);
    	}
    	else if(item.healAmount > 0)
    	{
    		print("Health increased by: " + item.healAmount);
    	}
    	else if(item.manaAmount > 0)
    	{
    		print("Mana increased by: " + item.manaAmount);
    	}
    }
    /// <summary>
    /// Moves the item to an equipment slot of its type and puts whatever was in the way back into
    /// this slot or the inventory. A two-handed weapon displaces an equipped shield, and a shield
    /// displaces an equipped two-handed weapon. Rings fill a free ring slot or swap with the first
    /// ring slot.
    /// </summary>
    void EquipItem(NGUIItem equipItem)
    { 
        foreach(NGUIEquipmentSlot slot in inventory.equipmentSlots)
        {
            //IF EQUIPMENT SLOT IS NOT A RING A BRACELET OR A NECKLESS
            if(slot.slotType == equipItem.itemType && equipItem.itemType != ItemType.ring)//BASE
        	{
                
        		//IF SLOT IS SHIELD AND ITEM IS TWO - HANDED WEAPON
        		//IF ITEM TYPE IS THE SAME AS SLOT TYPE 
        		if(equipItem.itemType == slot.slotType)
        		{
                    //IF THERE IS SOMETHING IN THE SLOT SWITCH STUFF
        			if(slot.item.itemName != string.Empty)
        			{
        				//SWITCH
        				if((ItemType)equipItem.itemType == ItemType.weapon && equipItem.twoHanded == true)
        				{
        					// A two-handed weapon going onto an occupied weapon slot looks for an
        					// equipped shield. If one is found, this slot is emptied, the shield
        					// goes into the inventory as a DeepCopy, and the shield slot shows its
        					// emptySpriteName.
        					for(int i = 0; i < inventory.equipmentSlots.Count; i++)
        					{   

        						if(inventory.equipmentSlots[i].slotType == ItemType.shield && inventory.equipmentSlots[i].item.itemName != string.Empty)
        						{
        							print("Run");
                                    sprite.spriteName = inventory.emptySlotName;
                                    item = new NGUIItem();
                                    item.itemName = string.Empty;

        							inventory.AddItem(NGUIInventory.DeepCopy(inventory.equipmentSlots[i].item));
        							inventory.equipmentSlots[i].item = new NGUIItem();
        							inventory.equipmentSlots[i].item.itemName = string.Empty;
        							inventory.equipmentSlots[i].sprite.spriteName = inventory.equipmentSlots[i].emptySpriteName;
        							foreach(NGUIEquipmentSlot s in inventory.equipmentSlots)
        							{
        								if(s.slotType == ItemType.weapon && s.item.itemName != string.Empty)
        								{
        									inventory.AddItem(NGUIInventory.DeepCopy(s.item));
        									s.item = equipItem;
        									s.sprite.spriteName = equipItem.spriteName;

        								}
        							}
        							break;
        						}

        					}

        				}
        				else
        				{
                            //ADD NEW ITEM AND SWITCH INVENTORY SLOTS
        					item = slot.item;
        					// Plain swap: this slot takes the equipped item and the equipment slot
        					// takes the new one. break stops at the first matching slot.
        					sprite.spriteName = item.spriteName;

        					slot.item = equipItem;
        					slot.sprite.spriteName = slot.item.spriteName;
        					break;
        				}


        			}
                    //IF THERE IS NO ITEM IN THE SLOT ADD THE ITEM TO THE SLOT
        			else
        			{
        				//ADD NEW ITEM AND SWITCH INVENTORY SLOTS
        				if(item.itemType == ItemType.shield)
        				{
                            //ADD NEW ITEM AND SWITCH INVENTORY SLOTS
        					foreach(NGUIEquipmentSlot e in inventory.equipmentSlots)
        					{
                                //IF THIS IS THE WEAPON SLOT
        						if((ItemType)e.slotType == ItemType.weapon)
        						{       
		                            //IF THERE IS AN ITEM IN THE SLOT
        							if(e.item.itemName != string.Empty)
        							{
		                                //IF ITEM IN THE SLOT IS NOT TWO HANDED
        								if(e.item.twoHanded != true)
        								{	
        									//ADD NEW ITEM AND SWITCH INVENTORY SLOTS
        									item = new NGUIItem();
        									// Shield into an empty shield slot while a one-handed
        									// weapon is equipped: the shield is equipped and this
        									// slot is emptied.
        									item.itemName = string.Empty;
        									sprite.spriteName = inventory.emptySlotName;

        									slot.item = equipItem;
        									slot.sprite.spriteName = slot.item.spriteName;
        								}
                                        else ///IF ITEM IN THE SLOT IS TWO-HANDED
                                        {
                                            //ADD NEW ITEM AND SWITCH INVENTORY SLOTS
                                            item = e.item;
                                            // With a two-handed weapon equipped, the weapon comes
                                            // back into this slot and the weapon slot is reset, so
                                            // the weapon and the shield are never worn together.
                                            sprite.spriteName = item.spriteName;

                                            slot.item = equipItem;
                                            slot.sprite.spriteName = slot.item.spriteName;

                                            e.item = new NGUIItem();
                                            e.item.itemName = string.Empty;
                                            e.sprite.spriteName = e.emptySpriteName;
                                        }
        							}
        							else
        							{
		                                //IF THERE IS NOTHING IN THE SLOT
        								slot.item = equipItem;
        								// No weapon is equipped, so the shield is simply equipped.
        								slot.sprite.spriteName = slot.item.spriteName;
        								item = new NGUIItem();
        								item.itemName = string.Empty;
        								sprite.spriteName = inventory.emptySlotName;
        							}
        							break;
        						}
        					}
        				}
        				else if((ItemType)equipItem.itemType == ItemType.weapon && equipItem.twoHanded == true)
        				{
		                    //WILL ONLY GET CALLED IF
                            //ITEM ON MOUSE IS TWO-HANDED
                            //ITEM ON SLOT IS EMPTY
        					foreach(NGUIEquipmentSlot e in inventory.equipmentSlots)
        					{
        						// Two-handed weapon into an empty weapon slot: an equipped shield
        						// comes back into this slot and the shield slot is reset. With no
        						// shield, the weapon is just equipped.
        						if(e.slotType == ItemType.shield)
        						{   
        							if(e.item.itemName != string.Empty)
        							{
        								slot.item = equipItem;
        								slot.sprite.spriteName = slot.item.spriteName;

        								item = e.item;
        								sprite.spriteName = item.spriteName;


        								e.item = new NGUIItem();
        								e.item.itemName = string.Empty;
        								e.sprite.spriteName = e.emptySpriteName;
        							}
        							else
        							{
        								slot.item = equipItem;
        								slot.sprite.spriteName = slot.item.spriteName;
        								item = new NGUIItem();
        								item.itemName = string.Empty;
        								sprite.spriteName = inventory.emptySlotName;
        							}
        							break;

        						}
        					}

        				}
        				else//NORMAL ITEM
        				{
        					// Any other type going into an empty slot of that type is equipped,
        					// and this slot is emptied.
        					slot.item = equipItem;
        					slot.sprite.spriteName = slot.item.spriteName;
        					item = new NGUIItem();
        					item.itemName = string.Empty;
        					sprite.spriteName = inventory.emptySlotName;
        					break;
        				}


        			}

        		}
        	}
            else if (item.itemType == ItemType.ring && slot.slotType == ItemType.ring)
            {

                // If the first ring slot found is taken, the loop checks the other ring slot. If
                // that is also taken, the ring swaps with the first slot; otherwise it goes into
                // the free one. The outer break stops the loop after the first ring slot either
                // way.
                if (slot.item.itemName != string.Empty)//BASE
                {

                    foreach (NGUIEquipmentSlot s in inventory.equipmentSlots)
                    {
                        if (s != slot)
                        {
                            if (s.slotType == ItemType.ring)
                            {
                                if (s.item.itemName != string.Empty)
                                {

                                    item = slot.item;
                                    sprite.spriteName = item.spriteName;

                                    slot.item = equipItem;
                                    slot.sprite.spriteName = slot.item.spriteName;


                                    break;
                                }
                                else
                                {
                                    s.item = equipItem;
                                    s.sprite.spriteName = equipItem.spriteName;
                                    item = new NGUIItem();
                                    item.itemName = string.Empty;
                                    sprite.spriteName = inventory.emptySlotName;
                                    break;
                                }
                            }

                        }
                    }
                    break;
                }
                else
                {
                    // The first ring slot is empty, so the ring goes there.
                    slot.item = equipItem;
                    slot.sprite.spriteName = equipItem.spriteName;
                    item = new NGUIItem();
                    item.itemName = string.Empty;
                    sprite.spriteName = inventory.emptySlotName;
                    break;
                }
            }
        }
    }
}
