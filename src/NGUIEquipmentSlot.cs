/*
 * One NGUI equipment slot: it holds an item of its slot type and shows its sprite, or
 * emptySpriteName when empty. It is a drag source like NGUIInventorySlot: a drag moves its item
 * into inventory.draggedItem and a sprite follows the mouse; the slot the item lands on calls
 * DropSucces here through SendMessage, which empties this slot; a release that nothing took puts
 * the item back.
 */
using UnityEngine;
using System.Collections;

public class NGUIEquipmentSlot : MonoBehaviour {

	public ItemType slotType;
	[HideInInspector]
	public NGUIItem item;
	[HideInInspector]
	public UISprite sprite;
	public string emptySpriteName;
	[HideInInspector]
	public bool containsItem;
	private bool dragging = false;
	private UISprite dragItem;
	private NGUIInventory inventory;
	private Camera uiCamera;

	void Awake () {
		sprite = GetComponent<UISprite>();
		if (item == null || item.itemName == null) {
			item = new NGUIItem();
			item.itemName = string.Empty;
		}
	}

	void Start () {
		inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<NGUIInventory>();
		uiCamera = GameObject.FindGameObjectWithTag("uiCamera").GetComponent<Camera>();
	}

	void OnDrag (Vector2 offset) {
		if (Input.GetMouseButton(0) && dragging == false && item.itemName != string.Empty) {
			dragItem = NGUITools.AddWidget<UISprite>(transform.parent.gameObject);
			dragItem.pivot = UIWidget.Pivot.Top;
			dragItem.atlas = inventory.atlas;
			dragItem.spriteName = item.spriteName;
			dragItem.width = sprite.width;
			dragItem.height = sprite.height;
			inventory.draggedItem = item;
			sprite.spriteName = emptySpriteName;
			item = new NGUIItem();
			item.itemName = string.Empty;
			containsItem = false;
			dragging = true;
		}
		if (dragItem) {
			Vector3 mousePos = Input.mousePosition;
			mousePos.x = Mathf.Clamp01(mousePos.x / Screen.width);
			mousePos.y = Mathf.Clamp01(mousePos.y / Screen.height);
			dragItem.transform.position = uiCamera.ViewportToWorldPoint(mousePos);
			dragItem.depth = 20;
		}
	}

	IEnumerator OnPress (bool isDown) {
		if (!isDown) {
			// A release that no slot took returns the item here.
			yield return new WaitForFixedUpdate();
			if (dragItem && dragging) {
				item = inventory.draggedItem;
				sprite.spriteName = item.spriteName;
				containsItem = true;
				dragging = false;
				inventory.draggedItem = new NGUIItem();
				inventory.draggedItem.itemName = string.Empty;
				Destroy(dragItem.gameObject);
			}
		}
	}

	//called through SendMessage by the slot that took this slot's item
	void DropSucces () {
		if (dragItem) {
			Destroy(dragItem.gameObject);
		}
		item = new NGUIItem();
		item.itemName = string.Empty;
		sprite.spriteName = emptySpriteName;
		containsItem = false;
		dragging = false;
	}
}
