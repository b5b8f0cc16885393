using UnityEngine;
using Gamelogic.Grids;

/// <summary>
/// Editor tool. Ticking bdropnow starts the cell height drop on the grid.
/// </summary>
[ExecuteInEditMode]
public class griddrop : MonoBehaviour
{
	private combatgridmain maingridscript;
	public bool bdropnow;//whether to start the drop now
	[HideInInspector]
	public bool bisdropping;//whether the drop is in progress


	void Awake() {
		maingridscript = GetComponent<combatgridmain>();
	}
	/// <summary>
	/// In play mode the tool removes itself, so a drop never runs in game.
	/// </summary>
	void Start () {
		if (Application.isPlaying) {
			Destroy(this);
		}
	}

	void Update () {
		if (!Application.isPlaying) {
			if (bdropnow) {
				// bisdropping stops a second drop from starting while bdropnow stays ticked.
				if (!bisdropping) {
					print ("dropping nowwwww?????");
					bisdropping = true;
					maingridscript.startsetcellheight(this);
				}
			}
		}
	}
}
