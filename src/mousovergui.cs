/*
 * Reports hover over this widget by copying it into the static walkmaster.bisOvergui flag.
 */
using UnityEngine;

public class mousovergui : MonoBehaviour
{	
	void OnHover(bool bisOver)
	{
		walkmaster.bisOvergui = bisOver;
	}
}
