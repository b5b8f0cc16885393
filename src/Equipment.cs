using UnityEngine;

/// <summary>
/// The base of the armor and wargear assets, so that universalgui's gear slots and drag panels can
/// hold either kind. Each kind keeps its own name, texts and equipment type.
/// </summary>
public class Equipment : ScriptableObject
{
}
