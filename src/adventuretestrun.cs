/*
 * Test control for the selected PC's animator: Space toggles Run and Return toggles Climb, and
 * entering or leaving a trigger sets the bool named after that collider.
 */
using UnityEngine;

public class adventuretestrun : MonoBehaviour {
    Animator anim;
    bool bspacepress;
    bool beenterpress;
    // Use this for initialization
    void Start() {
        anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space) && adventureguimain.oadvpc == gameObject)
        {
            bspacepress = !bspacepress;
            anim.SetBool("Run", bspacepress);
        }
        if (Input.GetKeyDown(KeyCode.Return) && adventureguimain.oadvpc == gameObject)
        {
            beenterpress = !beenterpress;
            anim.SetBool("Climb", beenterpress);
        }
    }
	void OnTriggerEnter(Collider other)
	{
        
            // The animator needs a bool parameter named like each trigger object the character
            // passes through.
            anim.SetBool(other.name, true);
	}
    void OnTriggerExit(Collider other)
    {

       
            anim.SetBool(other.name, false);
    }
}
