/*
 * Holds the conversation data read for objects tagged PC: name, portrait, sound, intro objects,
 * bane slots, and creed and technique slots. Start selects the first creed slot as the current
 * creed.
 */
using UnityEngine;

public class dialoguevalues : MonoBehaviour
{

    public GameObject ocontrol;
    public Texture txbase;
    public string sfullname;
    public intriguetechnique currentcreed;
    public GameObject[] opcintros = new GameObject[5];
    public intriguebane[] banescripts = new intriguebane[5];
    public GameObject ocurrentintro;
    public int icurrentmasterpclistpos;
    public int iintriguearraypos;
    public intriguetechnique[] creedscripts = new intriguetechnique[6];
    public intriguetechnique[] techniquescripts = new intriguetechnique[10];
    public int ibanecount;
    public bool busedcreed;
    public bool bisbanished;
    public Texture tblank;
    public AudioClip abasesound;


    // Use this for initialization
    void Start()
    {
        // If the first slot is empty, currentcreed keeps whatever value the inspector gave it.
        if (creedscripts[0])
        {
            currentcreed = creedscripts[0];
        }
        // No creed has been used yet; using one sets this.
        busedcreed = false;
    }

}
