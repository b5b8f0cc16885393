/*
 * Base asset for powers. It holds a display name, texts and icons, copies the asset name into an
 * empty sname when enabled, and leaves powerinfo to subclasses.
 */
using UnityEngine;

public class combatpower : ScriptableObject 
{
	[HideInInspector]
	public string sname;
	[HideInInspector]
	public string sshortdesc;
	[HideInInspector]
	public string sflavquote;
	public Texture txicon;
	public Sprite spriteicon;
	public int BarkCode = 101;

	void OnEnable()
	{
		if (sname==string.Empty) 
		{
			sname=name;
		}
	}
	
	public virtual string powerinfo()
	{
		Debug.Log ("ERROR: subtype should be firing instead!<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
		return null;
	}
}
