using UnityEngine;

[CreateAssetMenuAttribute(fileName = "Class", menuName = "OnePath/Character/Class", order = 1)]
public class combatclass:ScriptableObject {
	//this will store a class and its booster so that booster dont have to be re+enterd in future to make new subclases

	public string classname;

	public cclass classval;

	public string classdescriptionshort;
	public string classdescription;

	public Sprite classsprite;
	public Texture classtexture;

	public combatbooster classbooster;

	/// <summary>
	/// An unnamed class falls back to the asset name, so the display name is never empty for a
	/// freshly made asset.
	/// </summary>
	void OnEnable(){
		if (classname == string.Empty){
			classname = name;
		}
	}
}
