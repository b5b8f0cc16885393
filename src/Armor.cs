/*
 * Armor asset made from the editor menu, holding display text, a combat booster, an equipment type
 * and per-slot mesh names.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Armor", menuName = "OnePath/Equipment/Armor", order = 1)]
public class armor : Equipment
{
    public string sname;
    public string sdescription;
    public combatbooster armorbooster;

    public equipmenttype thisequipmenttype;

    //customize the mesh of the char very easily.
    public string bodyMesh, legMesh, wristMesh, gloveMesh, bootMesh;

    void OnEnable()
    {
        // Each time the asset is enabled, an empty sname is replaced by the asset's own name.
        if (sname == string.Empty)
        {
            sname = base.name;
        }
    }

}
