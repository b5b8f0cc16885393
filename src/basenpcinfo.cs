/*
 * When Awake runs, an empty NPC name falls back to the GameObject's name.
 */
using UnityEngine;
 public class basenpcinfo : MonoBehaviour {
	public Texture txpcportrait;
	public string snpcbasedescript;

	public string snpccombatdescript1;
	public string snpccombatdescript2;
	public string snpcname;



	void Awake(){
		if(snpcname == string.Empty)
		{
			snpcname = gameObject.name;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
