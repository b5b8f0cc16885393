using UnityEngine;

/// <summary>
/// Sits on the travel model of a PC. universalgui and basecharacterinfo write the chosen name into
/// overrideName, so conversations show the PC under that name.
/// </summary>
public class PcDialogue : PixelCrushers.DialogueSystem.OverrideActorName
{
}
