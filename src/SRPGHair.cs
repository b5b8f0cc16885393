/*
 * Stores a hair model's texture prefix and color underscore choice for SRPGMeshManager.
 */
using UnityEngine;

public class SRPGHair : MonoBehaviour
{
	public string texturePrefix;
	public bool useUnderscores;
	
	void Start()
	{
	
	}

	void Update()
	{
	
	}
}
