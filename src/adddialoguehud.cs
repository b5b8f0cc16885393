/*
 * Builds a dialogue HUD on its first Update. It places the prefab under the NGUI camera that
 * renders the prefab's layer, points the HUD's UnitHUD at this object and passes it to
 * dialoguehud. It then destroys itself, so this work happens once.
 */
using UnityEngine;

public class adddialoguehud : MonoBehaviour
{
    public GameObject prefab;

    private GameObject child;


    // Update is called once per frame
    void Update()
    {
        print("firing hud construction on "+gameObject);
        if (prefab != null)
        {
            // To make finding a camera easier, we take the layer from the prefab we're about
            // to instantiate, find the camera that is watching that layer, and do the instantiation
            // on whatever our found camera is watching.
            UICamera cam = UICamera.FindCameraForLayer(prefab.layer);

            if (cam != null)
            {
                GameObject go = cam.gameObject;

                // We want to keep any anchors we find attached to the UICamera active, else
                // our child will lose the anchoring effect.
                UIAnchor anchor = go.GetComponentInChildren<UIAnchor>();

                if (anchor != null)
                {
                    go = anchor.gameObject;
                }

                child = GameObject.Instantiate(prefab) as GameObject;
                Transform t = child.transform;
                // Parenting first and then resetting local position, rotation and scale puts the
                // child at the parent's origin at unit scale.
                t.parent = go.transform;
                t.localPosition = Vector3.zero;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
                UnitHUD hud = child.GetComponent< UnitHUD>();
                if (hud != null)
                {
                    hud.target = transform;
                }
            }
            else
            {
                Debug.LogWarning("No camera found for layer " + LayerMask.LayerToName(prefab.layer), gameObject);
            }
        }
        // When prefab is unset or no camera matches its layer, child has not been assigned and is
        // passed here as null.
        dialoguehud hudscript = gameObject.GetComponent<dialoguehud>();

        hudscript.chudata(child);
        Destroy(this);
    }
}
