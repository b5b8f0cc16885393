using UnityEngine;

/// <summary>
/// Per-NPC intrigue data. dialoguehud reads sdescript and txbase from it for the tooltip.
/// </summary>
public class convodeets : MonoBehaviour
{
    //this maintains the quick reference data for each foe and their creed that the PC is speaking to
    //so primarily script controls are here. This is attached to each NPC in the game with the relevant change points to tweak
    //when that npc is in intrigue
    public statemachinedialogue masterscript;

    public string sfullname;
    public string sdescript;
    public string slongdescript;

    public Texture txbase;
    public Transform tpcpos;

    public int iintriguearraypos;

    public intriguebane banescript;

    public string srebuketrigger;
    public intriguebane rebukescript;

}
