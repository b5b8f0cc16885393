/*
 * Asset defining a movement style: a portrait sprite and texts, plus arrays of moves, combo styles
 * and combo classes.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MoveStyle", menuName = "BraveTix/Character/MoveStyle", order = 2)]
public class movementstyle : ScriptableObject
{
	public Sprite spriteportrait;
	public string sname;
	public string sshortdescript;
	public string sfulldescript;
	
	public combatmove[] moves = new combatmove[5];
	public combatstyle[] combostyles = new combatstyle[4];
	public combatclass[] comboclass = new combatclass[4];
}
