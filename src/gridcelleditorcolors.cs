using UnityEngine;
using System.Collections;
/// <summary>
/// Runs in the editor so each cell can be recoloured while the map is being edited.
/// </summary>
[ExecuteInEditMode]
public class gridcelleditorcolors : MonoBehaviour {
	private combatgridmain maingridscript;
	public int icoord1;
	public int icoord2;//the coordinates place in grid data
	private Gamelogic.Grids.PointyHexPoint thispoint;

	void Awake () {//within editor needs the main scrip to color this object properly
		StartCoroutine(setuploop());
	}
	/// <summary>
	/// In play mode the cell is cleared in grid data and this component removes itself, so the
	/// colouring never runs in game.
	/// </summary>
	void Start () {//destroy this code while in play mode and clear the grid
		if (Application.isPlaying) {
			maingridscript.editorclearcell(icoord1,icoord2);//call for a clearance of the grid
			Destroy(this);
		}
	}
	/// <summary>
	/// The parent can be missing at first in the editor, so this polls each frame until it exists.
	/// </summary>
	private IEnumerator setuploop() {
		Transform tgridmain = gameObject.transform.parent;
		while (tgridmain == null) {
			yield return null;
			tgridmain = gameObject.transform.parent;
		}
		maingridscript = tgridmain.GetComponent<combatgridmain>();
		whatcoordisthis();
	}
	/// <summary>
	/// The name is parsed as two numbers, for example "(3, 5)" becomes "3 5" and gives 3 and 5. Any
	/// other name format makes int.Parse throw.
	/// </summary>
	public void whatcoordisthis() {//assign this grid to its proper coordinates
		string sfullname = gameObject.name;
		sfullname = sfullname.Replace("(", string.Empty);
		sfullname = sfullname.Replace(")", string.Empty);
		sfullname = sfullname.Replace(",", string.Empty);
		string[] split = sfullname.Split(new char[] {' '});
		icoord1=int.Parse(split[0]);
		icoord2=int.Parse(split[1]);
	}
	void Update () {
		if (!Application.isPlaying && maingridscript != null) {//in editor mode
			maingridscript.editorcolorcell(icoord1,icoord2);
		}
		else if (maingridscript == null && gameObject.transform.parent != null) {
			maingridscript = gameObject.transform.parent.GetComponent<combatgridmain>();
		}
	}
}
