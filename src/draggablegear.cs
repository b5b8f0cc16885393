/*
 * The drag handler on each "Draggable Inventory Panel n" of the gear panel. While the player drags
 * the panel's gear it tells universalgui (on "U1") where the pointer is, and on release it drops
 * the gear there. Panel n is universalgui's draggable icon n-1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class draggablegear : MonoBehaviour, IDragHandler, IEndDragHandler
{
	private universalgui guiscript;
	private int idraggableicon;

	void Awake()
	{
		guiscript = GameObject.Find("U1").GetComponent<universalgui>();
		idraggableicon = int.Parse(gameObject.name.Substring(gameObject.name.LastIndexOf(' ') + 1)) - 1;
	}

	public void OnDrag(PointerEventData data)
	{
		guiscript.dragunderway(idraggableicon, data);
	}

	public void OnEndDrag(PointerEventData data)
	{
		guiscript.dropicon(idraggableicon, data);
	}
}
