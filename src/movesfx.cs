/*
 * Asset holding the aura and burst effect prefabs for a move.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "MoveFX", menuName = "BraveTix/FX/MoveFX", order = 3)]
public class movesfx : ScriptableObject
{
	public Transform taura;
	public Transform tburst;
}
