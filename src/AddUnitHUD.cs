/*
 * Waits until combat starts, then creates one unit HUD under the UI camera for the prefab's layer
 * (or under that camera's anchor) and points it at this object. It then passes the HUD to the
 * character combat sheet and removes itself.
 */
using UnityEngine;

/// <summary>
/// This script demonstrates how easy it is to create a world-space game's UI.
/// </summary>

[AddComponentMenu("NGUI/Examples/Add Unit HUD")]
public class AddUnitHUD : MonoBehaviour
{
	public GameObject prefab;

	GameObject child;

	void Update ()
	{
		if (prefab != null && combatmaster.bisincombat)
		{
			UICamera c = UICamera.FindCameraForLayer(prefab.layer);

			if (c != null)
			{
				GameObject addTo = c.gameObject;
				UIAnchor anchor = addTo.GetComponent<UIAnchor>();

				if (anchor != null)
				{
					addTo = anchor.gameObject;
				}

				child = Instantiate(prefab);
				Transform t = child.transform;
				// Parenting first and then resetting the local transform places the HUD at the
				// parent's origin with unit scale, whatever the prefab's saved values were.
				t.parent = addTo.transform;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;

				UnitHUD hud = child.GetComponent<UnitHUD>();

				if (hud != null)
				{
					hud.target = transform;
				}
			}
			else
			{
				Debug.LogWarning("No camera found for layer " + LayerMask.LayerToName(prefab.layer), gameObject);
			}
			// This runs in both branches, so pchuddata is also called when no camera was found and
			// no new HUD was created in this call.
			charactercombatsheet charstats = gameObject.GetComponent<charactercombatsheet>();
			charstats.pchuddata(child);
			Destroy(this);
		}
	}
}
