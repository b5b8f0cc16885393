/*
 * Runs the conversation and intrigue screens. It opens a conversation on a PlayMaker FSM, builds
 * PC reply slots, evaluates condition checks, applies rewards, and drives the intrigue hub's
 * influence nodes, bane slots, portraits and character sheet. Most methods branch on bispreview.
 * While it is true they only build, grey out or suppress reply slots and record check results in
 * the ballpcheckspassed, ballnpcheckspassed and ballnullcheckspassed flags. When it is false they
 * apply effects such as rewards, sequence advancement, gestures, PC moves and node unlocks. For
 * each reply, newreply clears state, pctagalttext and pcknackandcheck fill the modifier and knack
 * arrays, and pcdialogue then activates the next slot and hands those knacks to its convobutton.
 */
using UnityEngine;
using System.Collections;

public class statemachinedialogue : MonoBehaviour {
	/// <summary>
	/// Number of reply slots filled in the current node, used as a 1-based index into
	/// opcreplyslots, oreplies and tpcreplylabels. pcdialogue increments it before use, so index 0
	/// of those arrays is never filled by it. newnode counts it back down to zero.
	/// </summary>
	public static int ipcreplycount = 0;
	/// <summary>
	/// Counts every pcdialogue call since the last newnode, including calls that produce no slot,
	/// and is stored on each button as inode.
	/// </summary>
	public static int ipcnodecount = 0;
	
	/// <summary>
	/// Knacks written into knacksonreply for the current reply. It accumulates across
	/// pcknackandcheck calls until newreply resets it, and the search stops once it reaches 4.
	/// </summary>
	public int iknackcount = 0;
	/// <summary>
	/// Next knackbuttons index that knackpreview fills. It is reset by newreply.
	/// </summary>
	private int iplaceknackcount = 0;
	
	public bool bpccheckfailed = false;
	public bool bisvampire = false;
	public bool bistemplar = false;
	public bool bisvampireslayer = false;
	public bool bfirsttime = false;
	public bool breturn = false;
	
	
	public GameObject otalkbox;
	public GameObject oguianime;
	public GameObject opcreply;
	public GameObject osword;
	public GameObject operson;
	public GameObject ocup;
	public GameObject odialogueparent;
	public GameObject oscrollmaster;
	public GameObject opanelmaster;
	public GameObject odialogueroot; 
	public GameObject ointrigueroot; 
	public GameObject onpcintrigueroot; 
	public GameObject opcintrigueroot; 
	public GameObject oguianimecontainer;
	public GameObject ogameover;
	public Texture txpcdefault;
	
	/// <summary>
	/// Conversation object holding the variabledeets, intriguedetails, convodeets and PlayMakerFSM
	/// components read throughout. convogo sets it.
	/// </summary>
	public static GameObject oconversation;
	/// <summary>
	/// NPC currently addressed. convogo sets it to the conversation object itself, and newnpc swaps
	/// it to an intriguedetails.onpc entry during intrigue.
	/// </summary>
	public static GameObject onpc;
	
	public UILabel oldpclabelscript;
	public UILabel npctalklabelscript;
	public UILabel knackpreviewsummary;
	
	private UILabel npcnamescript;
	private UILabel pcnamescript;
	private UILabel creedlabelscript;
	private UILabel npcinfoscript;
	
	private UILabel npcintriguelabel;
    private UILabel intriguebanelabel;
	private UILabel intriguerebukelabel;
	
	public UIScrollView scrollpanelscript;
	
	
	public UILabel sheettitle;
	
	public Texture tblank;
		
	private UITexture txpcscript;
	private UITexture txnpcscript;
	
	private UITexture npcbanetexture;
	private UITexture npcrebuketexture;
	
	private dialoguevalues pcscript;
	private modAgent pcanimscript;
	private convodeets npcscript;
	private walkmaster walkscript;
	public intriguetechnique currentcreedscript;
	private intriguebaneevents baneeventscript;
	
	/// <summary>
	/// Assigned only in convogo, so newpc's intrigue branch, which sends events to it, needs
	/// convogo to have run first.
	/// </summary>
	private PlayMakerFSM masterFSM;
	
	/// <summary>
	/// Number of live floating value labels stored in oguianimes. It is reset by endguianimes after
	/// they are destroyed.
	/// </summary>
	private int iguianimecount;
	
	/// <summary>
	/// Once a PC check fails this stays false until newreply, and pcdialogue then greys the reply
	/// out instead of hiding it.
	/// </summary>
	public bool ballpcheckspassed = true;
	/// <summary>
	/// Result that dialoguecheck returns. Only checks tagged check_npc lower it, and newnode and
	/// newnpcquote restore it.
	/// </summary>
	public bool ballnpcheckspassed = true;
	/// <summary>
	/// When false, pcdialogue, pcicon, setportrait, secondtarget and pcknackandcheck skip the reply
	/// entirely, so no slot is built.
	/// </summary>
	public bool ballnullcheckspassed = true;
	/// <summary>
	/// True while the FSM is being walked to build choices, false while a chosen reply is being
	/// carried out.
	/// </summary>
	public bool bispreview = true;
	
	//Various Selects
 	public GameObject[] intriguepcs = new GameObject[5];
	public Transform[] thublocs = new Transform[5];
	public GameObject[] ohubslots = new GameObject[5];
	/// <summary>
	/// Replaced in pcdialogue by the current reply slot's own button array, so knackpreview writes
	/// into the most recently built slot.
	/// </summary>
	public knackbutton[] knackbuttons = new knackbutton[5];
	
	//carried by intriguedetails.
 	public UITexture[] intriguetextures = new UITexture[10];
	public intriguetexturemouseover[] intriguetexturesclick = new intriguetexturemouseover[10];
	public intriguetooltip[] influencenodetooltips = new intriguetooltip[10];
	public UILabel[] influencenumberlabels = new UILabel[10];
	public UILabel[] influencepreviewnumberlabels = new UILabel[10];
	
	/// <summary>
	/// Knacks chosen for the current reply by pcknackandcheck. placeknacks reads indices 0–3, and
	/// newreply clears those same four.
	/// </summary>
	public intriguetechnique[] knacksonreply = new intriguetechnique[5];
	/// <summary>
	/// intriguesetup replaces this and binfluenceunlocked with references to the intriguedetails
	/// arrays, so writes here change the conversation's own data.
	/// </summary>
	public int[] iinfluencenumbers = new int[10];
	public bool[] binfluenceunlocked = new bool[10];
	public string[] sintriguedescriptionkeysunlocked = new string[10];
	public string[] sintriguedescriptionkeyslocked = new string[10];
 	
	/// <summary>
	/// Entries 0–6 are unpacked into the name, info and intrigue labels in Start, in a fixed order.
	/// </summary>
	public UILabel[] dialabels = new UILabel[10];
	public UITexture[] intrtextures = new UITexture[10];
	public UITexture[] baneslottextures = new UITexture[5];
	
	public intriguebanemouseover[] baneslotscripts = new intriguebanemouseover[5];
	
	/// <summary>
	/// Eight character-sheet entries. clearintriguecharactersheet hides all of them, and
	/// intriguecharactersheet reactivates as many as there are techniques and creeds.
	/// </summary>
	public UILabel[] sheetknacknames = new UILabel[8];
	public knacksummary[] sheetknacks = new knacksummary[8];
	
	//replies
	//used to produce P.C. List of Replies
	public Transform[] tpcreplylabels = new Transform[10];
	public GameObject[] oreplies = new GameObject[10];
	public GameObject[] opcreplyslots = new GameObject[9];
	
	//used to make the 'reward' list.
	public GameObject[] oguianimes = new GameObject[10];
	/// <summary>
	/// This and the arrays down to smodtaglines, plus iknacksequences, are parallel records indexed
	/// by ireplymodcount. pctagalttext writes them and placeknacks reads them.
	/// </summary>
	private bool[] bbias = new bool[10];
	private bool[] bbiasrevealedchecks = new bool[10];
	
	private int[] ibiastagrefs = new int[10];
	/// <summary>
	/// Current stage of each sequence id. sequence advances it outside preview and compares against
	/// it during preview.
	/// </summary>
	private int[] isequences = new int[150];
	/// <summary>
	/// Set by biasreveal. A revealed sequence makes biasrevealkeycheck report true no matter which
	/// key is asked about.
	/// </summary>
	private bool[] bsequenceimpactrevealed = new bool[150];
	private int[] iknacksequences = new int[10];
	
	private string[] smodtags = new string[10];
	private string[] smodtaglines = new string[10];
	
	/// <summary>
	/// Compared against check strings by dialoguecheck's _lasttag case and by lasttagcheck.
	/// newreply empties it.
	/// </summary>
	public string slasttag = string.Empty;
	
	private int ibasebias = 0;
	/// <summary>
	/// Last sequence id passed to sequence during preview, stored on the reply button and used for
	/// its bias reveal lookup.
	/// </summary>
	private int ibaseseqence = 0;
	

	/// <summary>
	/// Number of tag-modifier records made for the current reply. pctagalttext advances it and
	/// newreply zeroes it.
	/// </summary>
	private int ireplymodcount = 0;
	/// <summary>
	/// Second target index recorded by pcknackandcheck and copied onto the reply button by
	/// secondtarget.
	/// </summary>
	private int isetsecondtarget = 0;
	
	
	public static bool bisindialogue = false;
	public static bool bisintrigue = false;
	
	/// <summary>
	/// Registry of dialogue keys whose bias-reveal state is tracked. biaskeysetref hands out
	/// indexes into it starting at 1, and bisthiskeybiasrevealed holds the flag at the same index.
	/// </summary>
	public string[] sdialoguekeysused = new string[100];
    public bool[] bisthiskeybiasrevealed = new bool[100];
   	private int idialoguekeycount = 0;

    //GUI External
	public GameObject oknackreadout;
	private UILabel knackreadoutlabel;
	private UIPanel knackreadoutpanel;
	// Use this for initialization
	void Start () {
		// Resets the static counters and flags because statics keep their values from a previous
		// scene load.
		Localization.language = "English";
		ipcreplycount = 0;
		ipcnodecount = 0;
		idialoguekeycount = 0;
		bisindialogue = false;
		bisintrigue = false;
		oldpclabelscript.text = string.Empty;
		// Caches the dialabels and intrtextures entries by fixed index, so the inspector order of
		// those arrays must match these assignments.
		npcnamescript = dialabels[0];
		pcnamescript = dialabels[1];
		creedlabelscript = dialabels[2];
		npcinfoscript = dialabels[3];
		
		npcintriguelabel = dialabels[4];
        intriguebanelabel = dialabels[5];
		intriguerebukelabel= dialabels[6];
		
		txpcscript = intrtextures[0];
		txnpcscript = intrtextures[1];
		npcbanetexture = intrtextures[2];
	  	npcrebuketexture = intrtextures[8];
	
		baneeventscript = gameObject.GetComponent<intriguebaneevents>();
		walkscript = gameObject.GetComponent<walkmaster>();
		
		bisindialogue = false;
		bisintrigue  = false;
		
		// Needs a child named "Label" under oknackreadout, or Find returns null and GetComponent
		// throws.
		knackreadoutlabel = oknackreadout.transform.Find("Label").GetComponent<UILabel>();
		knackreadoutpanel = oknackreadout.GetComponent<UIPanel>();
		
		
	}
	
	/// <summary>
	/// Restores the NPC check flag before the next NPC line's checks run.
	/// </summary>
	public void newnpcquote()
	{
		ballnpcheckspassed = true;
	}
	
	
	public void newnode()
	{
		// Walks from the last filled slot down to 1, hiding and forgetting each reply. Index 0 is
		// left alone because pcdialogue never fills it.
		while(ipcreplycount > 0)
		{
			GameObject thisreply = oreplies[ipcreplycount];
			thisreply.SetActive(false);
			oreplies[ipcreplycount] = null;
			tpcreplylabels[ipcreplycount] = null;
			ipcreplycount -= 1;
		}
		
		// Reposition runs after the slots are hidden so the table closes up the gaps before the
		// next node's replies are added.
		scrollpanelscript.ResetPosition();
		
		UITable masterreplytable = odialogueparent.GetComponent<UITable>();
		
		masterreplytable.Reposition();
		
		ipcnodecount = 0;
		ballnpcheckspassed = true;
		bispreview = true;
		
	}
	
	
	/// <summary>
	/// Starts a new reply. It raises the PC and null flags, empties the knack list and tag
	/// modifiers, and clears slasttag so checks from the previous reply carry no state over.
	/// </summary>
	public void newreply()
	{
		
		ballpcheckspassed = true;
		ballnullcheckspassed = true;
		iknackcount = 0;
		iplaceknackcount = 0;
		ireplymodcount = 0;
		
		knacksonreply[0] = null;
		knacksonreply[1] = null;
		knacksonreply[2] = null;
		knacksonreply[3] = null;
		
		slasttag = string.Empty;
		
	}
	
   
   	/// <summary>
   	/// Returns the index of the first stored key containing skeytoref as a substring, or appends
   	/// it. For example, with an empty registry, "greet" is stored at index 1 and 1 is returned, and
   	/// a later "greet" finds index 1 again. A query matches any longer stored key that contains it.
   	/// </summary>
   	public int biaskeysetref(string skeytoref)
	{
		for(int iloop = 0; iloop <= idialoguekeycount; iloop++)
		{
			if(sdialoguekeysused[iloop] != null && sdialoguekeysused[iloop].Contains(skeytoref) )
			{
				return iloop;
			}
		}
		idialoguekeycount += 1;
		sdialoguekeysused[idialoguekeycount] = skeytoref;
		return idialoguekeycount;
	}
   
   	/// <summary>
   	/// Marks a key index as revealed and, when isequencetoreveal is non-zero, the whole sequence
   	/// too. A value of 0 means no sequence.
   	/// </summary>
   	public void biasreveal(int ibiastagtoreveal , int isequencetoreveal)
	{
		bisthiskeybiasrevealed[ibiastagtoreveal] = true;
		if(isequencetoreveal != 0)
		{
			bsequenceimpactrevealed[isequencetoreveal] = true;
		}
	}
	
   	/// <summary>
   	/// A revealed sequence wins first. Otherwise it returns the revealed flag of the first stored
   	/// key containing skeytocheck, and false when the key has never been registered.
   	/// </summary>
   	public bool biasrevealkeycheck(string skeytocheck, int isequence)
	{
		if(isequence != 0 && bsequenceimpactrevealed[isequence] == true)
		{
			return true;
		}
		for(int iloop = 0; iloop <= idialoguekeycount; iloop++)
		{
			if(sdialoguekeysused[iloop] != null && sdialoguekeysused[iloop].Contains(skeytocheck) )
			{
				return bisthiskeybiasrevealed[iloop];
			}
		}
		return false;
	}
	/// <summary>
	/// During preview, records one tag-modifier line for the current reply, registering its key and
	/// taking a snapshot of its reveal state. It must run before pcdialogue, whose placeknacks call
	/// reads these records. The arrays hold ten, so more than ten calls per reply overflow.
	/// </summary>
	public void pctagalttext(string stag, string skey, bool bdialoguebias, int isequence)
	{
		if(bispreview)
		{
			string stagtoalter = Localization.Get(skey);
			
			
			
			smodtags[ireplymodcount] = stag;
			smodtaglines[ireplymodcount] = stagtoalter;
			bbias[ireplymodcount] = bdialoguebias;
			ibiastagrefs[ireplymodcount] = biaskeysetref(skey);
			bbiasrevealedchecks[ireplymodcount] = biasrevealkeycheck(skey, isequence );
		   
			iknacksequences[ireplymodcount] = isequence;
			
			ireplymodcount += 1;
		}
	}
	
	public void pcdialogue(string skey, bool bdialoguebias)
	{
		// Counted before the preview and null checks, so suppressed replies still advance the node
		// number.
		ipcnodecount += 1;
		
		if (bispreview && ballnullcheckspassed)
		{
			string sdialogue = Localization.Get(skey);
			// pcscript must already be set, by convogo, newpc or another method that assigns the
			// field, for the $pcname substitution.
			sdialogue= sdialogue.Replace("$pcname", pcscript.sfullname);
			
			
			// Slots start at index 1. With opcreplyslots holding nine entries, at most eight
			// replies fit in a node.
			ipcreplycount += 1;
			
			opcreplyslots[ipcreplycount].SetActive(true);
			
			GameObject thisreplyslot = opcreplyslots[ipcreplycount];
			convobutton thisbuttonscript = thisreplyslot.GetComponent<convobutton>();
			thisbuttonscript.convobuttonsetup();
			
			knackbuttons = thisbuttonscript.knackbuttons;
			// Unticks and hides slot knack buttons 0–3 so knackpreview later starts from an empty
			// row.
			for(int iloop = 0; iloop <= 3; iloop++)
			{
				if(knackbuttons[iloop])
				{
					UIToggle checkme = knackbuttons[iloop].gameObject.GetComponent<UIToggle>();
					checkme.value = false;
					knackbuttons[iloop].gameObject.SetActive(false);
				}
			}
			
			UIWidget thisslot = thisreplyslot.GetComponent<UIWidget>();
			
			Transform oscrollpanel = thisreplyslot.transform.parent.parent;
			UIPanel oscrollpanelscript = oscrollpanel.GetComponent<UIPanel>();
			
			
			// Anchors are rebuilt because the slot was just activated and may have been positioned
			// while inactive.
			thisslot.ResetAnchors();
			thisslot.UpdateAnchors();
			
			thisbuttonscript.inode = ipcnodecount;
			
			convodeets npcdeets = onpc.GetComponent<convodeets>();
			
			thisbuttonscript.sself = npcdeets.sfullname;
			Transform treplylabel = thisreplyslot.transform.Find("Reply Table/Reply Label");
			
			tpcreplylabels[ipcreplycount] = treplylabel;
			oreplies[ipcreplycount] = thisreplyslot;
			
			// Must follow the oreplies assignment above, since secondtarget reads the current slot
			// from it.
			secondtarget();
			
			if(!ballpcheckspassed)
			{
				// A failed PC check keeps the reply visible, prepends an NGUI colour tag to its
				// text and flags the button as greyed out.
				sdialogue = "[454941]" + sdialogue;
				thisbuttonscript.bisgreyedout = true;
			}
		   
			UILabel labelscript = (UILabel)tpcreplylabels[ipcreplycount].GetComponent<UILabel>();
			labelscript.text = sdialogue;
			
			thisbuttonscript.sbasetext = sdialogue;
			
			// Only intrigue replies carry a base bias and knack icons. The bias reveal state is
			// looked up with the last sequence id seen in preview.
			if(bisintrigue)
			{
				thisbuttonscript.bbasebias = bdialoguebias;
				thisbuttonscript.ibasebiastagref = biaskeysetref(skey);
				thisbuttonscript.bbasebiasrevealed = biasrevealkeycheck(skey, ibaseseqence);
				thisbuttonscript.ibaseseqence = ibaseseqence;
				placeknacks(knacksonreply, thisbuttonscript);
			}
		}
	}
	
	
	
	/// <summary>
	/// Adds an icon to the most recent reply. Each call narrows that label's lineWidth by 29, so
	/// two icons reduce it by 58, and the table is then repositioned. It does nothing before the
	/// first reply exists.
	/// </summary>
	public void pcicon(GameObject oicon)
	{
		if(bispreview && ballnullcheckspassed)
		{
			if(ipcreplycount != 0)
			{
				GameObject treplylabel = tpcreplylabels[ipcreplycount].parent.gameObject;
				UITable thisreplytable = treplylabel.GetComponent<UITable>();
				
				UILabel labelscript = (UILabel)tpcreplylabels[ipcreplycount].GetComponent<UILabel>();
				
				GameObject thisicon = NGUITools.AddChild(treplylabel, oicon);
			
				labelscript.lineWidth = labelscript.lineWidth - 29;
				thisreplytable.Reposition();
				
			}
		}
	}
	
	/// <summary>
	/// Applies a reward only for NPC rewards or outside preview. The first stored name containing
	/// srewardstring is reused, or the name is appended at the next count. A non-zero int is added
	/// to the value, while zero sets the bool instead. For example, an existing "gold" of 2 with
	/// reward 3 becomes 5.
	/// </summary>
	public void givereward(bool bisnpc, string srewardstring, int irewardint, bool breawrdbool)
	{
		if(bisnpc || !bispreview)
		{
			variabledeets convoholder = oconversation.GetComponent<variabledeets>();
			int iloop = 0;
			bool bfound = false;
			// Names holding "static_" go into the shared static table, where dialoguecheck looks
			// for them too.
			if(srewardstring.Contains("static_"))
			{
				for(; iloop < variabledeets.sstaticvariablenamess.Length; iloop++)
				{
					if(variabledeets.sstaticvariablenamess[iloop] != null && variabledeets.sstaticvariablenamess[iloop].Contains(srewardstring))
					{
						bfound = true;
						break;
					}
				}
				
				if(!bfound)
				{
					// No match was found, so the loop ran to the end. iloop is replaced with the
					// next free slot and the count grows.
					iloop = variabledeets.istaticvariablecount;
					variabledeets.istaticvariablecount += 1;
				}
			   
				// The name is rewritten even when found, so a match on a longer stored name is
				// replaced by srewardstring.
				variabledeets.sstaticvariablenamess[iloop] = srewardstring;
				if(irewardint != 0)
				{
					variabledeets.istaticvariablevals[iloop] += irewardint;
				}
				else
				{
					variabledeets.bstaticvariablebools[iloop] = breawrdbool;
				}
			}
			else
			{
				for(; iloop < convoholder.svariablenamess.Length; iloop++)
				{
					
					if(convoholder.svariablenamess[iloop].Contains(srewardstring))
					{
						bfound = true;
						break;
					}
				}
				if(!bfound)
				{
					iloop = convoholder.ivariablecount;
					convoholder.ivariablecount += 1;
				}
				
				convoholder.svariablenamess[iloop] = srewardstring;
				if(irewardint != 0)
				{
					convoholder.ivariablevals[iloop] += irewardint;
				}
				else
				{
					convoholder.bvariablebools[iloop] = breawrdbool;
				}
				
			}
			
		}
	}
	
	/// <summary>
	/// NPC portraits change immediately. PC portraits go to the current reply button while
	/// building, or become the default restored by pcportraitreset while a reply is being carried
	/// out.
	/// </summary>
	public void setportrait(bool bisnpc, Texture newtexture)
	{
		if(bisnpc)
		{
			txnpcscript.mainTexture = newtexture;
		}
		else if(bispreview && ballnullcheckspassed)
		{
			GameObject thisbutton = oreplies[ipcreplycount];
			convobutton buttonscript = thisbutton.GetComponent<convobutton>();
			buttonscript.getatexture(newtexture);
		}
		else if(!bispreview)
		{
			txpcdefault = newtexture;
		}
	}
	
	public void setportraitdefault(bool bisnpc)
	{
		if(bisnpc)
		{
			convodeets npctalk = onpc.GetComponent<convodeets>();
			txnpcscript.mainTexture = npctalk.txbase;
		}
		else
		{
			// This local hides the field, so the field keeps its previous PC.
			dialoguevalues pcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
			txpcdefault = pcscript.txbase;
			txpcscript.mainTexture =  txpcdefault;
		}
	}
	
	public void pcportraitreset()
	{
		txpcscript.mainTexture =  txpcdefault;
	}
	
	
	/// <summary>
	/// Gestures play only when a reply is carried out, never during preview.
	/// </summary>
	public void gesture(int igesture, float fendtime)
	{
		if(!bispreview)
		{
		 	pcanimscript = walkmaster.oactivepc.GetComponent<modAgent>();
			pcanimscript.walktalkgestures(igesture, fendtime);
		}
	}
	
	public void pcportrait(Texture txconvotexture)
	{
		txpcscript.mainTexture = txconvotexture;
	}
	
	public void npcdialogue(string snpcdialogue)
	{
		npctalklabelscript.text = snpcdialogue;
	}

	//CORE CHECKING FUNCTION
	public bool dialoguecheck(string scheck, bool bcheck, int icheck, GameObject otarget)
	{
		// Unlike givereward, a stored name matches when it is contained in scheck, and every match
		// is applied in turn. The special suffix tests below run afterwards and overwrite the
		// result, so the last matching suffix decides.
		int iloop = 0;
		bool bvariableactual = false;
		
		if(scheck.Contains("static_"))
		{
			for(; iloop < variabledeets.sstaticvariablenamess.Length; iloop++)
			{
				if(variabledeets.sstaticvariablenamess[iloop] != string.Empty 
					&& variabledeets.sstaticvariablenamess[iloop] != null && scheck.Contains(variabledeets.sstaticvariablenamess[iloop]))
				{
					// An icheck of 0 reads the stored bool. A static int passes when icheck is at
					// least the stored value, so a static value of 5 with icheck 3 fails.
					if(icheck == 0)
					{
						bvariableactual = variabledeets.bstaticvariablebools[iloop];
					}
					else if(icheck >= variabledeets.istaticvariablevals[iloop])
					{
						bvariableactual = true;
					}
				}
			}
		}
		else
		{
			variabledeets convoholder = oconversation.GetComponent<variabledeets>();
			for(; iloop < convoholder.svariablenamess.Length; iloop++)
			{
				if(convoholder.svariablenamess[iloop] != string.Empty 
					&& convoholder.svariablenamess[iloop] != null  && scheck.Contains(convoholder.svariablenamess[iloop]))
				{
					if(icheck == 0)
					{
						
						bvariableactual = convoholder.bvariablebools[iloop];
					}
					else if(icheck <= convoholder.ivariablevals[iloop])
					{
						bvariableactual = true;
					}
				}
			}
		}
		if(scheck.Contains("_banished"))
		{
			pcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
			bvariableactual = pcscript.bisbanished;
		}
		
		if(scheck.Contains("_defeated"))
		{
			bvariableactual = defeatcheck();
		}
		
		if(scheck.Contains("_pressure"))
		{
			bvariableactual = pressurecheck(icheck, otarget);
		}
		
		
		if(scheck.Contains("_nodeunlocked"))
		{
			// For this case icheck is an influence node index rather than an amount.
			bvariableactual = binfluenceunlocked[icheck];
		}
		
		if(scheck.Contains("_lasttag"))
		{
			bvariableactual = slasttag != string.Empty && scheck.Contains(slasttag);
			
		}
		
		bool bvariableconprev = false;
		// The check passes when the actual value equals the expected bcheck, so bcheck false tests
		// that a condition does not hold.
		if(bvariableactual == bcheck){bvariableconprev = true;}
		
		bool bnpctag =  scheck.Contains("check_npc");;
		bool bnulltest =  scheck.Contains("null_");
		
		// The PC and NPC flags only ever drop to false here, so one failure fails the whole reply
		// or line. The null flag is assigned directly and can be raised back to true by a later
		// null_ check.
		if(bnpctag)
		{
			if(ballnpcheckspassed){ballnpcheckspassed = bvariableconprev;}
		}
		else
		{
			if(ballpcheckspassed){ballpcheckspassed = bvariableconprev;}
		}
		
		if(bnulltest)
		{
			ballnullcheckspassed = bvariableconprev;
		}
		
		// Returns the NPC flag even when the check just evaluated updated the PC flag.
		return ballnpcheckspassed;
		
	}
	
	/// <summary>
	/// In preview a stage passes when it equals the sequence's current stage, or when the sequence
	/// has moved past it and bsequenceend is set. Anything else hides the reply. For example, with
	/// stage 2, (4,2,false) and (4,1,true) pass and (4,1,false) fails. Outside preview the sequence
	/// advances by one.
	/// </summary>
	public void sequence(int isequence,int istage, bool bsequenceend)
	{
		variabledeets convoholder = oconversation.GetComponent<variabledeets>();
			
		if(bispreview)
		{
			ibaseseqence = isequence;
			if(isequences[isequence] > istage && bsequenceend)
			{
				
			}
			//this is the right span
			else if(isequences[isequence] == istage)
			{
				
			}
			//wrong span, fail.
			else 
			{
				ballnullcheckspassed = false;
			}
		}
		else
		{
			isequences[isequence] += 1;
		}
		
	}
	
	public bool lasttagcheck(string scheckstring)
	{
		return scheckstring.Contains(slasttag);	
		
	}
	
	/// <summary>
	/// True only when every non-null combat PC is banished, and also true when there are no combat
	/// PCs.
	/// </summary>
	public bool defeatcheck()
	{
		bool bvariableactual = true;
		for(int iloop = 0; iloop < walkscript.ocombatpcs.Length; iloop ++)
		{
			if(walkscript.ocombatpcs[iloop])
			{
				dialoguevalues pcconvoscript = walkscript.ocombatpcs[iloop].GetComponent<dialoguevalues>();
				if(!pcconvoscript.bisbanished)
				{
					bvariableactual = false;
					break;
				}
			}
		}
		return bvariableactual;
	}
	
	/// <summary>
	/// Sums the two influence nodes paired with the target's intrigue position, counting locked
	/// nodes as 0. Positions 1, 2 and 3 use nodes (0,1), (2,3) and (4,5), and any other position
	/// totals 0. For example, at position 2 with node 2 unlocked at 3 and node 3 locked, the total
	/// is 3, which meets a pressure of 3.
	/// </summary>
	public bool pressurecheck(int ipressuretoreach, GameObject otarget)
	{
		convodeets otargetscript;
		if(otarget) 
		{
			otargetscript =  otarget.GetComponent<convodeets>();
		}
		else
		{
			otargetscript = onpc.GetComponent<convodeets>();
		}
		int iarrayref =	otargetscript.iintriguearraypos;
		
		int isecondinfleunce = 0; int iaverage = 0; int itotal = 0;
		
		if(iarrayref == 1)
		{
			if(binfluenceunlocked[0])
			{
				isecondinfleunce = iinfluencenumbers[0];
			}
			if(binfluenceunlocked[1])
			{
				iaverage = iinfluencenumbers[1];
			}
		}
		
		if(iarrayref == 2)
		{
			if(binfluenceunlocked[2])
			{
				isecondinfleunce = iinfluencenumbers[2];
			}
			if(binfluenceunlocked[3])
			{
				iaverage = iinfluencenumbers[3];
			}
		}
		
		if(iarrayref == 3)
		{
			if(binfluenceunlocked[4])
			{
				isecondinfleunce = iinfluencenumbers[4];
			}
			if(binfluenceunlocked[5])
			{
				iaverage = iinfluencenumbers[5];
			}
		}
		
		itotal = isecondinfleunce + iaverage;
		
		if(itotal >= ipressuretoreach)
		{
			return true;
		}
		return false;
		
	}
	
	
	
	/// <summary>
	/// Searches the active PC's techniques in up to three passes. The first takes non-base
	/// techniques whose tag is in spreftag. The second takes non-base techniques with other tags.
	/// The third takes base techniques, or ones whose target requirement is the opposite of
	/// isecondtarget. Each technique qualifies in at most one pass. The pass results then set or
	/// clear the check flags, and btestforfail inverts which outcome counts as failure.
	/// </summary>
	public void pcknackandcheck(string stype, string spreftag, 
									int isecondtarget,
									bool bnull, bool btestforfail,
									bool bmusthavetag, string stagtoexclude)
	{
		
		if(bispreview && ballnullcheckspassed)
		{
			bool bfoundknack = false;
			bool bfoundexactmatch = false;
			bool bmusthavetagdone = false;
			
			dialoguevalues pcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
			
			for(int iloop = 0; ; iloop++)
			{
				// An empty preferred tag counts as an exact match already made, so the first pass
				// is skipped.
				if(spreftag == string.Empty)
				{
					bfoundexactmatch = true;
				}
				
				// Reaching the end of the array either finishes the search, after appending the
				// unused creed when there is room, or restarts from index 0 for the next pass.
				// With bmusthavetag set, only preferred-tag techniques can be chosen.
				if(iloop >= (pcscript.techniquescripts.Length))
				{
					if(bfoundexactmatch && bmusthavetagdone)
					{
						if(pcscript.currentcreed &&  iknackcount < 4 &&!pcscript.busedcreed )
						{
						knacksonreply[iknackcount] = pcscript.currentcreed;
						}
						break;
					}
					//otherwise, we need to move onto our second search.
					else
					{
						if(!bfoundexactmatch)
						{
							
							if(!bmusthavetag)
							{
								//reset to the very top
								iloop = 0;
								bfoundexactmatch = true;
							}
							else
							{
								break;
							}
						}
						else if(!bmusthavetagdone)
						{
							iloop = 0;
							bmusthavetagdone = true;
						}
					}
				}
				
				
				
				if(pcscript.techniquescripts[iloop])
				{
					
					intriguetechnique itechscript = pcscript.techniquescripts[iloop];
					bool bthistechniqueisfound = false;
					
					//technique is not null 
					//does the technique have the right outcome type?
					if(itechscript.sknacktype != null &&  stype.Contains(itechscript.sknacktype))
					{
						// Techniques whose tag appears in stagtoexclude are skipped in every pass.
						if(!stagtoexclude.Contains(itechscript.sknacktag))
						{
							
							//the technique has the right tag , given exclusions
							if(!bfoundexactmatch && spreftag.Contains(itechscript.sknacktag) || bfoundexactmatch && !spreftag.Contains(itechscript.sknacktag))
							{
								
								if(bmusthavetagdone)
								{
									if(itechscript.sknacktag.Contains("base")  
										||  isecondtarget != 0 && !itechscript.bneedsatarget ||
										isecondtarget == 0  && itechscript.bneedsatarget  )
									{
										bthistechniqueisfound = true ;
									}
								}
								
								if(!bmusthavetagdone && !itechscript.sknacktag.Contains("base"))
								{
									if(isecondtarget == 0  && !itechscript.bneedsatarget ||
										isecondtarget != 0 && itechscript.bneedsatarget)
									{
										bthistechniqueisfound = true;
										
									}
								}
							}
						}
					}
					
					if(bthistechniqueisfound)
					{
						knacksonreply[iknackcount] = itechscript;
						bfoundknack = true;
						iknackcount += 1;
						
						// The creed takes the fourth slot as soon as three knacks are found. The
						// loop stops with iknackcount still at 3.
						if(pcscript.currentcreed && iknackcount == 3 && !pcscript.busedcreed )
						{
							knacksonreply[iknackcount] = pcscript.currentcreed;
							break;
						}
						
						
						if(iknackcount == 4)
						{
							break;
						}
						
					}
				}
			}
			
			// With no knack found, the reply is greyed out, and it is hidden as well when bnull is
			// set. When testing for failure, finding a knack is what fails it instead.
			if(!bfoundknack && bnull  && !btestforfail)
			{
				ballnullcheckspassed = false;
			}
			
			if(!bfoundknack && !btestforfail)
			{
				ballpcheckspassed = false;
			}
			
			
			if(btestforfail && bfoundknack)
			{
				ballpcheckspassed = false;
			}
			
			if(btestforfail && bfoundknack && bnull)
			{
				ballnullcheckspassed = false;
			}
			
		}
			// Runs even outside preview or after a null failure, so the recorded second target
			// always reflects the latest call.
			setsecondtarget(isecondtarget);
		
	}
	/// <summary>
	/// For each of the first four knacks, finds the first recorded modifier whose tag contains the
	/// knack's tag. It passes that line, bias, reveal state, key index and sequence to the button.
	/// A knack with no matching modifier is placed with empty text and zero references.
	/// </summary>
	private void placeknacks(intriguetechnique[] knackstoplace, convobutton replytoplaceon)
	{
		bool bbiasishiddeninner = true;
		for(int iloop = 0; iloop < 4; iloop ++)
		{
			string smodtagline = string.Empty;
			bool bhasmessageforthistag=false;
			bool btaggedmessage = false;
			int ibiastagrefinner = 0;
			int iknacksequence = 0;
			
			if((knackstoplace[iloop]!= null))
			{
				if(ireplymodcount!= 0)
				{
					for(int iloopinner = 0; iloopinner < ireplymodcount; iloopinner++)
					{
						if(smodtags[iloopinner] != null && smodtags[iloopinner].Contains(knackstoplace[iloop].sknacktag))
						{
							bhasmessageforthistag = true;
							smodtagline = smodtaglines[iloopinner];
							btaggedmessage = bbias[iloopinner];
							bbiasishiddeninner = bbiasrevealedchecks[iloopinner];
							ibiastagrefinner = ibiastagrefs[iloopinner];
						    iknacksequence = iknacksequences[iloopinner];
							break;
						}
					}
				}
				
				replytoplaceon.getaknack(knackstoplace[iloop], iloop, bhasmessageforthistag, smodtagline, btaggedmessage, bbiasishiddeninner, ibiastagrefinner, iknacksequence);
			   
			}
		
		}
	}
	
	public void setsecondtarget(int isecondnpc)
	{
		isetsecondtarget = isecondnpc;
	}
	
	/// <summary>
	/// Copies the recorded second target onto the current reply. A non-zero index also looks up
	/// that NPC's name in intriguedetails.onpc.
	/// </summary>
	public void secondtarget()
	{
		if(bispreview && ballnullcheckspassed)
		{
			GameObject thisreply = oreplies[ipcreplycount];
			convobutton thisbuttonscript = thisreply.GetComponent<convobutton>();
			
			thisbuttonscript.isecondtarget = isetsecondtarget;
			if(isetsecondtarget != 0)
			{
				intriguedetails iscript = oconversation.GetComponent<intriguedetails>();
				
				convodeets sourcescript = iscript.onpc[isetsecondtarget].GetComponent<convodeets>();
				
				thisbuttonscript.ssecondtarget = sourcescript.sfullname;
			}
		}
	}
	
	
	
	/// <summary>
	/// Sets the camera focus through walkmaster's static fields, which stay fixed until convoend
	/// clears bviewfixed.
	/// </summary>
	public void setview(Transform tfocus)
	{
		walkmaster.vfocus = tfocus.position;
		walkmaster.bviewfixed = true;
	}
	
	public void switchnpc(GameObject onewnpc)
	{
		convodeets convoscript = onewnpc.GetComponent<convodeets>();
		
		npcnamescript.text = convoscript.sfullname;
		npcinfoscript.text = convoscript.sdescript + convoscript.slongdescript;

		txnpcscript.mainTexture = convoscript.txbase;
	}
	
	/// <summary>
	/// In preview the reply is greyed out unless onewpc is in the combat party. Otherwise the PC is
	/// switched.
	/// </summary>
	public void switchpc(GameObject onewpc)
	{
		
		if(bispreview)
		{
			bool bispresent = false;
			for(int iloop = 0; iloop < walkscript.ocombatpcs.Length; iloop++)
			{
				if(walkscript.ocombatpcs[iloop] == onewpc)
				{
					bispresent = true;
					break;
				}
			}
			
			if(!bispresent)
			{
				ballpcheckspassed = false;
			}
			
		}
		else
		walkscript.selectpc(onewpc);
	}
	
	public void newnpc(int iarraynpc)
	{
		
		// A non-zero index makes that intrigue NPC the current onpc and fills the bane panel and,
		// when one exists, the rebuke panel. Index 0 shows the hub summary and blanks both panels.
		if(iarraynpc != 0 && bisintrigue)
		{
			convodeets newconvodeetsmasterscript = oconversation.GetComponent<convodeets>();
			intriguedetails intriguedetailsscript = oconversation.GetComponent<intriguedetails>();
			
			
			onpc = intriguedetailsscript.onpc[iarraynpc];
			convodeets convoscript = onpc.GetComponent<convodeets>();
			
			npcnamescript.text = convoscript.sfullname;
			npcinfoscript.text = string.Empty;
			txnpcscript.mainTexture = convoscript.txbase;
			npcintriguelabel.text = convoscript.sdescript + convoscript.slongdescript;
			
			
			intriguebane inpcbanescript = convoscript.banescript;
			
			intriguebanelabel.text = inpcbanescript.sbanename;
			npcbanetexture.mainTexture = inpcbanescript.tbanepic;
			intriguebanemouseover banemousescript = npcbanetexture.gameObject.GetComponent<intriguebanemouseover>();
			banemousescript.banedata = inpcbanescript;
			banemousescript.sbanetooltip = "Bane: Inflicted when a technique is used. \n"+
												"[b]" +  inpcbanescript.sbanename + "[/b] \n" +
												inpcbanescript.sbanefocus + inpcbanescript.sbanedescription +
												"[i]" + inpcbanescript.sbaneflavour + "[/i]";
			
			
			if(convoscript.rebukescript)
			{
				intriguebane inpcrebukescript = convoscript.rebukescript;
				intriguerebukelabel.text = "Rebuke " + convoscript.srebuketrigger + ": " + inpcrebukescript.sbanename;
				
				npcrebuketexture.mainTexture = inpcrebukescript.tbanepic;
				intriguebanemouseover rebukemousescript = npcrebuketexture.gameObject.GetComponent<intriguebanemouseover>();
				rebukemousescript.banedata = inpcrebukescript;
				
				rebukemousescript.sbanetooltip = "Rebuke: Inflicted when a [b]" + convoscript.srebuketrigger +
												 " [/b]technique is used.\n [b]" +  inpcrebukescript.sbanename + "[/b] \n" +
												inpcrebukescript.sbanefocus + inpcrebukescript.sbanedescription +
												"[i]" + inpcrebukescript.sbaneflavour + "[/i]";
			}
			
			// The camera moves to the position reserved for a PC paired with this NPC.
			setview(convoscript.tpcpos);
		}
		
		if(iarraynpc == 0 && bisintrigue)
		{
			intriguedetails intriguedetailsscript = oconversation.GetComponent<intriguedetails>();
			npcnamescript.text = intriguedetailsscript.sfullname;
			npcintriguelabel.text = intriguedetailsscript.sdescript;
			txnpcscript.mainTexture = intriguedetailsscript.txbase;
			intriguebanelabel.text = string.Empty;
			
			npcbanetexture.mainTexture = tblank;
			intriguebanemouseover banemousescript = npcbanetexture.gameObject.GetComponent<intriguebanemouseover>();
			banemousescript.sbanetooltip = string.Empty;
			intriguerebukelabel.text = string.Empty;
			
			
			npcrebuketexture.mainTexture = tblank;
			intriguebanemouseover rebukemousescript = npcrebuketexture.gameObject.GetComponent<intriguebanemouseover>();
			rebukemousescript.sbanetooltip = string.Empty;
		}
		
	}
	
	/// <summary>
	/// A null opc takes the PC already paired with the given NPC slot. The intrigue branch rebuilds
	/// the sheet and banes, switches the NPC, then fires the FSM event matching the slot. Slots
	/// other than 0–3 send no event.
	/// </summary>
	public void newpc(GameObject opc, int ithisnpcspartner)
	{
		if(!opc)
		{
			opc = intriguepcs[ithisnpcspartner];
		}
		
		pcscript = opc.GetComponent<dialoguevalues>();
		
		if(bisindialogue)
		{
			txpcscript.mainTexture = pcscript.txbase;
			txpcdefault= pcscript.txbase;
			pcnamescript.text = pcscript.sfullname;
		}
		
		if(bisintrigue)
		{
			
			intriguecharactersheet(pcscript);
			
			currentcreedscript = pcscript.currentcreed;
			creedlabelscript.text = currentcreedscript.sknackflavour;
			
			
			refreshintriguebanes();
			refreshintriguebanesGUI();
			
			newnpc(ithisnpcspartner);
			
			if(ithisnpcspartner == 1){masterFSM.Fsm.Event("Choose Pair 1");}
			if(ithisnpcspartner == 2){masterFSM.Fsm.Event("Choose Pair 2");}
			if(ithisnpcspartner == 3){masterFSM.Fsm.Event("Choose Pair 3");}
			if(ithisnpcspartner == 0){masterFSM.Fsm.Event("Hub PC Select");}
		}
	}
	
	
	
	/// <summary>
	/// Fills sheet entries from the first six technique slots, then from the creeds unless the
	/// creed has been used, stopping at eight. For example, four techniques and three creeds fill
	/// entries 0–6 and leave entry 7 hidden. $self and $target are replaced with readable wording.
	/// </summary>
	private void intriguecharactersheet(dialoguevalues pcscript)
	{
		clearintriguecharactersheet();
		int icount = 0;
		for(int iloop = 0; iloop < 6 && icount < sheetknacks.Length; iloop++)
		{
 			if(pcscript.techniquescripts[iloop])
			{
				sheetknacks[icount].gameObject.SetActive(true);
				sheetknacknames[icount].text =  pcscript.techniquescripts[iloop].sknackname;
				
				intriguetechnique tech = pcscript.techniquescripts[iloop];
				knackdata strongknack = tech.strongknack;
				knackdata weakknack = tech.weakknack;
				
				
				
				sheetknacks[icount].sknacktooltip = "[b]" + tech.sknackname + "[/b] (" + tech.sknacktag + 
													", " + tech.sknacktype + ") \n" + 
													tech.screed + "Weak Impact[5656e3](-)[-]: \n" + 
													weakknack.sknacktargetinfo + weakknack.sknackinfo + weakknack.sknackfocusinfo +
													"Strong Impact[5656e3](+)[-]: \n"  + 
													strongknack.sknacktargetinfo + strongknack.sknackinfo + strongknack.sknackfocusinfo + tech.sknackflavour;
													
				sheetknacks[icount].sknacktooltip = sheetknacks[icount].sknacktooltip.Replace("$self", "the primary target");
				sheetknacks[icount].sknacktooltip = sheetknacks[icount].sknacktooltip.Replace("$target", "the secondary target");													
													
				
				
				
				icount += 1;
			}
		}
		
		
		for(int iloop =0; !pcscript.busedcreed && iloop < pcscript.creedscripts.Length && icount < sheetknacks.Length ; iloop++)
		{
  			if(pcscript.creedscripts[iloop])
			{
				sheetknacks[icount].gameObject.SetActive(true);
				sheetknacknames[icount].text =  pcscript.creedscripts[iloop].sknackname;
				
				intriguetechnique tech = pcscript.creedscripts[iloop];
				
				knackdata strongknack = tech.strongknack;
				knackdata weakknack = tech.weakknack;
				sheetknacks[icount].sknacktooltip = "[b]" + tech.sknackname + "[/b] (" + tech.sknacktag + 
													", " + tech.sknacktype + ") \n" + 
													tech.screed + "Weak Impact[5656e3](-)[-]: \n" + 
													weakknack.sknacktargetinfo + weakknack.sknackinfo + weakknack.sknackfocusinfo +  
													"Strong Impact[5656e3](+)[-]: \n" + 
													strongknack.sknacktargetinfo + strongknack.sknackinfo + strongknack.sknackfocusinfo + tech.sknackflavour;
													
				sheetknacks[icount].sknacktooltip = sheetknacks[icount].sknacktooltip.Replace("$self", "the primary target");
				sheetknacks[icount].sknacktooltip = sheetknacks[icount].sknacktooltip.Replace("$target", "the secondary target");													
													
														
				icount += 1;
			}
		}
		
	}
	
	
	
	private void clearintriguecharactersheet()
	{
		
		for(int iloop = 0; iloop <= 7; iloop++)
		{
			sheetknacks[iloop].gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Switches to intrigue mode. The influence arrays are shared with intriguedetails, the nine
	/// node labels are set from the unlock state, the combat PCs are moved to the hub positions,
	/// and each NPC's intrigue position is set to its onpc index.
	/// </summary>
	public void intriguesetup()
	{
		bisintrigue = true;
		convodeets  newconvodeetsmasterscript = oconversation.GetComponent<convodeets>();
		intriguedetails intriguedetailsscript = oconversation.GetComponent<intriguedetails>();
		
		thublocs = intriguedetailsscript.thublocs;
		// ohubslots becomes the same array as ocombatpcs, so the reassignment inside the next loop
		// writes each entry back to itself.
		ohubslots = walkscript.ocombatpcs;
		
		iinfluencenumbers = intriguedetailsscript.iintriguevalues;
		binfluenceunlocked = intriguedetailsscript.bintrigueunlocked;
		
		sintriguedescriptionkeysunlocked = intriguedetailsscript.sintriguedescriptionkeysunlocked;
		
		sintriguedescriptionkeyslocked = intriguedetailsscript.sintriguedescriptionkeyslocked;
			  
		for(int iloop = 0; iloop < 9; iloop++)
		{
			if(binfluenceunlocked[iloop])
			{
				
				influencenumberlabels[iloop].text = iinfluencenumbers[iloop].ToString();
				influencenodetooltips[iloop].scurrentdescriptionkey = sintriguedescriptionkeysunlocked[iloop];
			}
			else
			{
				influencenumberlabels[iloop].text = "[b][ff0000]?[-][/b]";
				influencenodetooltips[iloop].scurrentdescriptionkey = sintriguedescriptionkeyslocked[iloop];
			}
		}
		
		for(int iloop = 0; iloop < 5; iloop++)
		{
			intriguepcs[iloop] = null;
			
			
			if(ohubslots[iloop])
			{
				ohubslots[iloop] = walkscript.ocombatpcs[iloop];
				modAgent thispcanimscript = walkscript.ocombatpcs[iloop].GetComponent<modAgent>();
				pcscript = walkscript.ocombatpcs[iloop].GetComponent<dialoguevalues>();
				pcscript.iintriguearraypos = 0;
				thispcanimscript.extramoves(thublocs[iloop]);
			}
		}
		
		setview(thublocs[0]);
		
		// Storing each NPC's index as its iintriguearraypos lets pressurecheck and pcleavehub map
		// NPCs back to their node pair and texture slot.
		for(int iloop = 0; iloop < 5; iloop++)
		{
			if(intriguedetailsscript.onpc[iloop] != null)
			{
				GameObject ocharacter = intriguedetailsscript.onpc[iloop];
				convodeets thischaractersdeets = ocharacter.GetComponent<convodeets>();
				thischaractersdeets.iintriguearraypos = iloop;
			}
			
		}
		npcinfoscript.gameObject.SetActive(false);
		npcnamescript.text = intriguedetailsscript.sfullname;
		npcintriguelabel.text = intriguedetailsscript.sdescript;
		
		txnpcscript.mainTexture = intriguedetailsscript.txbase;
		
		ointrigueroot.SetActive(true);
	   	onpcintrigueroot.SetActive(true);
	    opcintrigueroot.SetActive(true);
		sheettitle.transform.parent.gameObject.SetActive(true);
				
		pcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
		intriguecharactersheet(pcscript);
		// The portrait row uses fixed slots: 0–2 show the first three combat PCs, 3–5 show NPCs
		// 1–3, and 6–8 stay hidden until a PC pairs with an NPC. Exactly three PCs and NPCs 1–3
		// must exist.
		pcscript = walkscript.ocombatpcs[0].GetComponent<dialoguevalues>();
		
		intriguetextures[0].gameObject.SetActive(true);
		intriguetextures[0].mainTexture = pcscript.txbase;
		intriguetexturesclick[0].opc = walkscript.ocombatpcs[0];
		intriguetexturesclick[0].sloctooltip = "[b]" + pcscript.sfullname + "[/b]";
		
		pcscript = walkscript.ocombatpcs[1].GetComponent<dialoguevalues>();
		intriguetextures[1].gameObject.SetActive(true);
		intriguetextures[1].mainTexture = pcscript.txbase;
		intriguetexturesclick[1].opc = walkscript.ocombatpcs[1];
		intriguetexturesclick[1].sloctooltip = "[b]" + pcscript.sfullname + "[/b]";
		
		pcscript = walkscript.ocombatpcs[2].GetComponent<dialoguevalues>();
		
		intriguetextures[2].gameObject.SetActive(true);
		intriguetextures[2].mainTexture = pcscript.txbase;
		intriguetexturesclick[2].opc = walkscript.ocombatpcs[2];
		intriguetexturesclick[2].sloctooltip = "[b]" + pcscript.sfullname + "[/b]";
		// pcscript is reset to the active PC after being reused for the portrait setup.
		pcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
		
		npcscript = intriguedetailsscript.onpc[1].GetComponent<convodeets>();
		intriguetextures[3].gameObject.SetActive(true);
		intriguetextures[3].mainTexture = npcscript.txbase;
		intriguetexturesclick[3].opc = null;
		intriguetexturesclick[3].sloctooltip = "[b]" + npcscript.sfullname + ":[/b] " + npcscript.sdescript;
		
		npcscript = intriguedetailsscript.onpc[2].GetComponent<convodeets>();
		intriguetextures[4].gameObject.SetActive(true);
		intriguetextures[4].mainTexture = npcscript.txbase;
		intriguetexturesclick[4].opc = null;
		intriguetexturesclick[4].sloctooltip = "[b]" + npcscript.sfullname + ":[/b] " + npcscript.sdescript;
		
		npcscript = intriguedetailsscript.onpc[3].GetComponent<convodeets>();
		intriguetextures[5].gameObject.SetActive(true);
		intriguetextures[5].mainTexture = npcscript.txbase;
		intriguetexturesclick[5].opc = null;
		intriguetexturesclick[5].sloctooltip = "[b]" + npcscript.sfullname + ":[/b] " + npcscript.sdescript;
		
		intriguetextures[6].gameObject.SetActive(false);
		intriguetextures[7].gameObject.SetActive(false);
		intriguetextures[8].gameObject.SetActive(false);

		
		
	
	}
	
	
	/// <summary>
	/// Outside preview, returns the active PC from a pairing to the hub. It shows the PC's hub
	/// portrait, hides its paired portrait at slot +5, clears the NPC portrait's click target at
	/// slot +2, moves the PC to its hub location and restores the hub summary panel.
	/// </summary>
	public void pcenterhub()
	{
		if(!bispreview)
		{
			dialoguevalues thispcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
			
			int icurrentmaster = thispcscript.icurrentmasterpclistpos;
			intriguetextures[icurrentmaster].gameObject.SetActive(true);
			
			icurrentmaster = thispcscript.iintriguearraypos + 5;
			intriguetextures[icurrentmaster].gameObject.SetActive(false);
			
			intriguetexturesclick[icurrentmaster-3].opc = null;
			
			intriguepcs[thispcscript.iintriguearraypos] = null;
			
			thispcscript.iintriguearraypos = 0;
			
			intriguedetails iscript = oconversation.GetComponent<intriguedetails>();
			
			thublocs = iscript.thublocs;
			
			Transform tnewloc = thublocs[thispcscript.icurrentmasterpclistpos];
			
			modAgent pcanimscript = walkmaster.oactivepc.GetComponent<modAgent>();
			pcanimscript.extramoves(tnewloc);
			
			setview(tnewloc);
			
			npcnamescript.text = iscript.sfullname;
			npcintriguelabel.text = iscript.sdescript;
			txnpcscript.mainTexture = iscript.txbase;
			
			intriguebanelabel.text = string.Empty;
			npcbanetexture.mainTexture = tblank;
			intriguebanemouseover banemousescript = npcbanetexture.gameObject.GetComponent<intriguebanemouseover>();
			banemousescript.sbanetooltip = string.Empty;
			intriguerebukelabel.text = string.Empty;
			npcrebuketexture.mainTexture = tblank;
			intriguebanemouseover rebukemousescript = npcrebuketexture.gameObject.GetComponent<intriguebanemouseover>();
			rebukemousescript.sbanetooltip = string.Empty;
		}
	}
	
	/// <summary>
	/// Outside preview, pairs the active PC with an empty NPC slot and moves it there. For slot 2,
	/// hub portrait icurrentmasterpclistpos is hidden, portrait 7 shows the PC, and NPC portrait
	/// 4's click target becomes the PC. In preview, an occupied slot hides the reply.
	/// </summary>
	public void pcleavehub( int inpcintrigueslot)
	{
		if(intriguepcs[inpcintrigueslot] == null && !bispreview)
		{
		
			convodeets piscript = oconversation.GetComponent<convodeets>();
			intriguedetails iscript = oconversation.GetComponent<intriguedetails>();
			GameObject onpcfull = iscript.onpc[inpcintrigueslot];
			
			convodeets convodeetsscript = onpcfull.GetComponent<convodeets>();
			Transform newtpcpos = convodeetsscript.tpcpos;
			
			modAgent pcanimscript = walkmaster.oactivepc.GetComponent<modAgent>();
			pcanimscript.extramoves(newtpcpos);
			
			dialoguevalues pcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
			
			
			intriguepcs[inpcintrigueslot] = walkmaster.oactivepc;
			pcscript.iintriguearraypos = inpcintrigueslot;
			
			int icurrentmaster = pcscript.icurrentmasterpclistpos;
			intriguetextures[icurrentmaster].gameObject.SetActive(false);
			icurrentmaster = inpcintrigueslot + 5;
			intriguetextures[icurrentmaster].gameObject.SetActive(true);
			intriguetextures[icurrentmaster].mainTexture = pcscript.txbase;
			intriguetexturesclick[icurrentmaster].opc = walkmaster.oactivepc;
			intriguetexturesclick[icurrentmaster].sloctooltip = "[b]" + pcscript.sfullname + "[/b]";
			
			intriguetexturesclick[icurrentmaster-3].opc = walkmaster.oactivepc;
			
			newnpc(inpcintrigueslot);
		}
		if(bispreview && intriguepcs[inpcintrigueslot] != null)
		{
			ballnullcheckspassed = false;
		}
	}
	
	/// <summary>
	/// In preview a reply is hidden when the creed slot is empty or holds the creed already in use.
	/// Otherwise the creed becomes current and its flavour text is shown.
	/// </summary>
	public void newcreed(int icreed)
	{
			
		pcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
		
		if(bispreview)
		{
			if(!pcscript.creedscripts[icreed] || pcscript.creedscripts[icreed] == pcscript.currentcreed)
			{
				ballnullcheckspassed = false;
			}
		}
		else
		{
			pcscript.currentcreed = pcscript.creedscripts[icreed];
			currentcreedscript = pcscript.currentcreed;
			creedlabelscript.text = currentcreedscript.sknackflavour;
		}
		
	}
	

	/// <summary>
	/// Fills the next button in the current slot's row, so calls must follow pcdialogue and the
	/// count restarts with each newreply.
	/// </summary>
	public void knackpreview(intriguetechnique newtech, GameObject oconvobutton, bool bimpact, bool bisrevealed)
	{
		knackbuttons[iplaceknackcount].gameObject.SetActive(true);
		knackbuttons[iplaceknackcount].setknack(newtech, 0, oconvobutton, bimpact, bisrevealed);
		iplaceknackcount += 1;
	}
	
	
   	//Prime Dialogue calling functions.
	
	public void convogo(GameObject oconvo)
	{
		// Opens a conversation. It sets the static flags, shows the dialogue roots and fills both
		// portraits and names. The conversation object itself becomes onpc, and its FSM is started
		// with "Begin Conversation".
		modAgent.bconvogoing = true;
	    bisindialogue = true;
		
	    oconversation = oconvo;
		odialogueroot.SetActive(true);
		oscrollmaster.SetActive(true);
	    opanelmaster.SetActive(true);
		
		pcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
		
		txpcscript.mainTexture = pcscript.txbase;
		txpcdefault = pcscript.txbase;
	    pcnamescript.text = pcscript.sfullname;
		
		currentcreedscript = pcscript.currentcreed;
		creedlabelscript.text = currentcreedscript.sknackflavour;
		
		convodeets masterscript = oconversation.GetComponent<convodeets>();
		intriguedetails iscript = oconversation.GetComponent<intriguedetails>();
		onpc = oconvo;
		
		npcinfoscript.gameObject.SetActive(true);
		convodeets convoscript = onpc.GetComponent<convodeets>();
		npcnamescript.text = convoscript.sfullname;
		npcinfoscript.text = convoscript.sdescript + convoscript.slongdescript;

		txnpcscript.mainTexture = convoscript.txbase;
		
		setview(convoscript.tpcpos);
		
		masterFSM = oconversation.GetComponent<PlayMakerFSM>();
		masterFSM.Fsm.Event("Begin Conversation");
	}
	
	/// <summary>
	/// Closes the conversation only outside preview. It clears the replies, hides every root,
	/// releases the camera and resets the key registry count.
	/// </summary>
	public void convoend(){
		if(!bispreview)
		{
			newnode();
			ointrigueroot.SetActive(false);
		    onpcintrigueroot.SetActive(false);
		    opcintrigueroot.SetActive(false);
			sheettitle.transform.parent.gameObject.SetActive(false);
			odialogueroot.SetActive(false);
			oscrollmaster.SetActive(false);
		    opanelmaster.SetActive(false);
			
			modAgent.bconvogoing = false;
			walkmaster.bviewfixed = false;
			walkmaster.bisOvergui = false;
			walkmaster.bviewfixed = false;
			bisintrigue = false;
			bisindialogue = false;
			idialoguekeycount = 0;
	    }
	}

    /// <summary>
    /// A negative value is made positive and the direction reversed, so -3 from A to B shows "3"
    /// moving from B to A. Zero adds nothing. Each label is kept in oguianimes for later
    /// destruction.
    /// </summary>
    public void setguianime(Vector3 vstartloc, Vector3 vendloc, int ivalue)
	{
		if(ivalue < 0)
		{
			ivalue = -ivalue;
			Vector3 vsaver = vstartloc;
			vstartloc = vendloc;
			vendloc = vsaver;
		}
		
		
		if(ivalue > 0)
		{
			GameObject oguianimecontainercopy = NGUITools.AddChild(oguianimecontainer, oguianime);
			TweenPosition  tweenpositionscript = oguianimecontainercopy.GetComponent<TweenPosition>();
		
			tweenpositionscript.from = vstartloc;
			tweenpositionscript.to = vendloc;
			
			UILabel thislabel = oguianimecontainercopy.GetComponent<UILabel>();
			thislabel.text = ivalue.ToString();
			thislabel.depth = 10;
			
			oguianimes[iguianimecount] = oguianimecontainercopy;
			iguianimecount += 1;
			
		}
	}
	
	/// <summary>
	/// The stored value changes at once, while the label follows after a one-second delay.
	/// </summary>
	public void setintrvalues(int iintrigueindex, int ivaluemodification)
	{
		int inewvalue = iinfluencenumbers[iintrigueindex] + ivaluemodification;
	    iinfluencenumbers[iintrigueindex] += ivaluemodification;
		StartCoroutine(setintriguevalues(iintrigueindex, inewvalue));
	}
	
	/// <summary>
	/// Outside preview, the unlock state changes at once and the label and tooltip key follow after
	/// one second.
	/// </summary>
	public void unlockintriguenode(int inode, bool bunlock)
	{
	    if(!bispreview)
		 {
			 binfluenceunlocked[inode] = bunlock;
			 StartCoroutine(unorlocknode(inode,bunlock));
		 }
	}
	
	IEnumerator unorlocknode(int iintrigueindex, bool bunlock)
	{
		yield return new WaitForSeconds(1);
		UILabel thislabel = influencenumberlabels[iintrigueindex];
		
		if(bunlock)
		{
			thislabel.text = iinfluencenumbers[iintrigueindex].ToString();
			influencenodetooltips[iintrigueindex].scurrentdescriptionkey = sintriguedescriptionkeysunlocked[iintrigueindex];
		
		}
		else
		{
			
			thislabel.text = "[b][ff0000]?[-][/b]";
			influencenodetooltips[iintrigueindex].scurrentdescriptionkey = sintriguedescriptionkeyslocked[iintrigueindex];
		}
	}
	
	IEnumerator setintriguevalues(int iintrigueindex, int inewvalue)
	{
		yield return new WaitForSeconds(1);
		UILabel thislabel = influencenumberlabels[iintrigueindex];
		thislabel.text = inewvalue.ToString();
	}
	
	/// <summary>
	/// Plays the queued value labels. It removes them after 1.5 seconds and applies the NPC's bane,
	/// plus the rebuke when brebuke is set.
	/// </summary>
	public void fireguianime(bool brebuke)
	{
		clearintpreviews();
		oguianimecontainer.SetActive(true);
		StartCoroutine(endguianimes());
		StartCoroutine(baneupdate(brebuke));
		
	}
	
	IEnumerator endguianimes()
	{
		yield return new WaitForSeconds(1.5f);
		int icount = 0;
		while(icount < iguianimecount)
		{
			DestroyObject(oguianimes[icount]);
			icount += 1;
		}
		iguianimecount = 0;
	}
	
	
	/// <summary>
	/// Banes apply before the first yield, so their effect and any banishment happen immediately.
	/// Only the slot images wait 1.5 seconds to refresh. Five or more banes banish the active PC.
	/// </summary>
	IEnumerator baneupdate(bool brebuke)
	{
		convodeets npcscript = onpc.GetComponent<convodeets>();
		intriguebane banescript = npcscript.banescript;
		
		dialoguevalues pcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
		baneeventscript.sufferbane(banescript, pcscript);
		
		if(brebuke)
		{
			intriguebane rebukescript = npcscript.rebukescript;
			baneeventscript.sufferbane(rebukescript, pcscript);
		}
		
		refreshintriguebanes();
		
		
		if(pcscript.ibanecount > 4)
		{
			pcbanished();
		}
		
		yield return new WaitForSeconds(1.5f);
		
		refreshintriguebanesGUI();
		
	}
	
	/// <summary>
	/// Stops at the first empty bane slot, so tooltips for later slots keep their previous data.
	/// </summary>
	public void refreshintriguebanes()
	{
		int iloop = 0;
		
		dialoguevalues pcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
		for(; iloop < pcscript.banescripts.Length && pcscript.banescripts[iloop]; iloop++)
		{
			baneslotscripts[iloop] = baneslottextures[iloop].gameObject.GetComponent<intriguebanemouseover>();
			baneslotscripts[iloop].banedata = pcscript.banescripts[iloop];
			baneslotscripts[iloop].sbanetooltip = "[b]" + pcscript.banescripts[iloop].sbanename + "[/b] \n" +
												pcscript.banescripts[iloop].sbanefocus + pcscript.banescripts[iloop].sbanedescription +
												"[i]" + pcscript.banescripts[iloop].sbaneflavour + "[/i]";				
	   }
	}
	
	
	/// <summary>
	/// Updates all five slot images, showing tblank for empty ones.
	/// </summary>
	public void refreshintriguebanesGUI()
	{
		int iloop = 0;
		
		dialoguevalues pcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
		
		for(; iloop < 5; iloop++)
		{
			if(pcscript.banescripts[iloop])
			{
				baneslottextures[iloop].mainTexture = pcscript.banescripts[iloop].tbanepic;
			}
			else
			{
				baneslottextures[iloop].mainTexture = tblank;
			}
		}
	}
	
	public void pcbanished()
	{
		dialoguevalues pcscript = walkmaster.oactivepc.GetComponent<dialoguevalues>();
		pcscript.bisbanished = true;
		print("HEY, GUESS WHO JUST GOT BANISHED LIKE A NOOB? IT'S " + walkmaster.oactivepc.name);
	}
	
	/// <summary>
	/// Shows the difference between preview and current value for nodes 0–8, with "?" appended when
	/// the impact is unrevealed. Only positive differences count toward the summary. For example,
	/// current 2 and 5 against preview 4 and 3 show "2" and "-2" and sum to 2, which is a weak
	/// effect. A sum of 0 reports no effect, 3–5 effective, and 6 or more super effective.
	/// </summary>
	public void previewintriguechoice(int[] ipreviewarray, bool bisimpactrevealed, bool bactualimpact)
	{
		int iloop = 0;
		int iloopmax = 9;
		
		int ipreviewnumber = 0;
		
		for(;iloop < iloopmax; iloop++)
		{
			if(iinfluencenumbers[iloop] != ipreviewarray[iloop])
			{
				

			   	int ipreviewtotal = ipreviewarray[iloop] - iinfluencenumbers[iloop];
				string smark = string.Empty;
				if(!bisimpactrevealed)
				{
					smark = "?";
				}
				influencepreviewnumberlabels[iloop].text = ipreviewtotal.ToString() + smark;
				
				if(ipreviewtotal > 0)
				{
					ipreviewnumber += ipreviewtotal;
				}
			}
			else
			{
				influencepreviewnumberlabels[iloop].text = string.Empty;
			}
		}
		
		string spreview = string.Empty;
		if(bisimpactrevealed)
		{
			if(bactualimpact)
			{
				spreview = "[5656e3](+)[-]High Impact.\n";
			}
			else 
			{
				spreview = "[5656e3](-)[-]Low Impact.\n";
			}
		}
		else
		{
			spreview = "[5656e3](?)[-]Impact unknown: Minimum effect is being displayed.\n";
		}
		
		
		string spreviewsump = string.Empty;
		
		
		if(ipreviewnumber == 0)
		{
			spreviewsump = "[ffff00]No Effect! \n[-]This technique will have no effect on your targets at all! Choose another option!";
		}
		
		if(ipreviewnumber > 0 && ipreviewnumber < 3)
		{
			spreviewsump = "[ffff00]Weak Effect! \n[-]This technique will have only minor impact, and may not be doing what you want.";
		}
		
		if(ipreviewnumber > 2 && ipreviewnumber < 6)
		{
			spreviewsump = "[ffff00]Effective! \n[-]This technique will have a solid effect, but you should check to be sure it's doing what you want.";
		}
		
		if(ipreviewnumber > 5)
		{
			spreviewsump = "[ffff00]Super Effective! \n[-]This technique will have a drastic effect, but you should check to be sure it's doing what you want.";
		}
		
		
		knackpreviewsummary.text = spreview + spreviewsump;
	}
	
	public void clearintpreviews()
	{
		for(int iloop = 0; iloop < 9; iloop++)
		{
			influencepreviewnumberlabels[iloop].text = string.Empty;
		}
		knackpreviewsummary.text = string.Empty;
	}
	
	/// <summary>
	/// Dims every other reply to half alpha. It places the readout at the hovered reply with half
	/// that reply's width.
	/// </summary>
	public void mouseoverknack(string sknacktooltip, GameObject oknacksreply)
	{
		for(int iloop = 0; iloop < oreplies.Length; iloop++)
		{
			
			if(oreplies[iloop] != null && oreplies[iloop] != oknacksreply)
			{
			    UIWidget othershidden = oreplies[iloop].GetComponent<UIWidget>();
				othershidden.alpha = 0.5f;
				
			}
			else if(oreplies[iloop] != null && oreplies[iloop] == oknacksreply)
			{
				UIWidget knackheld =  oreplies[iloop].GetComponent<UIWidget>();
				
				knackreadoutlabel.width = knackheld.width/2;
				knackreadoutlabel.text = sknacktooltip;
				oknackreadout.transform.position = oknacksreply.transform.position;
				
				knackreadoutpanel.alpha = 1;
				
			}
		}
	}
	
	public void mouseoverknackclear()
	{
		for(int iloop = 0; iloop < oreplies.Length; iloop++)
		{
			if(oreplies[iloop] != null)
			{
				UIWidget knackheld =  oreplies[iloop].GetComponent<UIWidget>();
				knackheld.alpha = 1;
			
				
			}
		}
		
		knackreadoutpanel.alpha = 0;
	}
	
	/// <summary>
	/// Outside preview, shows the loss screen, clears banishment on all combat PCs and closes the
	/// conversation. intriguevictory does the same with the win text.
	/// </summary>
	public void intriguedefeat()
	{
		if(!bispreview)
		{
			print("DEFEATTTT");
			
			ogameover.SetActive(true);
			Transform wlabel = ogameover.transform.Find("WinLose Label");
			UILabel wlabelscript = wlabel.GetComponent<UILabel>();
			wlabelscript.text = "YOU HAVE LOST";
			
			intrigueclear();
			convoend();
		}
	}
    public void intriguevictory()
	{
	
		if(!bispreview)
		{
			print("VICTORYYY");
			
			ogameover.SetActive(true);
			Transform wlabel = ogameover.transform.Find("WinLose Label");
			UILabel wlabelscript = wlabel.GetComponent<UILabel>();
			wlabelscript.text = "YOU HAVE WON";
			
			intrigueclear();
			convoend();
		}
	}
	
	
	/// <summary>
	/// Clears banishment on every combat PC so the next intrigue starts with the party restored.
	/// </summary>
	public void intrigueclear()
	{
		
		for(int iloop = 0; iloop < walkscript.ocombatpcs.Length; iloop ++)
		{
			if(walkscript.ocombatpcs[iloop])
			{
				dialoguevalues pcconvoscript = walkscript.ocombatpcs[iloop].GetComponent<dialoguevalues>();
				pcconvoscript.bisbanished = false;
			}
		}
	}
	

}
