using UnityEngine;

//this script manages the cost of triggering all attacks that trigger off a gameobject
//this is also a generic script for triggering status effects of any item on the board 
public class combatzonemaster : MonoBehaviour
{
    public combatmaster combatscript;
    public charactercombatsheet zoneinitiator;

    public int iduration;
    public bool boneparticle;
    /// <summary>
    /// With boneparticle set, slot 0 is a single shared effect. Otherwise slot i holds the effect
    /// for zonecells[i], so both arrays share indices.
    /// </summary>
    public GameObject[] ozoneparticles = new GameObject[20];
    public int icount;
    public gridcellscript[] zonecells = new gridcellscript[20];

    public bool btrashzonemaster;

    public gridcellscript clearthiscell;

    // Use this for initialization
    void Awake ()
    {
        // Found by scene object name, so renaming that object leaves combatscript null and
        // destroyzone will fail.
        GameObject combatmaster = GameObject.Find("C1 Combat Master");
        
        if(combatmaster)
        {
            combatscript = combatmaster.GetComponent<combatmaster>();
        }
    }
	

    public void destroyzone()
    {
        print(">>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>>destroyzone firing");

        //only need to destroy one item since they all refernce each other
        if (boneparticle && ozoneparticles.Length > 0)
        {
            Object.Destroy(ozoneparticles[0]);
        }

        // Passes false so clearzonecell does not call destroyzone again while this teardown is
        // already running.
        for (int i = 0; i < zonecells.Length; i++)
        {
            if (zonecells[i] != null)
            {
                clearzonecell(false, i, null);
            }
        }

        // Only the first izonemastercount slots are searched, and the slot is nulled rather than
        // compacted.
        for(int i= 0; i < combatscript.izonemastercount; i++)
        {
            if(combatscript.zonemasters[i] == this)
            {
                combatscript.zonemasters[i] = null;
                break;
            }
        }

        Object.Destroy(gameObject);

    }

    //removes the zone from one of its cells. when cleared from a cell, the zone is destroyed once no cells are left
    public void clearzonecell(bool clearfromcell, int icelltoclear, gridcellscript celltoclear)
    {
        // When a cell is given, its index is found by reference. If it is not in the list, the
        // icelltoclear passed in is used unchanged.
        if (clearfromcell)
        {
            for (int i = 0; i < zonecells.Length; i++)
            {
                if (celltoclear == zonecells[i])
                {
                    icelltoclear = i;
                    break;
                }
            }
        }

        if (!boneparticle && ozoneparticles.Length > 0)
        {
            Object.Destroy(ozoneparticles[icelltoclear]);
        }

        Trapfire trapscript = zonecells[icelltoclear].GetComponent<Trapfire>();

        // Trap-blocking zones leave the cell as sprung unless the trap is jammed. This needs a
        // Trapfire component on the cell.
        if (zonecells[icelltoclear].hexzone.btrapblockfromspring && !trapscript.btrapjammed)
        {
            zonecells[icelltoclear].gridtype = Gridtypes.Trapsprung;
        }
        else
        {
            zonecells[icelltoclear].gridtype = Gridtypes.Open;
        }

        zonecells[icelltoclear].hexzone = null;
        zonecells[icelltoclear].ozoneparticle = null;
        zonecells[icelltoclear].zonemaster = null;
        zonecells[icelltoclear] = null;

        // Only per-cell removal checks for an empty zone. destroyzone clears cells with this off
        // to avoid recursion.
        if (clearfromcell)
        {
            bool bcellsleft = false;

            for (int i = 0; i < zonecells.Length; i++)
            {
                if (zonecells[i] != null)
                {
                    bcellsleft = true;
                    break;
                }
            }

            if (!bcellsleft)
            {
                destroyzone();
            }
        }
    }

}
