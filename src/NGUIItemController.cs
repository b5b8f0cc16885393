/*
 * Lowers a dropped item onto the surface below it. Right-clicking the item adds a DeepCopy to the
 * inventory and destroys the object.
 */
using UnityEngine;
public class NGUIItemController : MonoBehaviour {

    public float fallSpeed;
    Transform myTransform;
    public int pickupRange;
    NGUIInventory inventory;
    [HideInInspector]
    public NGUIItem item;
    

    void Start()
    {
        inventory = GameObject.FindGameObjectWithTag("Inventory").GetComponent<NGUIInventory>();
        myTransform = transform;
    }

    void Update()
    {
        RaycastHit hit;
        if(Physics.Raycast(myTransform.position, -myTransform.up, out hit))
        {
            // The target is raised by half the y scale so the object rests on the surface, and
            // each step is capped at fallSpeed times the frame time.
            hit.point = new Vector3(hit.point.x, hit.point.y + (myTransform.localScale.y * 0.5f),hit.point.z);     

            myTransform.position = Vector3.MoveTowards(myTransform.position, hit.point, Time.deltaTime * fallSpeed);
        }
    }

    void OnPress(bool state)
    {
        if(Input.GetMouseButtonDown(1))
        {
            inventory.AddItem(NGUIInventory.DeepCopy(item));

            Destroy(gameObject);
        }
    }





}
