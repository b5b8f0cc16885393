/*
 * The hub of the NGUI inventory, on the object tagged "Inventory". Its window lives in its
 * children, which "I" shows and hides and Escape hides. It holds the item being carried, the
 * widgets that follow the cursor while a split part is carried, the slot a carried item came from
 * and the equipment slots; AddItem puts an item into the slots and DeepCopy copies an item.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIInventory : MonoBehaviour {

	/// <summary>
	/// The item being carried; an item named "" when none is.
	/// </summary>
	[HideInInspector]
	public NGUIItem draggedItem;
	/// <summary>
	/// The sprite and count label of a split part being carried; they follow the cursor.
	/// </summary>
	[HideInInspector]
	public UISprite dragItem;
	[HideInInspector]
	public UILabel dragLabel;
	[HideInInspector]
	public NGUIInventorySlot slotOrigin;
	public string emptySlotName;
	public List<NGUIEquipmentSlot> equipmentSlots = new List<NGUIEquipmentSlot>();
	public UIAtlas atlas;
	public UIFont labelFont;
	private NGUIInventorySlot[] slots;
	private Camera uiCamera;

	void Awake () {
		draggedItem = new NGUIItem();
		draggedItem.itemName = string.Empty;
		// Every slot starts with an empty item and its sprite, before any slot's first Update reads
		// them or its own Awake runs (an inactive slot's does not).
		slots = GetComponentsInChildren<NGUIInventorySlot>(true);
		foreach (NGUIInventorySlot slot in slots) {
			slot.sprite = slot.GetComponent<UISprite>();
			if (slot.item == null || slot.item.itemName == null) {
				slot.item = new NGUIItem();
				slot.item.itemName = string.Empty;
			}
		}
		foreach (NGUIEquipmentSlot slot in equipmentSlots) {
			if (slot.item == null || slot.item.itemName == null) {
				slot.item = new NGUIItem();
				slot.item.itemName = string.Empty;
			}
		}
	}

	void Start () {
		GameObject ocamera = GameObject.FindGameObjectWithTag("uiCamera");
		if (ocamera) {
			uiCamera = ocamera.GetComponent<Camera>();
		}
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.I)) {
			bool bshow = !windowshown();
			foreach (Transform child in transform) {
				child.gameObject.SetActive(bshow);
			}
		}
		if (Input.GetKeyDown(KeyCode.Escape)) {
			foreach (Transform child in transform) {
				child.gameObject.SetActive(false);
			}
		}
		// The carried split part follows the cursor.
		if (dragItem && uiCamera) {
			Vector3 mousePos = Input.mousePosition;
			mousePos.x = Mathf.Clamp01(mousePos.x / Screen.width);
			mousePos.y = Mathf.Clamp01(mousePos.y / Screen.height);
			dragItem.transform.position = uiCamera.ViewportToWorldPoint(mousePos);
			dragItem.depth = 20;
			if (dragLabel) {
				dragLabel.transform.position = dragItem.transform.position;
				dragLabel.depth = 20;
			}
		}
	}

	private bool windowshown () {
		foreach (Transform child in transform) {
			if (child.gameObject.activeSelf) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Merges the item into a slot holding an item of the same name, up to its maxStackSize, and puts
	/// what is left into the first empty slot.
	/// </summary>
	public void AddItem (NGUIItem item) {
		if (item.stackAble) {
			foreach (NGUIInventorySlot slot in slots) {
				if (item.stackSize <= 0) {
					return;
				}
				if (slot.item.itemName == item.itemName && slot.item.stackSize < slot.item.maxStackSize) {
					int imove = Mathf.Min(item.stackSize, slot.item.maxStackSize - slot.item.stackSize);
					slot.item.stackSize += imove;
					item.stackSize -= imove;
				}
			}
			if (item.stackSize <= 0) {
				return;
			}
		}
		foreach (NGUIInventorySlot slot in slots) {
			if (slot.item.itemName == string.Empty) {
				slot.item = item;
				slot.sprite.spriteName = item.spriteName;
				return;
			}
		}
		print("inventory is full, " + item.itemName + " was not added");
	}

	/// <summary>
	/// A copy of every field of the item; the world object stays shared.
	/// </summary>
	public static NGUIItem DeepCopy (NGUIItem item) {
		NGUIItem copy = new NGUIItem();
		foreach (System.Reflection.FieldInfo field in typeof(NGUIItem).GetFields()) {
			field.SetValue(copy, field.GetValue(item));
		}
		return copy;
	}
}
