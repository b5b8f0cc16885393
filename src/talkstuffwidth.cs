using UnityEngine;

public class talkstuffwidth : MonoBehaviour {

	// Used this to scale a UIWidget based on screen res.
	
	// Use this for initialization
	void Start () {
	
		// <size>
		// this function sets the width of the dialogue box from the screen width
		UIWidget thiswidget = GetComponent<UIWidget>(); // We don't convert this to variables since it won't do any good
	
		// Despite the name this holds the screen width. Example: 1650 pixels wide gives 1000
		// before pixel adjustment.
		int screenheight = Screen.width;

		double widthraw = (screenheight/1.65);
		float pixeladjust = UIRoot.GetPixelSizeAdjustment(gameObject);
		// Converts screen pixels into the UIRoot's virtual units so the box matches on any
		// resolution.
		widthraw*=pixeladjust;
		
		thiswidget.width = System.Convert.ToInt32(widthraw);
		// </size>
	}
}
