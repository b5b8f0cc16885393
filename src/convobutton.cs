using UnityEngine;

/// <summary>
/// One PC reply button. It holds the target node, knack choices and bias markers for that reply.
/// </summary>
public class convobutton : MonoBehaviour {

    //object animation & argument associated with this node
    public GameObject ocontrol;
    private walkmaster walkscript;
    private statemachinedialogue diagscript;
    private intrigueevents intriguescript;
    //node number that this reply takes us to
    public int inode;
    public string spost;
    public bool bisgreyedout;
    public bool bisknack; //this button represents a knack
    private bool bisknackpicked; //the player has picked a knack for this reply
    private PlayMakerFSM masterFSM; //PM fsm for the conversation master
    //stock text for this reply
    public string sbasetext;
    public bool bcurrentbias; //if the pc node has a bias tag, this is the value of that bias
    public bool bbasebias; //the stock bias of this pc node, if it has one
    public bool bbasebiasrevealed; //is the bias revealed at the start of the scene. EG: knacks might reveal biases;
    public int ibaseseqence; //the stock bias sequence value of this pc node, if it has one
    public int icurrentsequence; //the bias sequence value currently applied to the player node
    public int ibasebiastagref; // the stock guid ref for the bias - if sequence break then this is the key used to find the bias correct in the dictionary
    private int icurrentbiaskeyref; //the key ref if the biases guid is revealed
    private UILabel pcreplylabel; //the text of the pc reply
    public knackdata currentknack; //if this is a knack, the node currently firing off
    public knackdata showknack;  //the choice of knack on the node if there are multiple
    public bool bisimpactrevealed;
    public creeddata creedscript;
    public int icurrentknack; //the position of the knack on the node if there are multiple
    private int inumberofknacks;
    public int isecondtarget;
    public string ssecondtarget;
    public string sself;
    public Texture txconvotexture;
    public UIToggle mousovertoggle; //the toggle that controls the tweens for this window
    public UITable tablescript;
    public UIWidget thiswidget; //the anchor control of the botton of this window
    public Transform tlabelswidget; //the anchor target vector postion if it is a regular reply
    public Transform tknackwidget; //the anchor target vector if the node has a knack attached
    //the current button being hovered over
    public static GameObject ocurrentconvobutton;
    private bool breadytoclick;
    public intriguetechnique[] techscripts = new intriguetechnique[5];
    public knackbutton[] knackbuttons = new knackbutton[5];
    public UILabel[] knackbuttonlabels = new UILabel[5];
    /// <summary>
    /// The five-slot arrays are indexed by knack slot and match the fixed loop in convobuttonsetup.
    /// </summary>
    public bool[] bbiasrevealed = new bool[5];
    public bool[] bbias = new bool[5];
    private int[] iknacksequences = new int[5];
    private bool[] bhasknackgotalttext = new bool[5];
    private string[] sknacksalttext = new string[5];
    //this is set in the prefab
    public int[] ibiastagrefs = new int[5];


    // Use this for initialization
    void Awake () //setup for first appearance (ie awake doesnt reset on unity disable)
    {
        // Found by scene name, so the control object must exist before this button wakes.
        ocontrol = GameObject.Find("A2 WalkTalkMaster");
        diagscript = ocontrol.GetComponent<statemachinedialogue>();
        intriguescript = ocontrol.GetComponent<intrigueevents>();
        Transform pctext = gameObject.transform.Find("Reply Table/Reply Label");
        pcreplylabel = pctext.GetComponent<UILabel>();
        // Default anchor fits a plain reply. getaknack switches it to the taller knack layout.
        thiswidget.bottomAnchor.target = tlabelswidget;
        thiswidget.ResetAnchors();
        bisknack = false;
        breadytoclick = true;
        bisknackpicked = false;
        bisgreyedout = false;
        isecondtarget = 0;
        mousovertoggle.optionCanBeNone = true;
        icurrentbiaskeyref = 0;

    }

    /// <summary>
    /// Call before each reuse. It clears the knack and bias state left from the last reply.
    /// </summary>
    public void convobuttonsetup()
    {
        // Reads a static conversation object, so a conversation must already be running.
        masterFSM = statemachinedialogue.oconversation.GetComponent<PlayMakerFSM>();
        thiswidget.bottomAnchor.target = tlabelswidget;
        thiswidget.ResetAnchors();
        bisknack = false;
        bisknackpicked = false;
        bisgreyedout = false;
        txconvotexture = null ;
        mousovertoggle.value = false;
        breadytoclick = true;
        isecondtarget = 0;

        bbasebias = false;
        bbasebiasrevealed = false;
        for (int i=0;i<5;i++)
        {
            bbiasrevealed[i] = false;
            bbias[i] = false;
            bhasknackgotalttext[i] = false;

        }

        icurrentbiaskeyref = 0;

    }

    /// <summary>
    /// iknackcount is the slot index, so it must be below 5. inumberofknacks keeps the last index
    /// given, not a count.
    /// </summary>
    public void getaknack(intriguetechnique techscript, int iknackcount, bool bknackhasalt, string smodtagline, bool bknacksbias, bool bisbiasrevealed, int ithisknacksbiasref, int ithisknackssequence)
    {
        bool btempbias = false;
        bool btemprevealed = false;
        techscripts[iknackcount] = techscript;
        inumberofknacks = iknackcount;

        //this (re) sets the size of the button to fit the thing
        thiswidget.bottomAnchor.target = tknackwidget;
        thiswidget.ResetAnchors();

        bisknack = true;

        bhasknackgotalttext[iknackcount] = bknackhasalt;
        // Alt text and bias are stored only for knacks that have alt text. Other slots keep the
        // values from earlier in this conversation.
        if (bknackhasalt)
        {
            sknacksalttext[iknackcount] = smodtagline;
            bbias[iknackcount] = bknacksbias;
            bbiasrevealed[iknackcount] = bisbiasrevealed;
            ibiastagrefs[iknackcount] = ithisknacksbiasref;
            iknacksequences[iknackcount] = ithisknackssequence;
        }

        if (bknackhasalt)
        {
            btempbias = bknacksbias;
            btemprevealed = bisbiasrevealed;
        }
        else
        {
            btempbias = bbasebias;
            btemprevealed = bbasebiasrevealed;
        }

        //eg a charm knack spells out you get a +1 to talk to open doors
        diagscript.knackpreview(techscript, gameObject, btempbias, btemprevealed);
    }

    public void getatexture(Texture txnew)
    {
        txconvotexture = txnew;
    }

    void OnHover(bool bisOver)
    {
        //if walking, then going from false to true will show the tooltip (if any)
        //if tooltip showing and go from true to false, the tooltip will disappear
        walkmaster.bisOvergui = bisOver;

        // Greyed-out knack buttons show no preview.
        if (bisOver && bisknack && !bisgreyedout)
        {
            //handles the display of what the knack is when first your mouse over the button
            ocurrentconvobutton = this.gameObject;
            intriguescript.fireknack(showknack, isecondtarget, true, bisimpactrevealed, bcurrentbias);
        }

        if (!bisOver && bisknack)
        {
            diagscript.clearintpreviews();
        }
        if (bisOver && !bisknack)
        {
            diagscript.clearintpreviews();
        }

        if (bisOver && !bisgreyedout)
        {
            if (txconvotexture)
            {
                diagscript.pcportrait(txconvotexture);
            }
            else
            {
                diagscript.pcportraitreset();
            }
        }
    }

    void OnPress(bool bisdown)
    {
        if (!bisgreyedout && bisdown)
        {
            // && binds tighter than ||, so a plain reply always fires. A knack fires only once
            // toggled on and not in the tutorial.
            if (mousovertoggle.value && !intriguetutemaster.bisintute|| !bisknack)
            {
                // Echo the chosen reply, greyed out, as the previous line.
                diagscript.oldpclabelscript.text = "[A9A9A9]" + pcreplylabel.text;

                //this actually handles the firing of the attack
                if (bisknackpicked)
                {
                    diagscript.biasreveal(icurrentbiaskeyref, icurrentsequence);
                    intriguescript.fireknack(currentknack, isecondtarget, false, bisimpactrevealed, bcurrentbias);
                }

                // The PlayMaker FSM needs an event named exactly "Choose Reply " followed by the
                // node number.
                masterFSM.Fsm.Event("Choose Reply " + inode);
                //reset the button back to its dynamic hover state
                mousovertoggle.value = false;
                breadytoclick = false; // this stops it doing the on button click double cycle off/on
            }
        }

        // The first press on a knack arms the toggle, and a second press fires it. breadytoclick
        // absorbs the press right after firing.
        if (breadytoclick && bisdown)
        {
            if (bisknack)
            {
                mousovertoggle.value = true;
            }
            else
            {
                // Setting true then false pulses the toggle for plain replies without leaving it
                // on.
                mousovertoggle.value = true;
                mousovertoggle.value = false;
            }
        }
        else
        {
            breadytoclick = true;
        }
    }

    public void thisconvosknack(knackdata newknack, int iknackslot, knackdata knacktoshow)
    {
        currentknack = newknack;
        showknack = knacktoshow;
        icurrentknack = iknackslot;
        bisknackpicked = true;
    }

    public void knackmodpcreply(int iknackslot)
    {
        if (bhasknackgotalttext[iknackslot])
        {
            pcreplylabel.text = sknacksalttext[iknackslot];
        }
        else
        {
            erasetextmods();
        }
    }

    public void erasetextmods()
    {
        pcreplylabel.text = sbasetext;
    }

    /// <summary>
    /// Prefix goes onto the current label text, so call knackmodpcreply first or markers stack up.
    /// </summary>
    public void knackmodbias(int iknackslot)
    {
        if (bhasknackgotalttext[iknackslot])
            {
            if(bbiasrevealed[iknackslot])
                {
                string sbiasoutput = string.Empty;

                if (bbias[iknackslot])
                    {
                    sbiasoutput = "[5656e3](+)[-]";
                }
                else
                {
                    sbiasoutput = "[5656e3](-)[-]";
                }

                pcreplylabel.text = sbiasoutput + pcreplylabel.text;
            }
        }

        // A slot with alt text overrides the bias. Otherwise the base bias is restored.
        if(bhasknackgotalttext[iknackslot])
        {
            bcurrentbias = bbias[iknackslot];
            icurrentbiaskeyref = ibiastagrefs[iknackslot];
            icurrentsequence = iknacksequences[iknackslot];
            bisimpactrevealed = bbiasrevealed[iknackslot];
            return;
        }

        reverttobasebias();
    }

    public void reverttobasebias()
    {
        if (bbasebiasrevealed)
        {
            string sbiasoutput = string.Empty;

            if (bbasebias)
            {
                sbiasoutput = "[5656e3](+)[-]";
            }
            else
            {
                sbiasoutput = "[5656e3](-)[-]";
            }

            // "[5656e3](+)" is an NGUI colour tag that marks a revealed bias, for example.
            pcreplylabel.text = sbiasoutput + pcreplylabel.text;
        }
        bcurrentbias = bbasebias;
        icurrentbiaskeyref = ibasebiastagref;
        icurrentsequence = ibaseseqence;
        bisimpactrevealed = bbasebiasrevealed;
    }

}//end class
