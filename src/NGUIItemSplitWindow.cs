/*
 * Chooses an amount either for splitting a stack or, when buying is set, for buying. Plus, Minus,
 * Max and Min adjust stackSize, Cancel hides the window, and Okay applies the amount. A split
 * hands the chosen amount to the inventory as a carried item, which the next press on a slot
 * places.
 */
using UnityEngine;

public class NGUIItemSplitWindow : MonoBehaviour {

    [HideInInspector]
    public int stackSize;
    [HideInInspector]
    public NGUIItem itemToSplit;
    NGUIInventory inventory;
    public UIInput input;
    [HideInInspector]
    public Transform background;
    [HideInInspector]
    public bool buying = false;

    void Start()
    {
    	inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<NGUIInventory>();
    }

    void Update()
    {
    	// The shown number is rewritten from stackSize every frame.
    	input.label.text = stackSize.ToString();
    }
    void Plus()
    {
    	if(buying == false)
    	{
    		// When splitting, at most stackSize - 1 can be taken, so the source always keeps one.
    		// Example: from 5 the amount stops at 4, and Max also sets 4.
    		if(stackSize < itemToSplit.stackSize -1)
    		{
    			stackSize++;
    		}
    	}
    	else
    	{
    		if(stackSize < itemToSplit.maxStackSize)
    		{
    			stackSize++;
    		}
    	}
    }
    void Minus()
    {
    	if(stackSize > 1)
    	{
    		stackSize--;
    	}
    }
    void Cancel()
    {
    	foreach(Transform child in transform)
		{
			child.gameObject.SetActive(false);
		}

		buying = false;
    }
    void Okay()
    {
    	if(buying)
    	{
    		// When buying, the template's stackSize is set to the chosen amount and a DeepCopy
    		// goes to the inventory.
    		itemToSplit.stackSize = stackSize;
    		inventory.AddItem(NGUIInventory.DeepCopy(itemToSplit));
    		buying = false;

    		foreach(Transform child in transform)
    		{
    			child.gameObject.SetActive(false);
    		}

    	}
    	else
    	{
    		//COPY THAT ITEM
    		NGUIItem cpItem;

    		// A copy carries the chosen amount and the source keeps the rest. Example: splitting 2
    		// from 5 carries 2 and leaves 3.
    		cpItem = NGUIInventory.DeepCopy(itemToSplit);
    		cpItem.stackSize = stackSize;
    		itemToSplit.stackSize -= stackSize;


    		//ADD THE DRAG BOI
    		inventory.dragItem = NGUITools.AddWidget<UISprite>(inventory.transform.parent.gameObject);
	        //PIVOT
	        inventory.dragItem.pivot = UIWidget.Pivot.Top;
	        //GIVE THE DRAG&DROP SPRITE THE ATLAS
	        inventory.dragItem.atlas = inventory.atlas;
	        //DECLARE THE SPRITENAME OF THE DRAG ITEM
	        inventory.dragItem.spriteName = cpItem.spriteName;

	        // inventory.dragItem, created just above, is what NGUIInventorySlot's OnPress checks
	        // when it places the carried item.
	        inventory.dragItem.transform.localScale = Vector3.one * 50;


	        //ADD THE DRAG LABEL
	        if(cpItem.stackAble)
	        {
		        // The label is added only for stackable items, under this window's parent.
		        inventory.dragLabel = NGUITools.AddWidget<UILabel>(transform.parent.gameObject);
		        inventory.dragLabel.text = cpItem.stackSize.ToString();
		        //CHANGE THE LABEL FONT
		        inventory.dragLabel.bitmapFont 		= inventory.labelFont;
		        //SET THE PIVOT OF THE LABEL
		        inventory.dragLabel.pivot 		= UIWidget.Pivot.BottomRight;
		        //MAKE THE LABEL FIT THE SIZE BASED ON THE TEXT;
		        inventory.dragLabel.MakePixelPerfect();
		        
		    }

	        //SET THE DRAG AND DROP ITEM AND SET STACK ITEM DEFAULT
	        inventory.draggedItem = cpItem;

	        foreach(Transform child in transform)
			{
				child.gameObject.SetActive(false);
			}

			buying = false;
    	}

    }
    void Max()
    {
    	if(buying == false)
    	{
    		stackSize = itemToSplit.stackSize-1;
    	}
    	else
    	{
    		stackSize = itemToSplit.maxStackSize;
    	}
    }
    void Min()
    {
    	stackSize = 1;
    }
}
