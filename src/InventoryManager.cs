using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The hub of the IMGUI inventory, on the object tagged "InventoryManager". It holds the slots
/// (an empty slot is an Item with ID 0 and itemName "") and the equipment slots, and draws its
/// window while showInventory ("I" toggles it, Escape closes it). A left drag moves an item between
/// slots, merging stacks or swapping (with shift it carries half a stack); a drop on the open merchant window sells it there; a
/// right-click equips an item into the slot of its type or uses a consumable, and shift with a
/// right-click sells it while the merchant is open. A drag released outside the windows drops the
/// item into the world. Hovering an item shows the merchant's tooltip for it.
/// </summary>
public class InventoryManager : MonoBehaviour
{
	public int slotAmount = 20;
	public int inventoryWidth = 5;
	public float slotSize = 50;
	public List<Item> items = new List<Item>();
	public List<EquipmentSlot> equipmentSlots = new List<EquipmentSlot>();
	[HideInInspector]
	public bool showInventory;
	[HideInInspector]
	public bool dragging;
	[HideInInspector]
	public Item draggedItem;
	[HideInInspector]
	public MerchantManager merchant;
	private int dragorigin = -1;//the slot a dragged item came from
	private bool bdroppending;//the drag was released outside the slots; put it back next frame unless it was sold
	private bool bdropoutside;//and outside the window, which drops it into the world

	void Awake()
	{
		while (items.Count < slotAmount)
		{
			items.Add(emptyitem());
		}
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i] == null || items[i].itemName == null)
			{
				items[i] = emptyitem();
			}
		}
		foreach (EquipmentSlot slot in equipmentSlots)
		{
			if (slot.item == null || slot.item.itemName == null)
			{
				slot.item = emptyitem();
			}
		}
	}

	public static Item emptyitem()
	{
		Item empty = new Item();
		empty.itemName = string.Empty;
		return empty;
	}

	static bool isempty(Item item)
	{
		return item == null || item.ID == 0;
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.I))
		{
			showInventory = !showInventory;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			showInventory = false;
		}
		// A drop that neither a slot nor the merchant took goes back where it came from.
		if (bdroppending)
		{
			bdroppending = false;
			if (dragging && draggedItem != null)
			{
				if (bdropoutside)
				{
					//released outside the window: the item drops into the world at the player
					DropItem(GameObject.FindGameObjectWithTag("Player").transform, draggedItem);
				}
				else
				{
					returntoorigin(draggedItem);
				}
				enddrag();
			}
		}
	}

	//the item goes to the slot the drag came from while it is empty, else wherever AddItem puts it
	void returntoorigin(Item item)
	{
		if (dragorigin >= 0 && isempty(items[dragorigin]))
		{
			items[dragorigin] = item;
		}
		else
		{
			AddItem(item);
		}
	}

	void enddrag()
	{
		dragging = false;
		draggedItem = null;
		dragorigin = -1;
	}

	Rect slotrect(int i)
	{
		Rect window = windowrect();
		return new Rect(window.x + (i % inventoryWidth) * slotSize, window.y + 40 + (i / inventoryWidth) * slotSize, slotSize, slotSize);
	}

	Rect equiprect(int i)
	{
		Rect window = windowrect();
		return new Rect(window.x + i * slotSize, window.y, slotSize, slotSize * 0.75f);
	}

	Rect windowrect()
	{
		return new Rect(Screen.width - inventoryWidth * slotSize - 20, Screen.height * 0.1f, inventoryWidth * slotSize, 40 + ((items.Count + inventoryWidth - 1) / inventoryWidth) * slotSize);
	}

	void OnGUI()
	{
		if (!showInventory)
		{
			return;
		}
		Event current = Event.current;
		GUI.Box(windowrect(), "Inventory");
		for (int i = 0; i < equipmentSlots.Count; i++)
		{
			Rect r = equiprect(i);
			Item equipped = equipmentSlots[i].item;
			GUI.Box(r, equipmentSlots[i].slotType + (isempty(equipped) ? string.Empty : ": " + equipped.itemName));
		}
		for (int i = 0; i < items.Count; i++)
		{
			Rect r = slotrect(i);
			Item item = items[i];
			if (isempty(item))
			{
				GUI.Box(r, string.Empty);
			}
			else
			{
				GUI.Box(r, item.itemName + (item.stackable ? " x" + item.stackSize : string.Empty));
			}
			if (!r.Contains(current.mousePosition))
			{
				continue;
			}
			// the hovered item's tooltip, as the merchant writes it
			MerchantManager tips = merchant != null ? merchant : FindObjectOfType<MerchantManager>();
			if (!dragging && !isempty(item) && tips != null)
			{
				string text = tips.GenerateTooltip(item);
				Vector2 size = GUI.skin.box.CalcSize(new GUIContent(text));
				GUI.Box(new Rect(current.mousePosition.x - size.x - slotSize * 0.5f, current.mousePosition.y, size.x, size.y), text);
			}
			if (current.type == EventType.MouseDown && current.button == 0 && !dragging && !isempty(item))
			{
				dragging = true;
				dragorigin = i;
				if (current.shift && item.stackable && item.stackSize > 1)
				{
					//shift splits the stack: half of it is carried and the rest stays
					draggedItem = DeepCopy(item);
					draggedItem.stackSize = item.stackSize / 2;
					item.stackSize -= draggedItem.stackSize;
				}
				else
				{
					draggedItem = item;
					items[i] = emptyitem();
				}
			}
			else if (current.type == EventType.MouseUp && current.button == 0 && dragging)
			{
				dropon(i);
			}
			else if (current.type == EventType.MouseDown && current.button == 1 && !isempty(item))
			{
				if (current.shift && merchant != null && merchant.showMerchantWindow)
				{
					items[i] = emptyitem();
					SellItem(item);
				}
				else if (item.itemType == EquipmentSlotType.consumable)
				{
					UseItem(i);
				}
				else
				{
					EquipItem(i);
				}
			}
		}
		if (dragging && draggedItem != null)
		{
			GUI.Box(new Rect(current.mousePosition.x, current.mousePosition.y, slotSize, slotSize * 0.5f), draggedItem.itemName);
			if (current.type == EventType.MouseUp && current.button == 0)
			{
				bdroppending = true;
				bdropoutside = !windowrect().Contains(current.mousePosition);
			}
		}
	}

	//put the dragged item on slot i: move into an empty slot, merge a stack, or swap
	void dropon(int i)
	{
		Item here = items[i];
		if (isempty(here))
		{
			items[i] = draggedItem;
		}
		else if (here.stackable && here.ID == draggedItem.ID)
		{
			int imove = Mathf.Min(draggedItem.stackSize, here.maxStackSize - here.stackSize);
			here.stackSize += imove;
			draggedItem.stackSize -= imove;
			if (draggedItem.stackSize > 0)
			{
				returntoorigin(draggedItem);
			}
		}
		else
		{
			items[i] = draggedItem;
			returntoorigin(here);
		}
		enddrag();
		bdroppending = false;
	}

	void UseItem(int i)
	{
		Item item = items[i];
		print("Used " + item.itemName + (item.useEffect != null && item.useEffect != string.Empty ? ": " + item.useEffect : string.Empty));
		item.stackSize--;
		if (item.stackSize <= 0)
		{
			items[i] = emptyitem();
		}
	}

	//equip the item in slot i into a slot of its type, an empty one first (two rings); what was there goes back to slot i.
	//a two-handed weapon and a shield don't go together: the other one goes back to the inventory
	void EquipItem(int i)
	{
		Item item = items[i];
		EquipmentSlot target = null;
		foreach (EquipmentSlot slot in equipmentSlots)
		{
			if (slot.slotType == item.itemType && (target == null || !isempty(target.item) && isempty(slot.item)))
			{
				target = slot;
			}
		}
		if (target == null)
		{
			return;
		}
		items[i] = isempty(target.item) ? emptyitem() : target.item;
		target.item = item;
		print("Equipped " + item.itemName + " as " + target.slotType);
		foreach (EquipmentSlot slot in equipmentSlots)
		{
			bool bclash = item.twoHanded && slot.slotType == EquipmentSlotType.offhand || item.itemType == EquipmentSlotType.offhand && slot.item.twoHanded;
			if (bclash && !isempty(slot.item))
			{
				AddItem(slot.item);
				slot.item = emptyitem();
			}
		}
	}

	/// <summary>
	/// A copy of every field of the item; the icon and world object stay shared.
	/// </summary>
	public static Item DeepCopy(Item item)
	{
		Item copy = new Item();
		foreach (System.Reflection.FieldInfo field in typeof(Item).GetFields())
		{
			field.SetValue(copy, field.GetValue(item));
		}
		return copy;
	}

	/// <summary>
	/// Merges a copy of the item into stacks of the same ID up to maxStackSize, then puts the rest
	/// into the first empty slot.
	/// </summary>
	public void AddItem(Item item)
	{
		Item copy = DeepCopy(item);
		if (copy.stackable)
		{
			foreach (Item here in items)
			{
				if (copy.stackSize <= 0)
				{
					return;
				}
				if (!isempty(here) && here.ID == copy.ID && here.stackSize < here.maxStackSize)
				{
					int imove = Mathf.Min(copy.stackSize, here.maxStackSize - here.stackSize);
					here.stackSize += imove;
					copy.stackSize -= imove;
				}
			}
			if (copy.stackSize <= 0)
			{
				return;
			}
		}
		for (int i = 0; i < items.Count; i++)
		{
			if (isempty(items[i]))
			{
				items[i] = copy;
				return;
			}
		}
		print("inventory is full, " + copy.itemName + " was not added");
	}

	/// <summary>
	/// Drops the item into the world next to the transform as its worldObject, carrying a copy.
	/// </summary>
	public void DropItem(Transform where, Item item)
	{
		if (item == null || item.worldObject == null)
		{
			return;
		}
		GameObject drop = Instantiate(item.worldObject, new Vector3(where.position.x + Random.Range(-1f, 1f), where.position.y + 2, where.position.z + Random.Range(-1f, 1f)), where.rotation);
		drop.GetComponent<ItemController>().item = DeepCopy(item);
	}

	/// <summary>
	/// The item leaves the inventory for the open merchant's stock of its kind.
	/// </summary>
	public void SellItem(Item item)
	{
		if (item == null)
		{
			return;
		}
		if (dragging && item == draggedItem)
		{
			dragorigin = -1;
		}
		print("Sold " + item.itemName);
		if (merchant == null)
		{
			return;
		}
		if (item.itemType == EquipmentSlotType.weapon)
		{
			merchant.itemsWeapons.Add(item);
		}
		else if (item.itemType == EquipmentSlotType.consumable)
		{
			merchant.itemsMisc.Add(item);
		}
		else
		{
			merchant.itemsArmor.Add(item);
		}
	}
}
