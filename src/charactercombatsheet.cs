/*
 * Holds one combatant's battle state: stats copied from its basecharacterinfo, hit points, banes
 * and forced-move resistances, plus its floating HUD and dialogue barks. characternewmodel or
 * updatecombatmodelstats load the stats. copdmg and flatdmg lower ihitpoints and set bisdead, and
 * copdmg, AIpreviewdmg and critcalc share one damage formula. After a change, guicopattack pushes
 * hit points and bane counts to the HUD and plays hit or death reactions. newcombathud sets up a
 * Unity UI HUD and pchuddata an NGUI one; the preview and fade calls use fields that only
 * newcombathud fills. Barks set the Dialogue System Lua variables BarkerCode and BarkerDamage,
 * then bark BarkConvo.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using PixelCrushers.DialogueSystem;

public class charactercombatsheet : characterbasesheet
{
	//main character script;
	[HideInInspector]
	public GameObject ohud;
	[HideInInspector]
	public combatmaster combatscript;
	[HideInInspector]
	public basecharacterinfo characterscript;
	FoWManager thismanager;
	UISlider hpbar;
	UILabel pcname;
	[HideInInspector]
	public UILabel preview;
	HUDText textfloat;
	//compiled stat from abilites at beginning of battle
	public int ihitpoints = 100;
	public int iaccuracy;
	public int iaggro;
	public int imeleedefence;
	public int irangeddefence;
	public int imovementmod;
	public int ipushresist;
	public int ipullresist;
	public int itauntresist;
	public int ifleeresist;
	public int ilevel = 5;
	public bool bisthreatening;
	public bool bisthreatened;
	[HideInInspector]
	public bool bisprimaryFMtarget = false;
	public bool bdodgingthreat;
	public bool bispc;
	public bool bisdead = false;
	public WeaponStyles FightingStyle;
	public FoeTypes FoeType;
	public creaturetypes creaturetype = new creaturetypes();
	public combatpower[] attacks = new combatpower[5];
	public combatpower[] boosters = new combatpower[5];
	public combatpower[] moves = new combatpower[5];
	public WeaponTypes[] WeaponType = new WeaponTypes[1];
	public List<combatclauseongoingdamage> ongoingsources = new List<combatclauseongoingdamage> ();
	[HideInInspector]
	public Animator anim;
	[HideInInspector]
	public charactercombatmovement movescript;
	public GameObject animatedweapon;
	public GameObject hiddenweapon;
	public Transform tprojectilefirepoint;
	public combatobjective killobjective;
	public SRPGMeshManager thischaractermesh;
	[HideInInspector]
	public int iwilderstacksusedcountforpreview = 0;
	rendercheck thisrendercheck;
	private Text hudcharactername;
	private GameObject hudpreview;
	private Text previewtext;
	private Text banecounttext;
	private Text booncounttext;
	private Slider hpslider;
	private Slider previewhpslider;
	private CanvasGroup hudgroup;
	private Animator hudanim;
	/// <summary>
	/// goInvisible clears this and goVisible sets it, only during combat; while it is false,
	/// fadeincombathud shows nothing.
	/// </summary>
	bool hudlosvisible = true;
	[HideInInspector]
	public UITexture[] hudbanetextures = new UITexture[5];
	public string BarkConvo;
	
	
	/// <summary>
	/// The combat master is found by the object name C1 Combat Master, so that object must exist
	/// when this wakes. Threat state comes from the FoeType serialized on this object.
	/// </summary>
	void Awake()
	{
		#region Get Components
		anim = GetComponent<Animator>();
		movescript = GetComponent<charactercombatmovement>();
		thischaractermesh = GetComponent<SRPGMeshManager>();
		GameObject combatmaster = GameObject.Find("C1 Combat Master");
		combatscript = combatmaster.GetComponent<combatmaster>();
		thisrendercheck = GetComponentInChildren<rendercheck>();
		#endregion
		
		
		
		bisthreatening = threatbyfoetype();
		bisthreatened = false;
		bdodgingthreat = false;
	}
	
	
	
	
	// Use this for initialization
	void Start () 
	{
			// Keeps a characterscript that characternewmodel already assigned, and falls back to
			// the one on this object.
			if (characterscript == null)
		{
		characterscript = GetComponent<basecharacterinfo>();
		}
		bisthreatening = threatbyfoetype();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// FoeType and creature type are copied first, so threat status matches the new model before
	/// the stats reload.
	/// </summary>
	public void characternewmodel(basecharacterinfo newcharacterscript)
	{
		characterscript = newcharacterscript;
		FoeType = characterscript.FoeType;
		creaturetype = characterscript.creaturetype;
		bisthreatening = threatbyfoetype();
		updatecombatmodelstats();
	}
	/// <summary>
	/// Reloads every battle stat from characterscript and its attack and move styles, drops ongoing
	/// damage sources and revives the character. Level is added to both defences and to accuracy
	/// after the copy: base accuracy 3 at level 5 becomes 8. Calling this again re-copies the base
	/// values, so changes made through modaccuracy and the other mod methods are lost.
	/// </summary>
	public void updatecombatmodelstats ()
	{
		ongoingsources.Clear();
		FightingStyle = characterscript.FightingStyle;
		if (movescript)
		{
		movescript.fightstyle(FightingStyle);
		}
		WeaponType = characterscript.WeaponType;
		boosters = characterscript.boosters;
		moves = characterscript.movestyle.moves;
		ilevel = characterscript.ilevel;
		attacks = characterscript.attackstyle.attacks;
		ihitpoints = characterscript.attackstyle.ihitpoints;
		bisdead = false;
		iaccuracy = characterscript.attackstyle.ibaseaccuracy;
		iaggro = characterscript.attackstyle.ibaseaggro;
		imovementmod = characterscript.attackstyle.imovementmod;
		ipushresist = characterscript.attackstyle.ipushresist;
		ipullresist = characterscript.attackstyle.ipullresist;
		itauntresist = characterscript.attackstyle.itauntresist;
		ifleeresist = characterscript.attackstyle.ifleeresist;
		imeleedefence = characterscript.attackstyle.ibasemeleedefence;
		irangeddefence = characterscript.attackstyle.ibaserangeddefence;
		
		imeleedefence += ilevel;
		irangeddefence += ilevel;
		iaccuracy += ilevel;
	}
	
	public void begincombatbanes ()
	{
		// Copies each starting bane without firing the bane GUI. The loop stops at the first empty
		// slot, so any entries after it are skipped.
		for (int i = 0; i < characterscript.basebanelist.Length && characterscript.basebanelist[i] != null; i++)
		{
			copabane(characterscript.basebanelist[i], false);
		}
	}
	public void endcombatbanes ()
	{
		// Removes only banes whose duration is zero or more. After each removal i is stepped back,
		// so slot i is read again.
		for (int i = 0; i < banelist.Length && banelist[i] != null; i++)
		{
		if (ibanedurations[i]>=0)
		{
		combatscript.banemanagerscript.removebane(this, i, banelist[i]);
		i--;
		}
		}
	}
	
	public void clearcombatantbanes ()
	{
		// Removes every bane up to the first empty slot, re-reading slot i after each removal.
		for (int i = 0; i < banelist.Length && banelist[i] != null; i++)
		{
			combatscript.banemanagerscript.removebane(this, i, banelist[i]);
			i--;
		}
	}
	
	
	public void newcombathud(GameObject hudspawwned)
	{
		ohud = hudspawwned;
		hudspawwned.transform.parent = this.transform;
		RectTransform hudrect = hudspawwned.GetComponent<RectTransform>();
		// Divides by the local y scale so the HUD sits two units of the parent's space above the
		// pivot. At scale 2 the local offset is 1.
		float huddistance = 2.0f / transform.localScale.y;
		hudrect.localPosition = new Vector3(0f, huddistance, 0f);
		Canvas hudcanvas = hudspawwned.GetComponent<Canvas>();
		hudcanvas.worldCamera = Camera.main;
		CameraFacingBillboard camerabill = hudspawwned.GetComponent<CameraFacingBillboard>();
		camerabill.m_Camera = Camera.main;
		// These lookups rely on the instance name Combat Character Hud Canvas(Clone), so the HUD
		// must be an instantiated copy, parented here just above.
		hudcharactername = transform.Find("Combat Character Hud Canvas(Clone)/Name").GetComponent<Text>();
		hudpreview = transform.Find("Combat Character Hud Canvas(Clone)/Preview Image").gameObject;
		previewtext = hudpreview.transform.Find("Attack Preview").GetComponent<Text>();
		banecounttext = transform.Find("Combat Character Hud Canvas(Clone)/HPbar Panel/Right Bar Cap/Bane Count").GetComponent<Text>();
		booncounttext = transform.Find("Combat Character Hud Canvas(Clone)/HPbar Panel/Left Bar Cap/Boon Count").GetComponent<Text>();
		hpslider = transform.Find("Combat Character Hud Canvas(Clone)/HPbar Panel/Slider").GetComponent<Slider>();
		previewhpslider = transform.Find("Combat Character Hud Canvas(Clone)/HPbar Panel/Preview Slider").GetComponent<Slider>();
		hudgroup = hudspawwned.GetComponent<CanvasGroup>();
		hudanim = transform.Find("Combat Character Hud Canvas(Clone)").GetComponent<Animator>();
		hudcharactername.text = characterscript.sname;
		previewtext.text = string.Empty;
		banecounttext.text = string.Empty;
		booncounttext.text = string.Empty;
		hpslider.value = 1;
		previewhpslider.value = 1;
	}
	
	public void fadeincombathud(bool bshowtext)
	{
		// hudgroup is set only by newcombathud, so an NGUI HUD from pchuddata never fades in here.
		// bshowtext picks the TextReveal state over plain Reveal.
		if (hudlosvisible == true && hudgroup != null)
		{
			if (bshowtext == true)
			{
				hudanim.SetBool("TextReveal", true);
			}
			else
			{
				hudanim.SetBool("Reveal", true);
			}
		}
	}
	
	public void fadeoutcombathud()
	{
		hudanim.SetBool("Reveal", false);
		hudanim.SetBool("TextReveal", false);
	}
	
	
	/// <summary>
	/// Wires an NGUI HUD instead. It needs children named Name Label, Preview Label and Bane 0 to
	/// Bane 4, and each bane slot that holds a bane gets its picture.
	/// </summary>
	public void pchuddata(GameObject ochild)
	{
		ohud = ochild;
		hpbar = ochild.GetComponentInChildren<UISlider>();
		textfloat = ochild.GetComponent<HUDText>();
		Transform nametransform = ochild.transform.Find("Name Label");
		Transform previewtransform = ochild.transform.Find("Preview Label"); 
		preview = previewtransform.gameObject.GetComponent<UILabel>();
		pcname = nametransform.gameObject.GetComponent<UILabel>();
		pcname.text = characterscript.sname;
		
		for (int i=0; i < 5; i++)
		{
			Transform bshow = ochild.transform.Find("Bane " + i);
			hudbanetextures[i] = bshow.gameObject.GetComponent<UITexture>();	
			if (banelist[i])
			{
				hudbanetextures[i].mainTexture = banelist[i].tbanepic;
			}
		}
		
		goVisible();
	}
	
	
	public void copabane(banedata banetocop, bool bfirebanegui)
	{
		// The bane manager decides how the bane lands; the HUD is then refreshed without treating
		// it as damage.
		combatscript.banemanagerscript.checkbane(banetocop, gameObject, bfirebanegui);
		guicopattack(false);
	}
	
	
	/// <summary>
	/// Subtracts a fixed amount with no defence or crit, and hit points may drop below zero.
	/// </summary>
	public void flatdmg (int iflatdmg)
	{
		ihitpoints -= iflatdmg;
		if (ihitpoints <= 0)
		{
			bisdead = true;
		}
	}
	
	/// <summary>
	/// Applies one hit. Defence is zero when the booster ignores it; otherwise it is melee or
	/// ranged defence, chosen by the attack's defence type. Damage is attack plus booster damage,
	/// and the crit from critcalc is added on top.
	/// </summary>
	public void copdmg(int iattackeraccuracy, bool bprimarydmg, combatattack thisattack, combatbooster thisbooster)
		{
			int iactualdmg;
			int icritratio;
			int idefence;
			if (thisbooster.bignoredefese == true)
			{
				idefence = 0;
			}
			else if (thisattack.DefenceType == DefenceTypes.MeleeDefence)
			{
				idefence = imeleedefence;
			}
			else
			{
				idefence = irangeddefence;
			}
			
			// bonuscritfromstealth multiplies combatscript.currentcombatant's aggro and only feeds
			// the primary crit ratio. Aggro 2 with bonus 3 adds 6.
			int iaggroeffect = combatscript.currentcombatant.iaggro * thisbooster.bonuscritfromstealth;
			
			if (bprimarydmg == true)
			{
				iactualdmg = thisattack.iprimarydmg + thisbooster.iprimarydmg;
				icritratio = thisattack.iprimarycritfactor + thisbooster.iprimarycritfactor + iaggroeffect;
			}
			else
			{
				iactualdmg = thisattack.isecondarydmg + thisbooster.isecondarydmg;
				icritratio = thisattack.isecondarycritfactor + thisbooster.isecondarycritfactor;
			}
			//from attack move into math function
			// the modify for attacker is part of math function
			int icrit = critcalc(iattackeraccuracy, idefence, icritratio, iactualdmg, thisattack, thisbooster);
			ihitpoints = ihitpoints - (iactualdmg + icrit);
			if (ihitpoints <= 0)
			{
				bisdead = true;
			}
			
		}


	
	/// <summary>
	/// Runs the same sums as copdmg without changing hit points. ihpleft goes negative when the hit
	/// would drop hit points below zero.
	/// </summary>
	public void AIpreviewdmg(int iattackeraccuracy, bool bprimarydmg, combatattack thisattack, combatbooster thisbooster, out int idmgpreview, out int ihpleft)
	{
		print ("aipickattacks firing, with this attack: " + thisattack + " and this booster: " + thisbooster);
		int iactualdmg;
		int icritratio;
		int idefence;
		if (thisbooster.bignoredefese == true)
		{
			idefence = 0;
		}
		else if (thisattack.DefenceType == DefenceTypes.MeleeDefence)
		{
			idefence = imeleedefence;
		}
		else
		{
			idefence = irangeddefence;
		}
		
		
		int iaggroeffect = combatscript.currentcombatant.iaggro * thisbooster.bonuscritfromstealth;
		
		if (bprimarydmg == true)
		{
			iactualdmg = thisattack.iprimarydmg + thisbooster.iprimarydmg;
			icritratio = thisattack.iprimarycritfactor + thisbooster.iprimarycritfactor + iaggroeffect;
		}
		else
		{
			iactualdmg = thisattack.isecondarydmg + thisbooster.isecondarydmg;
			icritratio = thisattack.isecondarycritfactor + thisbooster.isecondarycritfactor;
		}
		//from attack move into math function
		// the modify for attacker is part of math function
		int icrit = critcalc(iattackeraccuracy, idefence, icritratio, iactualdmg, thisattack, thisbooster);
		idmgpreview = iactualdmg + icrit;
		ihpleft = ihitpoints - (iactualdmg + icrit);
	}
	
	
	
	/// <summary>
	/// Crit grows with the accuracy margin. With accuracy 8, booster accuracy 0, defence 5, crit
	/// factor 2 and damage 10, icrit is 3 × 2 × 10 = 60, so copdmg deals 70. A negative product is
	/// raised to 0.
	/// </summary>
	public int critcalc(int iaccuracy, int idefencevalue, int icritfactor, int idmg, combatattack thisattack, combatbooster thisbooster)
	{
		int icrit;
		icrit = 0;
		icrit = (iaccuracy + thisbooster.iaccuracy - idefencevalue) * icritfactor * idmg;
		if (icrit < 0)
		{
			icrit = 0;
		}
		return icrit;
	}
	
	public void previewdmghpberset(int ipreviewdmg)
	{
		
		// With 60 hit points and 25 previewed damage, the preview bar shows 0.35.
		int ihpbar = ihitpoints - ipreviewdmg;
		previewhpslider.value = ihpbar/100f;
	}
	
	public void guipreviewattack (string spreview)
	{
		// An empty preview leaves the HUD as it is.
		if (spreview == string.Empty)
		{
			return;
		}
		previewtext.text = spreview;
		fadeincombathud(true);
		hudanim.SetBool("pulsing", true);
	}
	public void guiendattackpreview ()
	{
		fadeoutcombathud();
		hudanim.SetBool("pulsing", false);
	}
	/// <summary>
	/// Call this after any change to hit points or banes. When damagetaken is true, both HP sliders
	/// move and hit or death reactions may play.
	/// </summary>
	public void guicopattack(bool damagetaken)
	{
		if (ohud != null)
		{
		// The counts and the sliders belong to the combat HUD (newcombathud), which an NGUI HUD lacks.
		if (banecounttext != null)
		{
		banecounttext.text = ibadbanecount.ToString();
		booncounttext.text = igoodbooncount.ToString();
		}
		float deltahp = 0f;
		if (damagetaken == true && hpslider != null)
		{
			float floatgoal = ihitpoints / 100f;

			// deltahp is the share of the bar lost. Going from 0.8 to 0.6 gives 0.2, which is
			// passed to the hit bark as BarkerDamage.
			deltahp = hpslider.value - floatgoal;
			hpslider.value =floatgoal;
			previewhpslider.value = floatgoal;
		}
		//update banes
		combatscript.refreshcharacterbanes(gameObject);
		//check for dead and play death animation
		if (bisdead == true && damagetaken == true)
		{
			//play death animation
			anim.SetBool("Dead", true);
			// A death bark always sends 100 as its damage value.
			combatbarkhit(100f);
			fadeoutcombathud();
			// Frees the hex the dead character stood on through movescript's home grid.
			combatscript.currentcombatgrid.deathclearhex(movescript.homegrid);
			//check for killobjective
			if (killobjective && killobjective.gameObject.activeInHierarchy && ! killobjective.bobjectivetriggered)
			{
				killobjective.objectivego();
			}
			
		}
		else if (damagetaken == true)
		{
			combatbarkhit(deltahp);
		}
		}
	}
	
	private void combatbarkhit(float fdamage)
	{
		StartCoroutine(waitthencombatbarkhit(fdamage));
	}
	
	/// <summary>
	/// Waits a quarter second before barking. BarkerCode 0 and the damage are written to Lua even
	/// when BarkConvo is empty.
	/// </summary>
	IEnumerator waitthencombatbarkhit(float fdamage)
	{
		yield return new WaitForSeconds(0.25f);
		string sconvo = BarkConvo;
		DialogueLua.SetVariable("BarkerCode", 0);
		DialogueLua.SetVariable("BarkerDamage", fdamage);
		if (sconvo != null && sconvo != string.Empty)
		{
			DialogueManager.Bark(sconvo, transform);
		}
	}
	
	
	/// <summary>
	/// Maps Move, Search and Flee to codes 101, 102 and 103. Any other action leaves BarkerCode at
	/// its previous Lua value.
	/// </summary>
	public void combatbarkai(aiactions thisaiaction)
	{
		DialogueLua.SetVariable("BarkerDamage", 0f);
		if (thisaiaction == aiactions.Move)
		{
			DialogueLua.SetVariable("BarkerCode", 101);
		}
		if (thisaiaction == aiactions.Search)
		{
			DialogueLua.SetVariable("BarkerCode", 102);
		}
		if (thisaiaction == aiactions.Flee)
		{
			DialogueLua.SetVariable("BarkerCode", 103);
		}
		string sconvo = BarkConvo;
		if (sconvo != null && sconvo != string.Empty)
		{
			DialogueManager.Bark(sconvo, transform);
		}
	}
	
	public void combatbarkattack (int attackbark)
	{
		// An attackbark of zero means no bark at all, and no Lua variables are written.
		if (attackbark == 0)
		{
			return;
		}
		DialogueLua.SetVariable("BarkerDamage", 0f);
		DialogueLua.SetVariable("BarkerCode", attackbark);
		//call convo here
		string sconvo = BarkConvo;
		if (sconvo != null && sconvo != string.Empty)
		{
			DialogueManager.Bark(sconvo, transform);
		}
	}
	public void combatbarkobjective(int barkercode)
	{
		//for objectives
		DialogueLua.SetVariable("BarkerDamage", 0f);
		
		
		
		DialogueLua.SetVariable("BarkerCode", barkercode);
		//call to convo goes here
		string sconvo = BarkConvo;
		if (sconvo != null && sconvo != string.Empty)
		{
			DialogueManager.Bark(sconvo, transform);
		}
	}
	
	
	public void animationgainboon()
	{
		combatscript.refreshcharacterbanes(gameObject);
	}
	
	public void modmeleedefence (int imod)
	{
		imeleedefence += imod;
	}
	public void modrangedefence (int imod)
	{
		irangeddefence += imod;
	}
	public void modaggro (int imod)
	{
		iaggro = iaggro + imod;
	}
	public void modaccuracy (int imod)
	{
		iaccuracy = iaccuracy + imod;
	}
	public void modmovement(int imod)
	{
		imovementmod += imod;
	}
	
	/// <summary>
	/// Adjusts only the resistance for the given forced move type; other types change nothing.
	/// </summary>
	public void modFM (ForcedMoveTypes thismovetype, int imod)
	{
		if (thismovetype == ForcedMoveTypes.Flee)
		{
			ifleeresist += imod;
		}
		if (thismovetype == ForcedMoveTypes.Taunt)
		{
			itauntresist += imod;
		}
		if (thismovetype == ForcedMoveTypes.Push)
		{
			ipushresist += imod;
		}
		if (thismovetype == ForcedMoveTypes.Pull)
		{
			ipullresist += imod;
		}
	}
	
	public void gainongoingdmg(combatclauseongoingdamage thisongoing)
    {
		ongoingsources.Add(thisongoing);
    }
	
	public void loseongoingdmg(combatclauseongoingdamage thisongoing)
    {
		ongoingsources.Remove(thisongoing);
    }
	
	
	public void goInvisible ()
	{
		// Outside combat, calls here change nothing.
		if (combatmaster.bisincombat)
		{
			hudlosvisible = false;
		}
	}
	
	public void goVisible ()
	{
		if (combatmaster.bisincombat)
		{
			hudlosvisible = true;
			guicopattack(false);
		}
	}
	
	public void activatehud (bool bactive)
	{
		if (ohud)
		{
			ohud.SetActive(bactive);
		}
	}
	
	/// <summary>
	/// Only the Enemy foe type counts as threatening.
	/// </summary>
	public bool threatbyfoetype ()
	{
		if (FoeType == FoeTypes.Enemy)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	/// <summary>
	/// Plays a named clip on a legacy Animation component on animatedweapon.
	/// </summary>
	public void animateweapon (string sweaponstring)
	{
		Animation a = animatedweapon.GetComponent<Animation>();
		a.Play(sweaponstring);
	}
	
	/// <summary>
	/// Drives an Animator on animatedweapon through its special integer instead.
	/// </summary>
	public void animateweapon (int iweaponint)
	{
		Animator a = animatedweapon.GetComponent<Animator>();
		a.SetInteger("special", iweaponint);
	}
	
	public void revealweapon ()
	{
		hiddenweapon.SetActive(true);
	}
	
	public void hideweapon ()
	{
		hiddenweapon.SetActive(false);
	}
	

	
}
