/*
 * Serializable data for one equipment slot: its type, background texture and item.
 */
using UnityEngine;

[System.Serializable]
public class EquipmentSlot
{
	public EquipmentSlotType slotType;
	public Texture2D background;
	public Item item;
}
