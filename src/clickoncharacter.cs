/*
 * Routes hover and click on a character to the universalgui on the object named U1. A click
 * selects it as a PC when its tag is PC, and as an NPC otherwise.
 */
using UnityEngine;

public class clickoncharacter : MonoBehaviour
{
	
	walkmaster walkscript;
	universalgui guiscript;
	bool bispc;
	public basecharacterinfo characterscript;
	
	void Awake()
	{
			GameObject optionals = GameObject.Find("U1");
			walkscript = optionals.GetComponent<walkmaster>();
			guiscript = optionals.GetComponent<universalgui>();
			if (gameObject.tag == "PC")
			{
			bispc = true;
			}
	}
	
	public void OnHovering(bool bisover)
	{
		guiscript.hovercharacter(gameObject, bisover);
	}
	
	
	
	public void OnClicking()
	{
		if (bispc == true)
		{
			guiscript.selectpc(gameObject);
		}
		else
		{
			guiscript.selectnpc(gameObject);
		}
	}

}
