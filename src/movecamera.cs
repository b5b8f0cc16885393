/*
 * Pans, zooms and turns a camera rig. Mouse at the screen edge or WASD moves the rig along its own
 * axes, the scroll wheel moves the child camera along its forward axis, and Q/E spin the rig. All
 * of these are blocked while walkmaster.bviewfixed is set. While panning, the rig writes its
 * position to the shared walkmaster focus; otherwise it eases toward that focus.
 */
using UnityEngine;

public class movecamera : MonoBehaviour 
{
	public Vector3 focus;
	public int Boundary = 50; // distance from edge scrolling starts
	public int speed = 25;
	
	private int theScreenWidth;
	private int theScreenHeight;
	private bool bmousescroll = false;
	public float fzoomvalue = -10;
	Transform tcamera;
	private walkmaster walkscript;
	private Vector3 defaultzoom;

	void Start ()
	{
		focus = transform.position;
		// Screen size is read once, so the edge margins keep the size the screen had at start.
		theScreenWidth = Screen.width;
		theScreenHeight = Screen.height;
		// The first child is the camera. Zoom moves only that child, while pan and turn move the
		// rig.
		tcamera = transform.GetChild (0);
		defaultzoom = tcamera.localPosition;

		GameObject gameplayscripts = GameObject.Find ("U1");
		if(gameplayscripts)
		{
			walkscript = gameplayscripts.GetComponent<walkmaster>();
		}
		// Requires an object named U1 whose walkmaster has initialsceneview set.
		transform.rotation = walkscript.initialsceneview.transform.rotation;
		setzoom (fzoomvalue);
	}

	void Update()
	{
		bmousescroll = false;
		// Boundary is in pixels: with 50 on a 1920-wide screen, x above 1870 pans right. speed is
		// in units per second.
		if( Input.mousePosition.x > theScreenWidth - Boundary || Input.GetKey("d") )
		{
			if(!walkmaster.bviewfixed)
			{
				transform.position += transform.right * Time.deltaTime * speed;
				bmousescroll = true;
			}
		}
		if( Input.mousePosition.x < 0 + Boundary || Input.GetKey("a"))
		{
			if(!walkmaster.bviewfixed)
			{
				transform.position -= transform.right * Time.deltaTime * speed;
				bmousescroll = true;
			}
		}
		if( Input.mousePosition.y > theScreenHeight - Boundary || Input.GetKey("w")  )
		{
			if(!walkmaster.bviewfixed)
			{
				transform.position += transform.forward * Time.deltaTime * speed;
				bmousescroll = true;
			}
		}
		if( Input.mousePosition.y < 0 + Boundary || Input.GetKey("s") )
		{
			if(!walkmaster.bviewfixed)
			{
				transform.position -= transform.forward * Time.deltaTime * speed;
				bmousescroll = true;
			}
		}

		if(Input.GetAxis("Mouse ScrollWheel") > 0 && !walkmaster.bviewfixed)
		{
			// Scroll zoom runs at ten times the pan speed (250 units/s at speed 25), scaled by
			// frame time rather than by wheel amount.
			tcamera.position += tcamera.forward * Time.deltaTime * speed*10;
		}
		if(Input.GetAxis("Mouse ScrollWheel") < 0 && !walkmaster.bviewfixed)
		{
			tcamera.position -= tcamera.forward * Time.deltaTime * speed*10;
		}

		if(Input.GetKey(KeyCode.Q) && !walkmaster.bviewfixed)
		{
			transform.Rotate(Vector3.up, Time.deltaTime* speed *10);
		}

		if(Input.GetKey(KeyCode.E) && !walkmaster.bviewfixed)
		{
			transform.Rotate(Vector3.down, Time.deltaTime* speed *10);
		}

		if(bmousescroll)
		{
			walkmaster.vfocus = transform.position;
		}
		else
		{
			focus = walkmaster.vfocus;
			float smooth = 0.1f;
			// Covers 10% of the remaining gap each frame, so 10 units becomes 9, then 8.1. The
			// easing speed therefore depends on frame rate.
			transform.position = Vector3.Lerp(transform.position, focus, smooth);
		}
	}

	/// <summary>
	/// Moves the camera by fzoomlevel along its forward axis (a negative value pulls it back) and
	/// stores the new local position as the point resetzoom returns to.
	/// </summary>
	public void setzoom(float fzoomlevel)
	{
		tcamera.position += tcamera.forward * fzoomlevel;
		defaultzoom = tcamera.localPosition;
	}

	public void resetzoom()
	{
		tcamera.localPosition = defaultzoom;
	}
}
