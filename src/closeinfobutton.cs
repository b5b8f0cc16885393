/*
 * Closes infowindow on click and clears walkmaster's over-GUI flag, which hovering sets.
 */
using UnityEngine;

public class closeinfobutton : MonoBehaviour
{
	public GameObject infowindow;
	
	void OnClick()
	{
		walkmaster.bisOvergui = false;
		infowindow.SetActive(false);
	}
	
	void OnHover (bool bisOver)
	{
		walkmaster.bisOvergui = bisOver;
	}
}
