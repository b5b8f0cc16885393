/*
 * Creates the HUD prefab once, hands the new object to the sibling TtAnimation component, then
 * removes itself so it never runs again.
 */
using UnityEngine;

public class AddTtHud : MonoBehaviour {

	public GameObject hudprefab;
	
	void Update () {
		if(hudprefab != null)
		{
			GameObject child = Instantiate(hudprefab);
            TtAnimation animationScript = GetComponent<TtAnimation>();
            animationScript.newTThud(child);
			Destroy(this);
		}
	}
}
