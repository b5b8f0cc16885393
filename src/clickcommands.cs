/*
 * Handles Clickdone messages such as those clickboop sends. It shows changebg, shows only the
 * label matching whichever of c1, c2 or c3 was clicked, and records 1 to 3 in a static field
 * shared by every instance.
 */
using UnityEngine;

public class clickcommands : MonoBehaviour {
	public GameObject c1, c2, c3, label1, label2, label3, changebg;
	
	void Clickdone(GameObject clicker)
	{
		changebg.SetActive(true);
		if (clicker == c1)
		{
			commandclicked = 1;
			label1.SetActive(true);
			label2.SetActive(false);
			label3.SetActive(false);
		}
		if (clicker == c2)
		{
			commandclicked = 2;
			label2.SetActive(true);
			label1.SetActive(false);
			label3.SetActive(false);
		}
		if (clicker == c3)
		{
			commandclicked = 3;
			label3.SetActive(true);
			label1.SetActive(false);
			label2.SetActive(false);
		}
		
		print ("button clicked" + commandclicked);
	}
	
	static int commandclicked;
}
