/*
 * Builds an interactive viewer that spawns a male or female character prefab and lets the user
 * switch its animation, armor set, hair style and hair color through immediate-mode GUI. Start
 * fills the fixed armor and color tables, then creates the character. Each selection is stored as
 * an index and pushed into the character's SRPGMeshManager or Animation component. Switching
 * gender destroys and recreates the character, so armor and animation are reapplied from the
 * stored indices, and the hair and animation lists are rebuilt from each new instance.
 */
using UnityEngine;
using System.Collections.Generic;
public class SRPGDemoScene : MonoBehaviour
{
	public GameObject malePrefab;
	public GameObject femalePrefab;
	GameObject player;
	SRPGMeshManager meshManager;
	int optionWindowIndex;
	List<string> animationList = new List<string>();

	Vector2 animationScrollPosition;
	int animationSelectedIndex;

	List<ArmorSet> armorSets = new List<ArmorSet>();
	List<string> armorSetNames = new List<string>();

	Vector2 armorScrollPosition;
	int armorSelectedIndex;
	bool cloakEnabled = false;
	bool baldricEnabled = false;

	bool isMale = false;

	List<GameObject> hairMeshes = new List<GameObject>();
	List<string> hairNames = new List<string>();
	int hairSelectedIndex;

	List<string> hairColors = new List<string>();
	/// <summary>
	/// Index 3 is "light_brown", matching the mesh manager's own default of "light brown".
	/// </summary>
	int hairColorSelectedIndex = 3;

	void Start()
	{
		// Create the available armor and mesh set lists
		hairColors.Add("black");
		hairColors.Add("dark_brown");
		hairColors.Add("light_blond");
		hairColors.Add("light_brown");
		hairColors.Add("light_red");
		hairColors.Add("white");

		ArmorSet naked = new ArmorSet
		{
			name = "Naked",
			bodyMesh = "Normal_Body",
			legMesh = "Normal_Legs",
			wristMesh = "Normal_Wrists",
			gloveMesh = "Normal_Gloves",
			bootMesh = "Normal_Boots"
		};
		armorSets.Add(naked);
		ArmorSet leather = new ArmorSet
		{
			name = "Leather",
			bodyMesh = "Leather_Body_Armor",
			legMesh = "Leather_Legs",
			wristMesh = "Normal_Wrists",
			gloveMesh = "Normal_Gloves",
			bootMesh = "Leather_Boots"
		};
		armorSets.Add(leather);
		ArmorSet bulky = new ArmorSet
		{
			name = "Bulky",
			bodyMesh = "Bulky_Body",
			legMesh = "Bulky_Legs",
			wristMesh = "Bulky_Wrists",
			gloveMesh = "Bulky_Gloves",
			bootMesh = "Bulky_Boots"
		};
		armorSets.Add(bulky);
		ArmorSet plate = new ArmorSet
		{
			name = "Plate",
			bodyMesh = "Platemail_Body",
			legMesh = "Platemail_Legs",
			wristMesh = "Platemail_Wrists",
			gloveMesh = "Bulky_Gloves",
			bootMesh = "Platemail_Boots"
		};
		armorSets.Add(plate);
		ArmorSet robe = new ArmorSet
		{
			name = "Robe",
			bodyMesh = "Robe_Body",
			legMesh = "Robe_Legs",
			wristMesh = "Robe_Wrists",
			gloveMesh = "Normal_Gloves",
			bootMesh = "Leather_Boots"
		};
		armorSets.Add(robe);
		ArmorSet nature = new ArmorSet
		{
			name = "Nature",
			bodyMesh = "Nature_Body",
			legMesh = "Nature_Legs",
			wristMesh = "Nature_Wrists",
			gloveMesh = "Nature_Gloves",
			bootMesh = "Nature_Boots"
		};
		armorSets.Add(nature);
		ArmorSet venom = new ArmorSet
		{
			name = "Vernom",
			bodyMesh = "VenomRobeBody",
			legMesh = "VenomRobeLegs",
			wristMesh = "VenomRobeWrists",
			gloveMesh = "Normal_Gloves",
			bootMesh = "Leather_Boots"
		};
		armorSets.Add(venom);

		foreach (ArmorSet set in armorSets)
		{
			armorSetNames.Add(set.name);
		}

		// Create the player object
		CreateSRPGDemoPlayer(true);
		// Index 4 is the Robe set, so the first character appears robed.
		SetArmor(4);
	}

	void CreateSRPGDemoPlayer(bool male)
	{
		// Only one character exists at a time, so the old one is destroyed before its replacement
		// is spawned.
		if (player != null)
			Destroy(player);

		this.isMale = male;

		player = Instantiate(male ? malePrefab : femalePrefab);
		player.transform.parent = transform;
		player.transform.localPosition = Vector3.zero;
		meshManager = player.GetComponent<SRPGMeshManager>();

		hairMeshes.Clear();
		hairNames.Clear();
		// Hair choices are copied from the new instance, so the hair grid lists whatever that
		// prefab's manager holds.
		foreach (GameObject h in meshManager.hairMeshes)
		{
			hairMeshes.Add(h);
			hairNames.Add(h.name);
		}

		animationList.Clear();
		int i = 0;
		foreach (AnimationState state in player.GetComponent<Animation>())
		{
			// Every clip is set to loop so the selected animation keeps playing while it is
			// viewed.
			player.GetComponent<Animation>()[state.name].wrapMode = WrapMode.Loop;
			// Strips the nine-character "Sequence_" prefix for display, so "Sequence_idle" becomes
			// "idle"; SetActiveAnimationIndex adds the prefix back.
			animationList.Add(state.name.Substring(9));

			// While the selection is still 0 it jumps to the idle clip's position; any other
			// stored selection survives a recreation.
			if (animationSelectedIndex == 0 && state.name == "Sequence_idle")
				animationSelectedIndex = i;

			i++;
		}
	}

	void OnGUI()
	{
		// This is the main option window. 
		optionWindowIndex = GUI.SelectionGrid(new Rect(5, 5, 400, 40), optionWindowIndex, new string[] { "Animation", "Armor", "Hair" }, 3);

		// Add controls to change the model type (male vs female)
		bool male = GUI.Toggle(new Rect(425, 15, 90, 20), false, "Male");
		// Both toggles are drawn unchecked every frame, so each returns true only on the frame it
		// is clicked and works as a button.
		bool female = GUI.Toggle(new Rect(510, 15, 90, 20), false, "Female");

		if (male)
		{
			// A fresh instance starts with its prefab's meshes and animation, so the stored armor
			// and animation choices are reapplied.
			CreateSRPGDemoPlayer(true);
			SetArmor(armorSelectedIndex);
			SetActiveAnimationIndex(animationSelectedIndex);
		}

		if (female)
		{
			CreateSRPGDemoPlayer(false);
			SetArmor(armorSelectedIndex);
			SetActiveAnimationIndex(animationSelectedIndex);
		}


		// These are the individual options GUI
		if (optionWindowIndex == 0)
		{
			DrawAnimationGui();
		}
		else if (optionWindowIndex == 1)
		{
			DrawArmorGui();
		}
		else if (optionWindowIndex == 2)
		{
			DrawHairGui();
		}
	}

	void DrawHairGui()
	{
		Rect hairRect = new Rect(10, 50, 160, hairNames.Count * 40);

		int newSetIndex = GUI.SelectionGrid(hairRect, hairSelectedIndex, hairNames.ToArray(), 1);

		// Each row is 40 pixels tall. The hair grid spans from 50 to 50 + count*40, so the color
		// grid starts 30 pixels below it, for example at 240 for four styles.
		Rect hairColorRect = new Rect(10, hairNames.Count * 40 + 80, 160, hairColors.Count * 40);

		int newHairColorIndex = GUI.SelectionGrid(hairColorRect, hairColorSelectedIndex, hairColors.ToArray(), 1);

		if (newSetIndex != hairSelectedIndex)
		{
			SetHair(newSetIndex);
		}

		if (newHairColorIndex != hairColorSelectedIndex)
		{
			SetHairColor(newHairColorIndex);
		}
	}

	void SetHairColor(int hairColorIndex)
	{
		hairColorSelectedIndex = hairColorIndex;
		GameObject hair = hairMeshes[hairSelectedIndex];
		// The mesh manager destroys and re-instantiates the hair object even when only the color
		// changes, then retints the face texture for the eyebrows.
		meshManager.SetHair(hair, GetHairColor(hairColorSelectedIndex));
	}

	string GetHairColor(int hairColorSelectedIndex)
	{
		if (isMale)
		{
			return hairColors[hairColorSelectedIndex];
		}
		else
		{
			// The female names drop their underscores, so "light_brown" becomes "lightbrown".
			// These names contain no spaces, so the manager's space handling leaves either form as
			// it is.
			return hairColors[hairColorSelectedIndex].Replace("_", string.Empty);
		}
	}

	void SetHair(int hairIndex)
	{
		hairSelectedIndex = hairIndex;

		GameObject hair = hairMeshes[hairIndex];
		meshManager.SetHair(hair, GetHairColor(hairColorSelectedIndex));
	}

	void DrawArmorGui()
	{
		cloakEnabled = GUI.Toggle(new Rect(180, 50, 90, 20), cloakEnabled, "Show Cloak");
		baldricEnabled = GUI.Toggle(new Rect(300, 50, 90, 20), baldricEnabled, "Show Baldric");
		// These run on every GUI call, so the cloak and baldric active state always follows the
		// toggles.
		meshManager.ToggleBaldric(baldricEnabled);
		meshManager.ToggleCloak(cloakEnabled);

		Rect scrollRect = new Rect(10, 50, 160, 500);
		Rect contentRect = new Rect(10, 0, 140, 400);
		
		armorScrollPosition = GUI.BeginScrollView(scrollRect, armorScrollPosition, contentRect);

		// A changed index is applied only after the scroll view is closed.
		int newSetIndex = GUI.SelectionGrid(contentRect, armorSelectedIndex, armorSetNames.ToArray(), 1);

		GUI.EndScrollView();
		
		if (newSetIndex != armorSelectedIndex)
		{
			SetArmor(newSetIndex);
		}
	}

	void SetArmor(int armorIndex)
	{
		armorSelectedIndex = armorIndex;
		// Only the five body slots change here; the cloak and baldric follow their toggles. A mesh
		// name missing from a slot's list makes SetMesh log an error and leave that slot as it
		// was.
		ArmorSet armor = armorSets[armorIndex];

		meshManager.SetMesh(SRPGMeshManager.Slot.Chest, armor.bodyMesh);
		meshManager.SetMesh(SRPGMeshManager.Slot.Boots, armor.bootMesh);
		meshManager.SetMesh(SRPGMeshManager.Slot.Hands, armor.gloveMesh);
		meshManager.SetMesh(SRPGMeshManager.Slot.Legs, armor.legMesh);
		meshManager.SetMesh(SRPGMeshManager.Slot.Wrists, armor.wristMesh);

	}

	void DrawAnimationGui()
	{
		Rect scrollRect = new Rect(10, 50, 200, 500);
		// The content height is fixed at 3900, and SelectionGrid divides it evenly among all clip
		// names.
		Rect contentRect = new Rect(10, 0, 180, 3900);

		animationScrollPosition = GUI.BeginScrollView(scrollRect, animationScrollPosition, contentRect);

		int newAnimIndex = GUI.SelectionGrid(contentRect, animationSelectedIndex, animationList.ToArray(), 1);

		GUI.EndScrollView();

		if (newAnimIndex != animationSelectedIndex)
		{
			SetActiveAnimationIndex(newAnimIndex);
		}
	}

	void SetActiveAnimationIndex(int animIndex)
	{
		animationSelectedIndex = animIndex;
		// PlayNow crossfades over 0.2 seconds straight into the chosen clip, and the second call
		// queues idle to follow it.
		player.GetComponent<Animation>().CrossFadeQueued("Sequence_" + animationList[animIndex], 0.2f, QueueMode.PlayNow);
		player.GetComponent<Animation>().CrossFadeQueued("Sequence_idle");
	}

	/// <summary>
	/// These mesh names are matched against GameObject names in the manager's per-slot lists.
	/// </summary>
	class ArmorSet
	{
		public string name;
		public string bodyMesh;
		public string legMesh;
		public string wristMesh;
		public string gloveMesh;
		public string bootMesh;
	}
}
