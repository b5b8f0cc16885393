using UnityEngine;

/// <summary>
/// Delays a UITable reposition by one LateUpdate after bhasupdated is cleared.
/// </summary>
public class tablecheck : MonoBehaviour {
	
	// When cleared, the table is repositioned one frame later.
	public bool bhasupdated;

	private bool bmidupdate;
	private UITable thistable; // This is the table that will be checked.
	
	// Use this for initialization
	void Start () {
	
		bhasupdated=true; // Always true at start	
		bmidupdate=false;
		thistable=GetComponent<UITable>();
	}

	void LateUpdate()
	{
		// Table reposition logic.
		if (!bhasupdated){
			// First frame only arms bmidupdate; the second frame repositions, giving the table's
			// children a frame to settle.
			if (bmidupdate)
			{
				thistable.Reposition();
				bhasupdated=true;
				bmidupdate=false;
			}
			else
			{
				bmidupdate=true;
			}
		}
	}
}
