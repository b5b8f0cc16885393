using UnityEngine;

/// <summary>
/// Swaps character models and equipment meshes between the travel (TT) and combat versions of a
/// character. It also keeps each character's slots, boosters and fighting style in step with what
/// it wears.
/// </summary>
public class modelmanager : MonoBehaviour
{
	public GameObject malecombatmodel;
	public GameObject malettmodel;
	public GameObject femalecombatmodel;
	public GameObject femalettmodel;
	public wargear twinstrike;
	public wargear unarmed;
	public wargear NA;
	public armor rags;
	
	private walkmaster walkscript;
	private universalgui guiscript;
	
	void Awake ()
	{
		walkscript = GetComponent<walkmaster>();
		guiscript = GetComponent<universalgui>();
	}
	
	/// <summary>
	/// bisfemale only chooses which prefab pair to use. Position and rotation are carried over
	/// from the current models.
	/// </summary>
	public void gender (basecharacterinfo thischaracter, bool bisfemale)
	{
		// Spawns a male model if bisfemale is false, and a female model if it is true (fire this in the character profile)
		GameObject ottmodel;
		GameObject ocombatmodel;
		
		if (bisfemale)
		{
			ottmodel = femalettmodel;
			ocombatmodel = femalecombatmodel;
		}
		else
		{
			ottmodel = malettmodel;
			ocombatmodel = malecombatmodel;
		}

		spawnmodels(ottmodel, ocombatmodel, thischaracter);
	}
	
	/// <summary>
	/// The old models must exist when this runs, because their transforms give the spawn position.
	/// Armor and wargear are reapplied after the swap because the new prefabs carry none of them.
	/// </summary>
	public void spawnmodels (GameObject ottmodel, GameObject ocombatmodel, basecharacterinfo thischaracter)
	{
		// spawns a model, kills the old one
		Transform svector = null;
		
		// Create new TT Model
		svector = thischaracter.ttmodel.transform; // Save old model position
		// Destroy is deferred to the end of the frame, so svector stays readable for the
		// Instantiate on the next line.
		Destroy(thischaracter.ttmodel); // and trash the old model
		thischaracter.ttmodel = Instantiate(ottmodel, svector.position, svector.rotation)as GameObject; // spawn a new model in the same place
		thischaracter.newTTmodel(); // Prep the model for data collection
		// The walk controller holds its own per-index list of travel transforms. Without this
		// update it would keep pointing at the destroyed model.
		walkscript.ttravelpcs[thischaracter.icharacterindex] = thischaracter.ttmodel.transform;
		
		// Create new Combat Model
		svector = thischaracter.combatmodel.transform;
		// The active state is read before destruction so the new combat model is shown or hidden
		// exactly like the old one.
		bool bdaactive = thischaracter.combatmodel.activeSelf;
		charactercombatmovement movementscript = thischaracter.combatmodel.GetComponent<charactercombatmovement>();
		// The line-of-sight object is destroyed separately, so it is not removed together with the
		// combat model.
		Destroy(movementscript.thisplayerlos.gameObject); // kill the related fov object
		Destroy(thischaracter.combatmodel); // and trash the old model
		thischaracter.combatmodel = Instantiate(ocombatmodel, svector.position, svector.rotation)as GameObject;
		thischaracter.newcombatmodel();
		thischaracter.combatmodel.SetActive(bdaactive);
		walkscript.ocombatpcs[thischaracter.icharacterindex] = thischaracter.combatmodel;
		
		// Setup Armor
		newarmor(thischaracter.currentarmor, thischaracter);
		
		//Setup WarefarModels
		erasewargeamodels(thischaracter);
		// Old weapon models are erased first. Placing without erasing would leave duplicate models
		// hanging from the hand points.
		placewargearmodels(thischaracter);
	}
	
	// Armor Stuff
	
	public void newarmor (armor thisarmor, basecharacterinfo thischaracter)
	{
		// The armor mesh is set on both the travel mesh and the combat mesh so the two models look
		// the same.
		thischaracter.currentarmor = thisarmor;
		thischaracter.gainarmorbooster(thisarmor.armorbooster);
		newarmormesh(thisarmor, thischaracter.ttpcscript.thischaractermesh);
		newarmormesh(thisarmor, thischaracter.combatcharacterscript.thischaractermesh);
		thischaracter.combatcharacterscript.updatecombatmodelstats();
	}
	
	/// <summary>
	/// Every armor slot is overwritten, so an armor with no mesh for a slot passes that null
	/// straight into SetMesh.
	/// </summary>
	public void newarmormesh (armor thisarmor, SRPGMeshManager thischaractermesh)
	{
		thischaractermesh.SetMesh(SRPGMeshManager.Slot.Chest, thisarmor.bodyMesh, null);
		thischaractermesh.SetMesh(SRPGMeshManager.Slot.Boots, thisarmor.bootMesh, null);
		thischaractermesh.SetMesh(SRPGMeshManager.Slot.Hands, thisarmor.gloveMesh, null);
		thischaractermesh.SetMesh(SRPGMeshManager.Slot.Legs, thisarmor.legMesh, null);
		thischaractermesh.SetMesh(SRPGMeshManager.Slot.Wrists, thisarmor.wristMesh, null);
	}
	
	// Wargear Stuff
	
	public void newwargear(wargear thisgear, basecharacterinfo thischaracter, bool brighthand)
	{
		// Move current weapon
		if (thisgear.thiswargeartype == wargeartypes.ArrowQuiver)
		{
			// Slot 0 is wargear1 (right hand or quiver) and slot 1 is wargear2 (left hand, bow or
			// shield). Slot 3 means both.
			erasewargearinslot(thisgear, thischaracter, 0);
			thischaracter.wargear1 = thisgear;
			guiscript.setgearslot (0, thisgear);
		}
		if (thisgear.thiswargeartype == wargeartypes.Bow)
		{
			erasewargearinslot(thisgear, thischaracter, 1);
			thischaracter.wargear2 = thisgear;
			guiscript.setgearslot (1, thisgear);
		}
		if (thisgear.thiswargeartype == wargeartypes.OneHanded && brighthand) // Just deal with these now.
		{
			erasewargearinslot(thisgear, thischaracter, 0);
			thischaracter.wargear1 = thisgear;
			guiscript.setgearslot (0, thisgear);
			// The left-hand item's booster is reapplied after the right hand changes.
			if (thischaracter.wargear2) thischaracter.gainwargearbooster(thischaracter.wargear2, false);
		}
		if (thisgear.thiswargeartype == wargeartypes.OneHanded && !brighthand)
		{
			erasewargearinslot(thisgear, thischaracter, 1);
			thischaracter.wargear2 = thisgear;
			guiscript.setgearslot (1, thisgear);
		}
		if (thisgear.thiswargeartype == wargeartypes.TwoHanded)
		{
			erasewargearinslot(thisgear, thischaracter, 3);
			thischaracter.wargear1 = thisgear;
			guiscript.setgearslot (0, thisgear);
			thischaracter.wargear2 = thisgear;
			guiscript.setgearslot (1, thisgear);
		}
		if (thisgear.thiswargeartype == wargeartypes.Shield)
		{
			erasewargearinslot(thisgear, thischaracter, 1);
			thischaracter.wargear2 = thisgear;
			guiscript.setgearslot (1, thisgear);
		}
		// The booster for the new gear is granted once here, whichever branch above placed it.
		thischaracter.gainwargearbooster(thisgear, brighthand);
		//also check for null spaces
		if (thischaracter.wargear1 == null)
		{
			// An empty hand falls back to the unarmed gear, so later code can read wargear1 and
			// wargear2 without null checks.
			thischaracter.wargear1 = unarmed;
			guiscript.setgearslot(0, unarmed);
			thischaracter.gainwargearbooster(unarmed, true);
		}
		if (thischaracter.wargear2 == null)
		{
			thischaracter.wargear2 = unarmed;
			guiscript.setgearslot(1, unarmed);
			thischaracter.gainwargearbooster(unarmed, false);
		}
		// Gain bonus for twin-striking
		if (thischaracter.wargear1 == thischaracter.wargear2 && thischaracter.wargear1.thiswargeartype != wargeartypes.TwoHanded)
		{
			// Holding the same one-handed item in both slots counts as twin-striking. A two-handed
			// weapon fills both slots with one item, so it is excluded.
			thischaracter.gainwargearbooster(twinstrike, false);
		}
		// Switch quiver-only to quiver+n/a
		if (thischaracter.wargear1.thiswargeartype == wargeartypes.ArrowQuiver && thischaracter.wargear2 == unarmed)
		{
			// A quiver with an empty off hand becomes quiver plus NA. NA is skipped when models
			// are placed.
			thischaracter.wargear2 = NA;
			guiscript.setgearslot(1, NA);
			thischaracter.gainwargearbooster(NA, false);
		}
		// Models are rebuilt only after both slots are final, so the fighting style is worked out
		// from the finished pair.
		erasewargeamodels(thischaracter);
		placewargearmodels(thischaracter);
	}
	
	/// <summary>
	/// If the character currently holds a two-handed weapon, both slots are always cleared,
	/// whatever slot was asked for. One item fills both slots and cannot be half removed.
	/// </summary>
	public void erasewargearinslot (wargear newgear, basecharacterinfo thischaracter, int islottoerase)
	{
		// make sure we erase correct slots, no matter what gear we get
		if (thischaracter.wargear1 && thischaracter.wargear1.thiswargeartype == wargeartypes.TwoHanded)
		{
			islottoerase = 3;
		}
		if (thischaracter.wargear2 && thischaracter.wargear2.thiswargeartype == wargeartypes.TwoHanded)
		{
			islottoerase = 3;
		}
		if (islottoerase == 0)
		{
			thischaracter.wargear1 = null;
			thischaracter.losebooster(0);
		}
		else if (islottoerase == 1)
		{
			thischaracter.wargear2 = null;
			thischaracter.losebooster(1);
		}
		else
		{
			thischaracter.wargear1 = null;
			thischaracter.wargear2 = null;
			thischaracter.losebooster(0);
			thischaracter.losebooster(1);
		}
	}
	
	public void erasewargeamodels (basecharacterinfo thischaracter)
	{
		erasewargeamodel(thischaracter.ttmodel);
		erasewargeamodel(thischaracter.combatmodel);
	}
	
	public void erasewargeamodel(GameObject basemodel)
	{
		weaponpoints thispoints = basemodel.GetComponent<weaponpoints>(); // Find the hand
		// Every model in the list is destroyed and the list is then cleared, so the next placement
		// starts from empty.
		foreach (GameObject thiswargear in thispoints.wargearmodels)
		{
			print ("trashing this wargear: "+thiswargear);
			Destroy(thiswargear); // kill each piece of wargear
		}
		thispoints.wargearmodels.Clear(); // clear them from the list
	}
	
	/// <summary>
	/// Both slots must be non-null here, because their weapon types are read straight away.
	/// </summary>
	public void placewargearmodels(basecharacterinfo thischaracter)
	{
		// Set the weapon styles
	   thischaracter.WeaponType[0] = thischaracter.wargear1.thisweapontype;
	   thischaracter.WeaponType[1] = thischaracter.wargear2.thisweapontype;
		
		// Spawn in the right weapons
		placewargearmodel(thischaracter.ttmodel, thischaracter);
		placewargearmodel(thischaracter.combatmodel, thischaracter);
		
		// Check for additional styles
		setfightingstyle(thischaracter);
		
		// Shake hands (assuming 2-hander)
		thischaracter.combatmodel.GetComponent<charactercombatsheet>().updatecombatmodelstats();
	}
	
	/// <summary>
	/// The same placement runs on the travel model and on the combat model.
	/// </summary>
	public void placewargearmodel(GameObject basemodel, basecharacterinfo thischaracter)
	{
		// Place in the new wargear
		placemodelbywargear(thischaracter.wargear1, basemodel, true);
		// Check if either model is a 2-handed weapon - if one of them is, end with it.
		if (thischaracter.wargear1 == thischaracter.wargear2 && thischaracter.wargear1.thiswargeartype == wargeartypes.TwoHanded)
		{
			// A two-handed weapon occupies both slots as one object. Placing wargear2 as well
			// would spawn it a second time.
			return;
		}
		placemodelbywargear(thischaracter.wargear2, basemodel, false);
	}	

	/// <summary>
	/// Null and NA gear spawn nothing. Unarmed also spawns nothing, but it is looked up on the
	/// weapon points first.
	/// </summary>
	private void placemodelbywargear (wargear thisgear, GameObject basemodel, bool brighthand) // brighthand is important for 1-handed weapons
	{
		if (thisgear == null)
			{
				return;
			}
		if (thisgear.thisequipmenttype == equipmenttype.NA)
			{
				return;
			}
		
		weaponpoints thencount = basemodel.GetComponent<weaponpoints>();
		
		if (thisgear.thisequipmenttype == equipmenttype.Unarmed)
		{
		} // Unarmed
		else if (thisgear.thiswargeartype == wargeartypes.ArrowQuiver)
		{
			placemodel(thencount.Righthandweapon, thisgear.wargearobject, thencount, thisgear.thiswargeartype, basemodel); // These are the TT weapons
			// The second quiver object is passed as OneHanded, so it is not registered as the
			// combat sheet's hidden weapon.
			placemodel(thencount.Quiver, thisgear.wargearobject2, thencount, wargeartypes.OneHanded, basemodel); // "Quivers" are excluded because they'd appear duplicated on the TT model
		} // Arrow quivers
		else if (thisgear.thiswargeartype == wargeartypes.Bow)
		{
			placemodel(thencount.Bow, thisgear.wargearobject, thencount, thisgear.thiswargeartype, basemodel);
			// A bracer model is optional on bows.
			if (thisgear.wargearobject2)
			{
				placemodel(thencount.Bracer, thisgear.wargearobject2, thencount, wargeartypes.OneHanded, basemodel);
			}
		} // Bows
		else if (thisgear.thiswargeartype == wargeartypes.OneHanded && brighthand)
		{
			placemodel(thencount.Righthandweapon, thisgear.wargearobject, thencount, thisgear.thiswargeartype, basemodel);
		} // 1H weapon (rh)
		else if (thisgear.thiswargeartype == wargeartypes.OneHanded && !brighthand)
		{
			placemodel(thencount.Lefthandweapon, thisgear.wargearobject, thencount, thisgear.thiswargeartype, basemodel);
		} // 1H weapon (lh)
		else if (thisgear.thiswargeartype == wargeartypes.TwoHanded)
		{
			placemodel(thencount.Righthandweapon, thisgear.wargearobject, thencount, thisgear.thiswargeartype, basemodel);
		} // 2H Weapon
		else if (thisgear.thiswargeartype == wargeartypes.Shield)
		{
			placemodel(thencount.Shield, thisgear.wargearobject, thencount, thisgear.thiswargeartype, basemodel);
		} // Shield (gets put in the off hand or p. much anywhere else)
	}
	
	/// <summary>
	/// The prefab's own world position and rotation are used as the offset from the hand point.
	/// </summary>
	private void placemodel (Transform tspawnpoint, GameObject omodeltspawn, weaponpoints thismodelspoints, wargeartypes thistype, GameObject basemodel)
	{
		GameObject wargearspawned = Instantiate(omodeltspawn)as GameObject; // spawn wargear model, then parent it
		wargearspawned.transform.parent = tspawnpoint;
		wargearspawned.transform.localPosition = omodeltspawn.transform.position;
		wargearspawned.transform.localRotation = omodeltspawn.transform.rotation;
		
		charactercombatsheet charcombatsheet = basemodel.GetComponent<charactercombatsheet>();
			// The travel model has no combat sheet, so these references are only set on the combat
			// model.
			if (thistype == wargeartypes.ArrowQuiver && charcombatsheet != null)
			{
				charcombatsheet.hiddenweapon = wargearspawned;
				charcombatsheet.tprojectilefirepoint = wargearspawned.transform;
			}
			if (thistype == wargeartypes.Bow && charcombatsheet != null)
			{
				charcombatsheet.animatedweapon = wargearspawned;
			}
		
		// Every spawned piece is tracked here so erasewargeamodel can remove it later.
		thismodelspoints.wargearmodels.Add(wargearspawned); // add to list for death management / changing gear
	}
	
	// Check if this should have a different fighting style (e.g. archery)
	public void setfightingstyle (basecharacterinfo thischaracter)
	{
		// this character has to check if they're archery - otherwise, what do we care?
		if (thischaracter.attackstyle.equipment == equipmenttype.Archer)
		{
			thischaracter.FightingStyle = WeaponStyles.BowArrow;
			return;
		}
		
		wargear wpn1 = thischaracter.wargear1;
		wargear wpn2 = thischaracter.wargear2;
      
      // Element First
      if (wpn1.thisweapontype == WeaponTypes.Flame)
      {
          thischaracter.FightingStyle = WeaponStyles.Pyromancy;
          return;
      }
      if (wpn1.thisweapontype == WeaponTypes.Frost)
      {
          thischaracter.FightingStyle = WeaponStyles.Cryromancy;
          return;
      }
      
		// Next, check if this is a bow-arrow configuration.
		if (wpn2.thiswargeartype == wargeartypes.Bow)
		{
			thischaracter.FightingStyle = WeaponStyles.BowArrow;
			return;
		}
		
		// Next, check for 2-handed swing styles
		if (wpn1.thiswargeartype == wargeartypes.TwoHanded)
		{
			if (wpn1.thisweapontype == WeaponTypes.Slash || wpn1.thisweapontype == WeaponTypes.Pierce || wpn1.thisweapontype == WeaponTypes.Bash)
			{
				thischaracter.FightingStyle = WeaponStyles.TwoHandedSwing;
				return;
			}
		}
		
		// Last, check for dual-wielding - doesn't ahve to be matched pairs!
		if (wpn1.thiswargeartype == wargeartypes.OneHanded)
		{
			if (wpn2.thiswargeartype == wargeartypes.OneHanded)
			{
				thischaracter.FightingStyle = WeaponStyles.DualWeapons;
				return;
			}
			if (wpn2.thiswargeartype == wargeartypes.Shield)
			{
				thischaracter.FightingStyle = WeaponStyles.WeaponAndShield;
				return;
			}
		}
	}
	
}
