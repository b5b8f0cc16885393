using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Shows short speech bubbles for trigger areas. Slots are shared by index across tbarkchars,
/// ibarkindex and ibarkonce.
/// </summary>
public class barkmaster : MonoBehaviour
{
	public Transform[] tbarkchars = new Transform[5] {  null, null, null, null, null  };   


	public int[] ibarkindex = new int[5]  { 0, 0, 0, 0, 0 };
	public int[] ibarkonce = new int[5]  { 0, 0, 0, 0, 0 };

	/// <summary>
	/// Each ibarks entry must be a valid slot index, 0 to 4.
	/// </summary>
	public void bark(int[] ibarks, Transform tcharacter)
	{
		for (int i = 0; i < ibarks.Length; i++)  
		{
			

			// PC slot: barks only when the entering character is that PC.
			if (tbarkchars [ibarks [i]] && tbarkchars [ibarks [i]].gameObject.tag == "PC" && ibarkonce [ibarks [i]] < 2 && tbarkchars [ibarks [i]] == tcharacter) {   //if we are a PC and we've barked less than twice
				// Each bark adds to the count, so a slot barks twice at most.
				ibarkonce [ibarks [i]] = ibarkonce [ibarks [i]] + 1;  //add count
                    print ("PC BARKING NOWWWWWWWWWWWWWWWWWWWWWWWWWWW: " + tcharacter.name);
				dialoguehud hudscript = tcharacter.GetComponent<dialoguehud> ();  //get hud from tag

				objecttooltip hudlocscript = hudscript.omyhud.GetComponent<objecttooltip> ();  //get hud from tag

				string barkto2 = Localization.Get (ibarkindex [ibarks [i]].ToString ());  //look up bark text from index array

				hudlocscript.showbaloon (barkto2);   //show bark balloon
				StartCoroutine (clearcount (hudlocscript));   //clear bark balloon
				break;  //bark only once 

			}

			// An empty slot barks over whoever entered the trigger.
			if(!tbarkchars[ibarks[i]]  && ibarkonce[ibarks[i]] < 2)  //if the PC barker is not set
			{
					ibarkonce [ibarks [i]] = ibarkonce [ibarks [i]] + 1;  //add count
					print ("PC BARKING NOWWWWWWWWWWWWWWWWWWWWWWWWWWW: " + tcharacter.name);
                    dialoguehud hudscript = tcharacter.GetComponent<dialoguehud> ();  //get hud from tag

                    objecttooltip hudlocscript = hudscript.omyhud.GetComponent<objecttooltip> ();  //get hud from tag

					string barkto = Localization.Get (ibarkindex [ibarks [i]].ToString ());  //look up bark text from index array

					hudlocscript.showbaloon (barkto);   //show bark balloon
					StartCoroutine (clearcount (hudlocscript));   //clear bark balloon
				break;  //bark only once 

			}
			// NPC slot: the NPC speaks instead of the one who entered, and there is no break, so
			// several NPCs can bark in one call.
			if (tbarkchars [ibarks [i]] && tbarkchars [ibarks [i]].gameObject.tag != "PC" && ibarkonce [ibarks [i]] < 2) {   //if we are not the PC and we've barked less than twice
				ibarkonce [ibarks [i]] = ibarkonce [ibarks [i]] + 1;  //add count
				print ("NPC BARKING NOWWWWW");

                    Transform tnpc = tbarkchars[ibarks[i]]; // This is the character that the target of the dialogue will be set to
                    dialoguehud hudscript = tnpc.GetComponent<dialoguehud> ();  //get hud from tag

				objecttooltip hudlocscript = hudscript.omyhud.GetComponent<objecttooltip> ();  //get hud from tag

				string barkt = Localization.Get (ibarkindex [ibarks [i]].ToString ());  //look up bark text from index array

				hudlocscript.showbaloon (barkt);   //show bark balloon
                    StartCoroutine (clearcount (hudlocscript));   //clear bark balloon

			}

		}

	}
	/// <summary>
	/// Hides the balloon two seconds after it is shown.
	/// </summary>
	public IEnumerator clearcount(objecttooltip hudlocscript)
	{
		yield return new WaitForSeconds (2);
			 
		hudlocscript.clearbaloon (false);
	}
}
