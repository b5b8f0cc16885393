/*
 * Holds item templates; FindItem returns the first item with a matching ID, or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class NGUIItemDatabase : MonoBehaviour {
    public List<NGUIItem> items;

    public NGUIItem FindItem(int ID)
    {
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].ID == ID)
            {
                return items[i];
            }
        }
        return null;
    }
}
