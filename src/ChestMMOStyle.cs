/*
 * Implements a chest that opens when the player right-clicks it while close by. It then lists its
 * items in an IMGUI window. Start turns the chest's item IDs into Item objects once. OnMouseOver
 * and Update open and close the chest through the openChest flag and the Open/Close animations.
 * Each OnGUI pass draws the window while the chest is open. Hovering a row sets the tooltip text
 * and flag, which OnGUI reads after the window is drawn. Right-clicking a row moves that item into
 * the inventory, and an empty chest closes itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChestMMOStyle : MonoBehaviour {
	
	public GUISkin mySkin;
	
	public List<int> itemIDs;
	
	public float interactionRange;
	
	public Texture2D hoverFrame;
	public Texture2D chestBackground;
	
	/// <summary>
	/// Built in Start from itemIDs, in the same order, one entry per ID, duplicates included.
	/// </summary>
	List<Item> items;
	
	Transform player;
	
	bool openChest = false;
	
	ItemDatabase itemDatabase;
	InventoryManager inventory;
	
	Rect chestWindowRect;
	
	Vector2 scrollPosition;
	
	/// <summary>
	/// Written by DrawChestWindow and read by ShowTooltip in the same OnGUI pass.
	/// </summary>
	string currentTooltip;
	bool showTooltip = false;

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
	
	/// <summary>
	/// Runs only while the cursor is over the chest's collider. So walking out of range closes the
	/// chest only if the cursor is still on it; Escape in Update covers the other cases.
	/// </summary>
	void OnMouseOver()
	{
		//On Click open chest
		if(Vector3.Distance(player.position, transform.position) < interactionRange && Input.GetMouseButtonDown(1))
		{
			openChest = true;
			GetComponent<Animation>().Play("Open");
		}
		else if(Vector3.Distance(player.position, transform.position) > interactionRange && openChest)
		{
			openChest = false;
			GetComponent<Animation>().Play("Close");
		}

	}
	
	void Update()
	{
		// Rebuilt every frame so the window follows resolution changes. Width and height both
		// scale with screen width, e.g. 1920x1080 gives a 288x480 window at (816, 432).
		chestWindowRect = new Rect(Screen.width * 0.425f, Screen.height * 0.4f, Screen.width * 0.15f, Screen.width * 0.25f);
		
		//Cancel Chest if the user press esc
		if(openChest && Input.GetKeyDown(KeyCode.Escape))
		{
			openChest = false;
			
			GetComponent<Animation>().Play("Close");
		}
	}
	
	void OnGUI()
	{
		// Cleared on every pass so the tooltip only shows while a row is hovered during this same
		// pass.
		showTooltip = false;
		GUI.skin = mySkin;
		
		if(openChest)
		{
			DrawChestWindow();	
		}
		if(showTooltip)
		{
			// Drawn after the window and outside its area and scroll view, so it sits on top and
			// uses screen coordinates.
			ShowTooltip();
		}
	}
	
	void DrawChestWindow()
	{
		
		GUI.DrawTexture(chestWindowRect, chestBackground);
		
		GUILayout.BeginArea(chestWindowRect);
		
		// The content height is one row pitch (21% of window width) per item, so the scrollbar
		// appears once the rows are taller than 85% of the window.
		scrollPosition = GUI.BeginScrollView( new Rect( chestWindowRect.width * 0.025f, chestWindowRect.height * 0.1f, chestWindowRect.width * 0.95f, chestWindowRect.height * 0.85f) ,scrollPosition, new Rect(chestWindowRect.width * 0.025f, 0, chestWindowRect.width * 0.85f , items.Count * chestWindowRect.width * 0.21f ) );
		
		for( int i = 0; i < items.Count; i++)
		{
			//Draw item slots
			Rect rect = new Rect(chestWindowRect.width * 0.05f, chestWindowRect.width * 0.21f * i , chestWindowRect.width* 0.2f, chestWindowRect.width* 0.2f );
				
			GUI.DrawTexture(rect, items[i].icon);
				
			if(rect.Contains(Event.current.mousePosition))
			{
				GUI.DrawTexture(rect, hoverFrame);
			}
			
			// The name box shares the icon's row and height and starts just right of the icon's
			// 20%-wide slot.
			Rect itemNameRect = new Rect(chestWindowRect.width * 0.25f, chestWindowRect.width * 0.21f * i , chestWindowRect.width* 0.62f, rect.height );
			
			GUI.Box( itemNameRect, items[i].itemName, "TextArea" );
			
			if(rect.Contains(Event.current.mousePosition) || itemNameRect.Contains(Event.current.mousePosition))
			{
				currentTooltip = GenerateTooltip(items[i]);
				
				showTooltip = true;
				
				// Button 1 is the right mouse button, matching the click that opens the chest.
				if( Event.current.type == EventType.MouseDown && Event.current.button == 1 )
				{
					//Add item to inventory
					inventory.AddItem(items[i]);
					
					//Delete item from chest list and slot
					items.Remove(items[i]);
				
					if(items.Count == 0)
					{
						// Once the last item is taken, the chest closes and plays its Close
						// animation.
						openChest = false;
						
						GetComponent<Animation>().Play("Close");
					}
				}
				

			}
		}
		
		GUI.EndScrollView();
		
		
		GUILayout.EndArea();
		
	}
	
	void ShowTooltip()
	{
		Vector2 size = mySkin.box.CalcSize( new GUIContent(currentTooltip));
		// Places the box to the left of the cursor, half an inventory slot away, centred
		// vertically on it.
		Rect r =  new Rect ( Event.current.mousePosition.x - size.x - inventory.slotSize *0.5f , Event.current.mousePosition.y - size.y*0.5f, size.x, size.y);
		
		GUI.Box(r, currentTooltip);
		
	}
	
	/// <summary>
	/// Builds text with three layouts: weapons, other equipment and consumables. Stat lines are
	/// added only for stats above zero. The colour tags are rich-text markup for the GUI box.
	/// </summary>
	public string GenerateTooltip( Item item)
	{
		//Generate Tooltip Sentence based on item type
		string tooltip = string.Empty;
		
		if( item.itemType == EquipmentSlotType.weapon)
		{
			tooltip += item.itemName + "\n \n";
				
			if( item.twoHanded)
			{
				tooltip += "Two-Hand\t\t\t\t\t" + item.itemType.ToString() + "\n";
			}
			else
			{
				tooltip += "One-Hand\t\t\t\t\t" + item.itemType.ToString() + "\n";
			}
			tooltip += item.minDamage.ToString() + "-" + item.maxDamage.ToString() + " Damage\t\t" + "Speed " + item.attackSpeed.ToString() + " \n";
			// The average hit divided by attack speed, rounded to two places. For example, 10-20
			// damage at speed 1.5 gives 10.
			tooltip += "(" + System.Math.Round(( ( item.minDamage + item.maxDamage ) / 2f / item.attackSpeed) , 2) + " Damage per second)\n \n";
			
			if(item.strenght > 0)
			{
				tooltip += " + <color=#b8c7ff>" + item.strenght + "</color><color=#3051e0> Strength</color>\n";
			}
			if(item.dexterity > 0)
			{
				tooltip += "+ <color=#b8c7ff>" + item.dexterity + "</color><color=#3051e0> Dexterity</color>\n";
			}
			if(item.vitality > 0)
			{
				tooltip += "+ <color=#b8c7ff>" + item.vitality + "</color><color=#3051e0> Vitality</color>\n";
			}
			if(item.magic > 0)
			{
				tooltip += "+ <color=#b8c7ff>" + item.magic + "</color><color=#3051e0> Magic</color>\n";
			}
		}
		else if (item.itemType != EquipmentSlotType.consumable)
		{
			tooltip += item.itemName + "\n";
			tooltip += item.itemType.ToString() + "\n";
			tooltip += item.armor + " Armor\n";
			if(item.strenght > 0)
			{
				tooltip += " + <color=#b8c7ff>" + item.strenght + "</color><color=#3051e0> Strength</color>\n";
			}
			if(item.dexterity > 0)
			{
				tooltip += "+ <color=#b8c7ff>" + item.dexterity + "</color><color=#3051e0> Dexterity</color>\n";
			}
			if(item.vitality > 0)
			{
				tooltip += "+ <color=#b8c7ff>" + item.vitality + "</color><color=#3051e0> Vitality</color>\n";
			}
			if(item.magic > 0)
			{
				tooltip += "+ <color=#b8c7ff>" + item.magic + "</color><color=#3051e0> Magic</color>\n";
			}
		}
		else
		{
			tooltip += item.itemName + "\n";
			tooltip += "<color=#20d717>" + item.useEffect + "</color>";
		}
		
		return tooltip;
	}
	
}
