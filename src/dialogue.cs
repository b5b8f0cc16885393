using UnityEngine;

/// <summary>
/// Text-driven loader. Nodes are split on "node_" and lines on newlines, and each line runs every
/// command name it contains by reflection.
/// </summary>
public class dialogue : MonoBehaviour
{

    //very first version of the dialogue plugin.
    public TextAsset testtext;
    public TextAsset textcommandlist;
    private string steststring;
    private string snode;
    private string scommandstring;
    private bool bnpcheckfail; // if a check of npc fails the line does not show up, and the bend is dead
    bool bpcccheckfail; // if a check of pcc fails the line still shows up, but it is greyed off. This value after greying kills the remainder of node
    bool bnpclineset; // this trigger set after the first npc dialogue occurs


    //link the text objects in the inspector
    public GameObject ooldpcreplylabel;
    public GameObject onpcspeaklabel;
    public GameObject opcreplylabel1;
    public GameObject opcreplylabel2;
    public GameObject opcreplylabel3;
    public static int ipcreplycount;

    public bool bisvampire;
    public bool bistemplar;
    public bool bisvampireslayer;

    /// <summary>
    /// Splits on Windows and Unix line endings alike.
    /// </summary>
    private string[] sbreaks = new string[] { "\r\n", "\n" };
    private string[] sheaders = new string[] { "node_" };

    /// <summary>
    /// Replaces "pc_name" in output lines.
    /// </summary>
    public string spcname = "GORDO BUMBLEHERO";
    /// <summary>
    /// Each name must match a public method taking (string, int), or the lookup returns null and
    /// Invoke throws. Names that are substrings of others fire both.
    /// </summary>
    public string[] scommands = new string[20];

    /// <summary>
    /// CopyTo throws if the file holds more than 14 nodes.
    /// </summary>
    private string[] scurrentnodes = new string[14];

	// Use this for initialization
	void Start ()
    {
        ipcreplycount = 0;
        loaddialogue(0, string.Empty);
    }
	
    public void  loaddialogue (int inode, string soldtalk)
    {
        // Hide all three reply buttons, and pcc_c re-enables one per reply line.
        opcreplylabel1.transform.parent.gameObject.SetActive(false);
        opcreplylabel2.transform.parent.gameObject.SetActive(false);
        opcreplylabel3.transform.parent.gameObject.SetActive(false);

        //load the text
        steststring = testtext.text;
        //make an array of the text using node headers on the dialogue designator
        string[] snodes = steststring.Split(sheaders, System.StringSplitOptions.RemoveEmptyEntries);
        snodes.CopyTo(scurrentnodes, 0);
        
        print ("Length of node array is: " + snodes.Length);
        //reset the npc check on loading a new node (fail denotes that the check will fail when the PC says the stats have passed)
        bnpclineset = false;
        bnpcheckfail = false;
        bpcccheckfail = false;
        ipcreplycount = 0;

        //make the old PC speech reply show up as a node
        UILabel ooldpctext = ooldpcreplylabel.GetComponent<UILabel>();
        ooldpctext.text = "[A9A9A9]" + soldtalk;

        loadnode(snodes, inode);
    }

    void loadnode(string[] snodes, int inode)
    {
        print("NEW NODE");
        // inode indexes the split array directly, so an out-of-range node throws.
        snode = snodes[inode];
        
        string[] slines = snode.Split(sbreaks, System.StringSplitOptions.RemoveEmptyEntries);

        //process each line bitty for commands
        for (int i = 0; i < slines.Length; i++)
        {
            dialoguecommands(slines[i], i);
        }
    }

    void dialoguecommands(string sline, int iline)
    {
        print("NEW LINE: " + sline + " " + scommands[0]);

        //each line of text (not node) check for commands and fire them off accordingly
        for (int i = 0; i < scommands.Length; i++)
        {
            bool bcommandslot = sline.Contains(scommands[i]);
            if (bcommandslot)
            {
                print("iteration: " + i + " FIRING THIS FUNCTION hopefully?: " + scommands[i] + " FAIL DEFAULT: " + scommands[1]);

                object[] parametersArray = new object[] { sline, iline };
                System.Type thisType = this.GetType();
                // GetMethod finds public methods only, so command handlers must stay public.
                System.Reflection.MethodInfo theMethod = thisType.GetMethod(scommands[i]);
                theMethod.Invoke(this, parametersArray);
            }
        }
    }

    public void npc_c(string sline, int iline)
    {
        print("npc function firing!!");
        string sdialogueout = cleanupdiag(sline);

        //failing the npc check at some point in their text moves the PC to the fail line and kills the stream of demerits
        if (!bnpcheckfail && !bnpclineset)
        {
            bnpclineset = true;
            npctalk(sdialogueout);
        }
    }

    private void npctalk(string stalk)
    {
        UILabel onpc2 = onpcspeaklabel.GetComponent<UILabel>();
        onpc2.text = stalk;

    }

    public void pcc_c(string sline, int iline)
    {
        print("pcc function firing!!' sline is: " + sline + " REPLY COUNT IS: " + ipcreplycount);
        string sdialogueout = cleanupdiag(sline);
        //greyout conditional
        if (bpcccheckfail)
        {
           sdialogueout = "[A9A9A9]" + sdialogueout + "LINE GREYED OUT!!";
        }

        // Only three reply slots exist. A fourth reply line is counted but not shown.
        if (ipcreplycount == 0)
        {
            opcreplylabel1.transform.parent.gameObject.SetActive(true);
            UILabel opcreply1 = opcreplylabel1.GetComponent<UILabel>();
            opcreply1.text = sdialogueout;
            convobutton convobutton1 = opcreplylabel1.transform.parent.GetComponent<convobutton>();
            convobutton1.spost = sdialogueout;
        }

        if (ipcreplycount == 1)
        {
            opcreplylabel2.transform.parent.gameObject.SetActive(true);
            UILabel opcreply2 = opcreplylabel2.GetComponent<UILabel>();
            opcreply2.text = sdialogueout;
            convobutton convobutton2 = opcreplylabel2.transform.parent.GetComponent<convobutton>();
            convobutton2.spost = sdialogueout;
        }

        if (ipcreplycount == 2)
        {
            opcreplylabel3.transform.parent.gameObject.SetActive(true);
            UILabel opcreply3 = opcreplylabel3.GetComponent<UILabel>();
            opcreply3.text = sdialogueout;
            convobutton convobutton3 = opcreplylabel3.transform.parent.GetComponent<convobutton>();
            convobutton3.spost = sdialogueout;
        }
        // reply_npc reads this count after increment, so a reply_npc line must come after its pcc
        // line.
        ipcreplycount += 1;
    }

    public void reply_pcc(string sline, int iline)
    {
        int iindex = sline.IndexOf("reply_pcc");
        // 9 is the length of "reply_pcc". The node number is the rest of the line, and a failed
        // parse gives node 0.
        iindex += 9; //chomps off the string command
        string srawnum;
        if (sline.Length < iindex + 1)
        {
            srawnum = string.Empty;
        }
        else
        {
            srawnum = sline.Substring(iindex);
        }
        int inodeupdate;

        int.TryParse(srawnum, out inodeupdate);

        // Jumps from the node cached in scurrentnodes, not a fresh load.
        loadnode(scurrentnodes, inodeupdate);
    }

    public void reply_npc(string sline, int iline)
    {
        print("NPC reply function firing!! line number: " + iline + " String: " + sline);
        int iindex = sline.IndexOf("reply_npc");
        iindex += 9; //chomps off the string command
        string srawnum;
        if (sline.Length < iindex +1)
        {
            srawnum = string.Empty;
        }
        else
        {
            srawnum = sline.Substring(iindex);
        }
        int inodeupdate;

        int.TryParse(srawnum, out inodeupdate);

        //update the convobutton to that node

        if (ipcreplycount == 1)
        {
            convobutton convobutton1 = opcreplylabel1.transform.parent.GetComponent<convobutton>();
            convobutton1.inode = inodeupdate;
        }

        if (ipcreplycount == 2)
        {
            convobutton convobutton2 = opcreplylabel2.transform.parent.GetComponent<convobutton>();
            convobutton2.inode = inodeupdate;
        }

        if (ipcreplycount == 3)
        {
            convobutton convobutton3 = opcreplylabel3.transform.parent.GetComponent<convobutton>();
            convobutton3.inode = inodeupdate;
        }
    }

    public void check_npc(string sline, int iline)
    {
        //find the space then read out the arguments in between
        int ivarnameindex = sline.IndexOf("check_npc");
        // 10 skips "check_npc" plus one space, for example "check_npc gold 5" gives "gold".
        ivarnameindex = Mathf.Min(ivarnameindex + 10, sline.Length); //chomps off the string command for var

        int ivarendindex = sline.IndexOf(' ', ivarnameindex); //so we find the space - should be a space between name and value

        print ("VALUE FOR THE NUMBER CHECK: " + ivarendindex);
        // With no following space, the name runs to the end of the line.
        if (ivarendindex > 0)
        {
            ivarendindex -= ivarnameindex;
        }
        else
        {
            ivarendindex = sline.Length - ivarnameindex; //so that includes the whole rest of the line
        }

        print("VALUES FOR THE STRING: " + sline);
        string svarcheck = sline.Substring(ivarnameindex, ivarendindex);

        print("THIS IS A CHECK VARIABLE RIGHT HEEEERE>>>>>>>>>>>>>>>>>>" + svarcheck);

        bool bcheck = bisfailedcheck(svarcheck);

        ischeckfailnpc(bcheck);
    }

    public void check_pcc(string sline, int iline)
    {
        string svarcheck = sline;

        bool bcheck = bisfailedcheck(svarcheck);

        ischeckfailpcc(bcheck);
    }

    public bool bisfailedcheck(string svalue)
    {
        return false;
    }

    void ischeckfailpcc(bool bisfail)
    {
        // Each check sets its own failure flag, which latches until the next load.
        if (!bpcccheckfail)
        {
            bpcccheckfail = bisfail;
        }
    }

    void ischeckfailnpc(bool bisfail)
    {
        if (!bnpcheckfail)
        {
            bnpcheckfail = bisfail;
        }
    }

    public void intro_c(string sline, int iline)
    {
        print("intro function firing!! line number: " + iline + " String: " + sline);
    }

    public void creed_c(string sline, int iline)
    {
        print("creed function firing!! line number: " + iline + " String: " + sline);
    }

    public void end_pcc(string sline, int iline)
    {
        print("end function firing!! line number: " + iline + " String: " + sline);
    }
    public void end_npc(string sline, int iline)
    {
        print("end function firing!! line number: " + iline + " String: " + sline);
    }

    public void pic_pcc(string sline, int iline)
    {
        print("pc pic function firing!! line number: " + iline + " String: " + sline);
    }

    public void pic_npc(string sline, int iline)
    {
        print("npc pic function firing!! line number: " + iline + " String: " + sline);
    }

    public void combat_npc(string sline, int iline)
    {
        print("npc combat function firing!! line number: " + iline + " String: " + sline);
    }
    public void combat_pcc(string sline, int iline)
    {
        print("pc  function firing!! line number: " + iline + " String: " + sline);
    }
    // string cleanup
    //this removes all the commands from the string output.
    public string cleanupdiag(string sline)
    {
        sline = sline.Replace("pc_name", spcname);
        for (int i = 0; i < scommands.Length; i++)
        {
            bool bcommandslot = sline.Contains(scommands[i]);
            if (bcommandslot)
            {
                sline = sline.Replace(scommands[i], string.Empty).Trim();
            }
        }
        return sline;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
