/*
 * Draws a box of help text on the demo screen, listing the keyboard and mouse controls and how the
 * chests and the spider behave, on every GUI pass.
 */
using UnityEngine;

public class DemoInstructions : MonoBehaviour
{

	void OnGUI ()
    {
		GUI.color = Color.white; 
		// The area scales with the screen and sits near the middle. On 1920x1080 it starts at
		// about x 643, y 54 and is 624 wide by 972 high.
		GUILayout.BeginArea (new Rect (Screen.width  * 0.335f, Screen.height * 0.05f, Screen.width * 0.325f, Screen.height * 0.90f)); 
		// The text is drawn with the skin's "textarea" style, not the default box style.
		GUILayout.Box ("Pressing I opens the inventory.\n" +
			"Right-clicking on the merchant will open the merchant window.\n" +
			"Right-clicking on an item in at the merchant will buy it.\n" +
			"Right-clicking on an item in the inventory will equip it.\n" +
			"Shift left-clicking on an item at the merchant will give the option to buy a stack of the consumable item.\n" +
			"Shift left-clicking on an item in the inventory gives the option to split a stack of a consumable item.\n" +
			"Shift right-clicking on an item in the inventory while the merchant is open will sell the item.\n" +
            "Pressing escape will close the windows.\n\n" +
			"You can right click on the chest or the spider to interact with them.\n"+
			"The spider will die and drop the items it hold on the ground.\n" +
			"The right chest is a MMO styled chest and will open a loot window.\n" +
			"The left chest is a RPG styled chest and will drop it's content on the floor." , "textarea"); 
		// This must pair with BeginArea above, or the GUILayout calls get out of step.
		GUILayout.EndArea ();
	}
}
