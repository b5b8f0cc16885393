using UnityEngine;

/// <summary>
/// NGUI tooltip with a name label and a picture under "Container".
/// </summary>
public class objecttooltip : MonoBehaviour
{
	public string sdefaltdescription;
	public Texture tdefaulttexture;
	
	private Transform tnamelabel;
	private Transform tpicture;
	private GameObject ocontainer;
	
	private UILabel description;
	private UITexture portrait;
	
	private bool bmousoveredtooltip;
	
	void Start ()
	{
		// set up references to the components
		tnamelabel = gameObject.transform.Find("Container/Name Label").transform;
		tpicture = gameObject.transform.Find("Container/Texture").transform;
		ocontainer = transform.Find("Container").gameObject;
		description = tnamelabel.GetComponent<UILabel>();
		portrait = tpicture.GetComponent<UITexture>();
		
		// set up
		portrait.mainTexture = tdefaulttexture;
		
		// know if the mouse is over the tooltip.
		bmousoveredtooltip = false; 
	}
	
	public void showbaloon (string sstring)
	{
		// A null string means the default text. This also marks the tooltip as hovered, so
		// clearbaloon keeps it open until the mouse leaves.
		if (sstring == null)
		{
			sstring = sdefaltdescription;
			bmousoveredtooltip = true;
		}
		
		description.text = sstring;
		ocontainer.SetActive(true);
		
	}
	
	public void clearbaloon (bool bismouseleaving)
	{
		// if we can move without the mouse leaving the trigger, perhaps skip the bail condition.
		if (!bmousoveredtooltip || bismouseleaving)
		{
			ocontainer.SetActive(false);
			bmousoveredtooltip = false;
		}
	}
}
