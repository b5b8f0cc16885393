/*
 * Holds a description string and a texture for an object in the world.
 */
using UnityEngine;

public class worldobject : MonoBehaviour {

	public string sdescript;
	public Texture ttexture;
	
}
