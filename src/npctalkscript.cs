/*
 * Empty component; it imports the dialogue system namespace but declares no members.
 */
using UnityEngine;
using PixelCrushers.DialogueSystem;

public class npctalkscript : MonoBehaviour
{
}
