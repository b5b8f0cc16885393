/*
 * Drives a trap's animation. Start reads from the grid cell on the same object whether the trap is
 * blocked from springing, and trapgo fires Jammed or Sprung, then Retract if asked.
 */
using UnityEngine;

public class Trapfire : MonoBehaviour
{
    public Transform thistrap;
    public Transform traptarget;
    public Transform jamtarget;
    gridcellscript thisgrid;
    Animator anim;
    [HideInInspector]
    public bool btrapjammed;
    [HideInInspector]
    public bool bblockfromspring;
    // Use this for initialization
    void Start()
    {
        // The Animator is taken from the trap model thistrap, not from this object.
        anim = thistrap.GetComponent<Animator>();
        thisgrid = GetComponent<gridcellscript>();
        bblockfromspring = thisgrid.hexzone.btrapblockfromspring;
    }

    public void trapgo(bool bjam, bool bretract)
    {
        if (bjam)
        {
            btrapjammed = true;
            anim.SetTrigger("Jammed");
        }
        else
        {
            anim.SetTrigger("Sprung");
        }
        if (bretract)
        {
            anim.SetTrigger("Retract");
        }
    }
}
