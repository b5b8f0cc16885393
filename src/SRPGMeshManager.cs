using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Swaps armor pieces by showing one child mesh per slot and hiding the others, and manages the
/// hair instance and the eyebrow tint on the face texture.
/// </summary>
public class SRPGMeshManager : MonoBehaviour
{
	public List<GameObject> bodyMeshes = new List<GameObject>();
	public List<GameObject> legMeshes = new List<GameObject>();
	public List<GameObject> bootMeshes = new List<GameObject>();
	public List<GameObject> wristMeshes = new List<GameObject>();
	public List<GameObject> handMeshes = new List<GameObject>();
	public List<GameObject> hairMeshes = new List<GameObject>();

	public GameObject baseBody;
	public GameObject baseLegs;
	public GameObject baseBoots;
	public GameObject baseWrists;
	public GameObject baseHands;
	public GameObject baldric;
	public GameObject cloak;

	public Transform hairMount;
	public GameObject defaultHair;
	public string baseFaceTextureName;
	GameObject hairGameObject;
	GameObject hairPrefab;
	bool hairEnabled = true;

	string hairColor = "light brown";

	/// <summary>
	/// Only Chest, Legs, Boots, Wrists and Hands have mesh lists and defaults; SetMesh on any other
	/// slot gets a null list.
	/// </summary>
	public enum Slot
	{
		None,
		//---
		Weapon,
		Shield,
		Helm,
		Shoulders,
		Wrists,
		Boots,
		//---
		Chest,
		Legs,
		Hands,
		Baldric,
		Cloak
	}

	/// <summary>
	/// Cloak and baldric start hidden, before any Start, so callers must opt in to show them.
	/// </summary>
	void Awake()
	{
		ToggleBaldric(false);
		ToggleCloak(false);
	}

	void Start()
	{
		// Skipped if SetHair already ran before Start, so an earlier choice is not replaced by the
		// default.
		if (hairGameObject == null)
		{
			SetHair(defaultHair, "light brown");
		}
	}


	public void ToggleCloak(bool state, string textureName = null)
	{
		if (state)
		{
			cloak.SetActive(true);
			if (textureName != null)
			{
				Texture cloakTexture = (Texture)Resources.Load("Textures/" + textureName);
				cloak.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", cloakTexture);
			}
		}
		else
		{
			cloak.SetActive(false);
		}
	}

	public void ToggleBaldric(bool state, string textureName = null)
	{
		if (state)
		{
			baldric.SetActive(true);
			if (textureName != null)
			{
				Texture bTexture = (Texture)Resources.Load("Textures/" + textureName);
				baldric.GetComponentInChildren<SkinnedMeshRenderer>().material.SetTexture("_MainTex", bTexture);
			}
		}
		else
		{
			baldric.SetActive(false);
		}
	}

	/// <summary>
	/// Set the hair style for the model.
	/// </summary>
	/// <param name="hairStyle">Hair style to set. Pass null to remove hair.</param>
	/// <param name="color">Hair color to set.</param>
	public void SetHair(string hairStyle, string color)
	{
		// Null or an empty string removes the hair; an unmatched name also ends in removal, because
		// FirstOrDefault returns null.
		if (string.IsNullOrEmpty(hairStyle))
		{
			SetHair((GameObject)null, color);
			return;
		}

		// If the hair style contains spaces, replace them with underscores 
		// (this is related to asset bundles and is a long story)
		hairStyle = hairStyle.Replace(' ', '_');

		GameObject hairPrefab = hairMeshes.FirstOrDefault(h => h.name == hairStyle);
		SetHair(hairPrefab, color);
	}

	/// <summary>
	/// Set the hair style for the model.
	/// </summary>
	/// <param name="hairModel">Hair model to set. Pass null to remove hair.</param>
	/// <param name="color">Hair color to set.</param>
	public void SetHair(GameObject hairModel, string color)
	{
		// The old instance is destroyed first, so at most one hair object sits under hairMount.
		if (hairGameObject != null)
			Destroy(hairGameObject);

		string prefix = null;
		// The prefab is kept even when hair is disabled, so ToggleHairEnabled can rebuild it
		// later.
		hairPrefab = hairModel;

		if (hairModel != null && hairEnabled)
		{
			// Grab the prefix to add to the beginning of all the hair textures
			SRPGHair hairScript = hairModel.GetComponent<SRPGHair>();
			prefix = hairScript.texturePrefix;

			hairGameObject = Instantiate(hairModel);
			hairGameObject.transform.parent = hairMount;
			hairGameObject.transform.localPosition = Vector3.zero;
			hairGameObject.transform.localEulerAngles = Vector3.zero;
			hairGameObject.transform.localScale = Vector3.one;

			// Texture names for this hair use one of two forms: "light brown" becomes
			// "light_brown" or "lightbrown".
			if (hairScript.useUnderscores)
				color = color.Replace(' ', '_');
			else
				color = color.Replace(" ", string.Empty);
		}

		SetHairColor(prefix, color);
	}

	public void ToggleHairEnabled(bool enabled)
	{
		hairEnabled = enabled;

		// Toggling enabled is simply a matter of post-processing and recreating the current hair
		SetHair(hairPrefab, hairColor);
	}

	/// <summary>
	/// Sets the hair color.
	/// </summary>
	/// <param name="prefix">Prefix.</param>
	/// <param name="color">Color.</param>
	void SetHairColor(string prefix, string color)
	{
		// Stored even with no hair, because UpdateFaceTexture reads it to choose the eyebrow tint.
		hairColor = color;

		// A null prefix means no hair instance exists, so only the face is updated.
		if (prefix != null)
		{
			// For example, prefix "hairA_" with "light_brown" loads Textures/hairA_light_brown.
			string textureName = prefix + color;

			Texture hairTexture = (Texture)Resources.Load("Textures/" + textureName);

			hairGameObject.GetComponentInChildren<MeshRenderer>().material.SetTexture("_MainTex", hairTexture);
		}
		
		// Update the face texture to have the appropriate eyebrow tint
		UpdateFaceTexture();
	}

	public void SetMesh(Slot slot, string meshName, Texture texture = null)
	{
		GameObject targetMesh;
		List<GameObject> meshes = GetMeshesForSlot(slot);

		// A null name selects the slot's base mesh; this is how RemoveMesh works.
		if (meshName == null)
		{
			targetMesh = GetDefaultMesh(slot);
		}
		else
		{
			targetMesh = meshes.FirstOrDefault(mesh => mesh.name == meshName);
		}

		// If nothing matches, the current meshes stay as they are and nothing is hidden.
		if (targetMesh == null)
		{
			Debug.LogError("Invalid mesh '" + meshName + "' for slot " + slot);
			return;
		}

		targetMesh.SetActive(true);

		//Hide the other meshes in this set
		meshes.Where(mesh => mesh != targetMesh).ToList().ForEach(mesh => mesh.SetActive(false));

		//Set the texture, if any
		if (texture != null)
		{
			// Only the first material whose name lacks "_head" is changed; the head material is
			// left for the face texture.
			if (slot == Slot.Chest)
			{
				//If this is the body texture, pick out the body material and only change that. This prevents the head from being messed up.
				
				foreach (Material m in targetMesh.GetComponent<Renderer>().sharedMaterials)
				{
					if (m.name.IndexOf("_head") == -1)
					{
						if (Application.isEditor)
						{
							m.SetTexture("_MainTex", texture);
						}
						else
						{
							m.SetTexture("_MainTex", texture);
						}
						break;
					}
				}

				// Runs after the chest mesh is activated, because UpdateFaceTexture searches for
				// the active body mesh.
				UpdateFaceTexture();
			}
			else if (Application.isEditor)
			{
				// In the editor the shared material is edited, which affects every renderer that
				// shares it; in a build .material makes a per-renderer copy.
				targetMesh.GetComponent<Renderer>().sharedMaterial.SetTexture("_MainTex", texture);
			}
			else
			{
				targetMesh.GetComponent<Renderer>().material.SetTexture("_MainTex", texture);
			}
		}
		
		
	}

	void UpdateFaceTexture()
	{
		GameObject bodyMesh = GetMeshesForSlot(Slot.Chest).Where(m => m.activeInHierarchy).FirstOrDefault();
		if (bodyMesh == null)
		{
			Debug.LogError("Unable to find the active body mesh");
			return;
		}

		if (hairColor != string.Empty)
		{
			// For example, base name "face" with color "light_brown" loads
			// Textures/face_light_brown; if that texture is missing, the face is left unchanged.
			Texture faceTexture = (Texture)Resources.Load("Textures/" + baseFaceTextureName + "_" + hairColor);
			if (faceTexture == null)
				return;
			
			foreach (Material m in bodyMesh.GetComponent<Renderer>().sharedMaterials)
			{
				if (m.name.IndexOf("_head") != -1)
				{
					if (Application.isEditor)
					{
						m.SetTexture("_MainTex", faceTexture);
					}
					else
					{
						m.SetTexture("_MainTex", faceTexture);
					}
				}
			}
			
		}
	}

	public void RemoveMesh(Slot slot)
	{
		SetMesh(slot, null);
	}

	GameObject GetDefaultMesh(Slot slot)
	{
		switch (slot)
		{
			case Slot.Chest:
				return baseBody;
			case Slot.Legs:
				return baseLegs;
			case Slot.Boots:
				return baseBoots;
			case Slot.Wrists:
				return baseWrists;
			case Slot.Hands:
				return baseHands;
			default:
				return null;
		}
	}

	List<GameObject> GetMeshesForSlot(Slot slot)
	{
		switch (slot)
		{
			case Slot.Chest:
				return bodyMeshes;
			case Slot.Legs:
				return legMeshes;
			case Slot.Boots:
				return bootMeshes;
			case Slot.Wrists:
				return wristMeshes;
			case Slot.Hands:
				return handMeshes;
			default:
				return null;
		}
	}
}
