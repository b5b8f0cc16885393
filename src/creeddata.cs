/*
 * Holds the creed check, stat and value arrays, and caches the game object's name in Start so that
 * firecreed can log it.
 */
using UnityEngine;

public class creeddata : MonoBehaviour {

    private string screedname;
    public string screedquote;
    public int[] icreedchecks = new int[5];
    public int[] icreedstats = new int[5];
    public int[] icreedvalues = new int[5];

    // Use this for initialization
    void Start ()
    {
        screedname = gameObject.name;
    }

    public void firecreed()
    {
        print("THIS CREED IS FIRING RIGHT FWEAKING NAOWWW " + screedname);
    }
}
