using UnityEngine;

/// <summary>
/// Animator objects can begin hidden. The objective then plays their "Go" animation.
/// </summary>
public class objectivegameobjectgo : objectiveevent // Put this on animator objects
{
	private Animator anim;
	public bool bstartactive;
	// Use this for initialization
	void Awake ()
	{
		anim = GetComponent<Animator>(); // get the anim
		if (!bstartactive)
		{
			// This runs in Awake, so the object is disabled before other components start.
			gameObject.SetActive(false); // set inactive
		}
	}
	
	public override void objectiveeventgo ()
	{
		anim.SetBool("Go",true);
	}
}
