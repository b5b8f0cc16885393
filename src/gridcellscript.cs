using UnityEngine;

/// <summary>
/// One hex cell. It knows its coordinates, who stands in it, and its zone, objective and bane
/// links.
/// </summary>
public class gridcellscript : MonoBehaviour {
	public Gridtypes gridtype;//the affect the cell has on character movement, default means the cell is a normal one
	
	public float fgridheight;//the terrain height of this grid, this value is used to raise the actual height of the cell object to match the nearest terrain height
	public int icoord1;//coordinate 1 of this cell
	public int icoord2;//coordinate 2 of this cell
	
	public charactercombatmovement whosingrid;
	public combatgridmain maingridscript;//the script from the parent gameobject
	private Renderer thisrend;//the renderer of this object/script
	
	
	public combatzonescript hexzone;
	public combatzonemaster zonemaster;
	
	public GameObject ozoneparticle;
	
	public combatobjective hexobjective;
	public combatbane wallcrashbane;
	
	public bool bishightlighed;//whether combat controls highlighted this space
	
	void Awake () {
		// The cell must be a child of an object with combatgridmain, and its renderer sits on
		// itself or a child.
		maingridscript = gameObject.transform.parent.GetComponent<combatgridmain>();
		thisrend = GetComponentInChildren<Renderer>();
		thisrend.receiveShadows=true;
		whatcoordisthis();
	}
	/// <summary>
	/// Coordinates come only from the object name, for example "(3, 5)" gives 3 and 5. Renaming a
	/// cell changes or breaks them.
	/// </summary>
	void whatcoordisthis() {//assign this grid to its proper coordinates
		string sfullname = gameObject.name;
		sfullname = sfullname.Replace("(", string.Empty);
		sfullname = sfullname.Replace(")", string.Empty);
		sfullname = sfullname.Replace(",", string.Empty);
		string[] split = sfullname.Split(new char[] {' '});
		icoord1=int.Parse(split[0]);
		icoord2=int.Parse(split[1]);
	}

	public void OnHovering(bool bisover) {
		// The static flag limits input to when combat has control.
		if (combatmaster.bcombatcontrolson) {//control manager passed control to combat only

		}
	}
	public void OnClicking() {
		if (combatmaster.bcombatcontrolson) {//control manager passed control to combat only

		}
	}
	
	
	public void occupygrid(charactercombatmovement thischar) {
		whosingrid = thischar;
	}
	/// <summary>
	/// Clearing the occupant also tells the main grid, so its record of home cells stays in step
	/// with this cell.
	/// </summary>
	public void cleargrid() {
		whosingrid = null;
		maingridscript.clearhomegrid(icoord1, icoord2, this);
	}
}
