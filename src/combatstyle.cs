using UnityEngine;

/// <summary>
/// This is an individual weapon chassis
/// </summary>
[CreateAssetMenu(fileName = "AttackStyle", menuName = "BraveTix/Character/AttackStyle", order = 3)]
public class combatstyle : ScriptableObject {

    //a portrait for the character for the alert for stand off rolls
    public Sprite spriteportrait;

    /// <summary>
    /// Designer data for one attack style, read by the combat and AI systems.
    /// </summary>
    public string sname; //name of the type
    public string sshortdescript; //a one sentene description for the tool tip
    public string sfulldescript; // a longer one for the character description screen
    public FoeTypes FoeType; //this is the array position for which AI chassis to use from the king.
    public equipmenttype equipment; //this is the array position for the relevant chassis script on the PC or NPC. ie all melee styles will use the psycho script, tanks the tank etc. but with their own settings in the PC
    public int ibaseaggro; //this is either starting aggro for AI or for the enemy for PCs when they're attacking PCs this updates whenver the nearest PCs change for the NPCs
    public int ibaseaccuracy; //this will be a general modifer for the actors accuracy score. So a Flechette User gets a minor to hit bonus, a berserker a huge penalty etc
    public int ibasemeleedefence; //this is the role for the defence as fed into the monkovic models. if players are active it will be continually updated. Same for ranged
    public int ibaserangeddefence;
    public int imovementmod; //this gets fed into the A* path finding grid and will notch up and down from the actors base speed AP cost

    // ALL RESIST DOWN CHECKS ARE ALWAYS A MELEE (OR FAST) ATTACK
    public int ipushresist; //the resist for pushes. Resist downs remove a flat amount of these stats for a monkovic, so pretty bad!
    public int ipullresist; //resist for pulls
    public int itauntresist; //resist for taunts, needs to be high for a creature type like a Kali because it causes their fear vulnerability
    public int ifleeresist; //resist for flees
    public int ihitpoints = 100;
    /// <summary>
    /// Defaults to five attack slots, and unused slots may be null.
    /// </summary>
    public combatpower[] attacks = new combatpower[5];

}
