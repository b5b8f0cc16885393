/*
 * Defines the serializable item record and the behaviour of an item lying in the world. Each frame
 * the item slides down onto whatever surface a downward ray hits. During GUI passes it shows its
 * name while the mouse is over its on-screen bounds. A right click within pickupRange adds the
 * item to the inventory and removes the world object. Start must run first, since the other
 * callbacks use the player, inventory and cached transform it looks up by tag.
 */
using UnityEngine;

[System.Serializable]
public class Item
{
    public int ID;
    public string itemName;
    public EquipmentSlotType itemType;
    public Texture2D icon;
    public bool stackable;
    public int stackSize;
    public int maxStackSize;
    public int healAmount;
    public int manaAmount;
    public string useEffect;
    public string tooltip;
    public int armor;
    public int strenght;
    public int dexterity;
    public int vitality;
    public int magic;
    public int health;
    public int mana;
    public bool twoHanded;
    public int minDamage;
    public int maxDamage;
    public float attackSpeed;
    public float dps;
    public int sellPrice;
    public int buyPrice;
    public GameObject worldObject;
}

public class ItemController : MonoBehaviour
{

    public float fallSpeed;
    private Transform myTransform;
    public int pickupRange;
    private InventoryManager inventory;

    private Transform player;
   /// <summary>
   /// Hidden from the Inspector; read for the hover label and handed to the inventory on pickup.
   /// </summary>
   [HideInInspector]public Item item;
   /// <summary>
   /// Reused buffer for the eight projected bounding-box corners, so OnGUI allocates no array per
   /// call.
   /// </summary>
   private Vector3[] pts = new Vector3[8];

     void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        inventory = GameObject.FindGameObjectWithTag("InventoryManager").GetComponent<InventoryManager>();
        myTransform = transform;
    }

    void Update()
    {//Fall Down
        RaycastHit hit;
        if (Physics.Raycast(myTransform.position, -myTransform.up, out hit))
        {
            // Raises the target by half the object's local Y scale so it rests on the surface
            // rather than sunk into it; e.g. a scale of 1 stops the pivot 0.5 units above the hit.
            hit.point = new Vector3(hit.point.x, hit.point.y + (myTransform.localScale.y * 0.5f), hit.point.z);
            // MoveTowards caps each step at fallSpeed * deltaTime, so the drop speed is frame-rate
            // independent and never overshoots the target.
            myTransform.position = Vector3.MoveTowards(myTransform.position, hit.point, Time.deltaTime * fallSpeed);

        }
        //End Fall Down


    }

     void OnGUI()
     {//Show Label onHover
         Bounds bounds = gameObject.GetComponent<Renderer>().bounds;
         Camera cam = Camera.main;
         Vector3 center = bounds.center;
         Vector3 size = bounds.extents;
         // A negative z means the centre is behind the camera, where the projected corners would
         // not describe the object on screen.
         if (cam.WorldToScreenPoint(center).z < 0)
         {
             return;
         }

         // Projects all eight corners of the renderer's world bounds; their screen-space extremes
         // give the rectangle the object covers.
         pts[0] = cam.WorldToScreenPoint(new Vector3(center.x + size.x, center.y + size.y, center.z + size.z));
         pts[1] = cam.WorldToScreenPoint(new Vector3(center.x + size.x, center.y + size.y, center.z - size.z));
         pts[2] = cam.WorldToScreenPoint(new Vector3(center.x + size.x, center.y - size.y, center.z + size.z));
         pts[3] = cam.WorldToScreenPoint(new Vector3(center.x + size.x, center.y - size.y, center.z - size.z));

         pts[4] = cam.WorldToScreenPoint(new Vector3(center.x - size.x, center.y + size.y, center.z + size.z));
         pts[5] = cam.WorldToScreenPoint(new Vector3(center.x - size.x, center.y + size.y, center.z - size.z));
         pts[6] = cam.WorldToScreenPoint(new Vector3(center.x - size.x, center.y - size.y, center.z + size.z));
         pts[7] = cam.WorldToScreenPoint(new Vector3(center.x - size.x, center.y - size.y, center.z - size.z));

         for (int i = 0; i < pts.Length; i++)
         {
             // Screen points count y up from the bottom, while GUI rects and Event.mousePosition
             // count it down from the top, so each y is flipped.
             pts[i].y = Screen.height - pts[i].y;
         }

         // Both extremes start at the first corner and are widened by the other seven.
         Vector3 min = pts[0];
         Vector3 max = pts[0];
         for (int i = 1; i < pts.Length; i++)
         {
             min = Vector3.Min(min, pts[i]);
             max = Vector3.Max(max, pts[i]);
         }
         if (Rect.MinMaxRect(min.x, min.y, max.x, max.y).Contains(Event.current.mousePosition))
         {
             Vector2 nameSize = GUI.skin.box.CalcSize(new GUIContent(item.itemName));
             Vector3 p = Camera.main.WorldToScreenPoint(transform.position);
             p.y = Screen.height - (p.y + 1);


             // Centres the box horizontally on the object's pivot and lifts it one and a half
             // label heights above it.
             Rect rect = new Rect(p.x - nameSize.x * 0.5f, p.y - nameSize.y * 1.5f, nameSize.x, nameSize.y);
             GUI.Box(rect, item.itemName);
         }
     }

     void OnMouseOver()
     {
         // OnMouseOver runs only while the cursor is over this object's collider; the right button
         // must also go down this frame with the player closer than pickupRange.
         if (Input.GetMouseButtonDown(1) && Vector3.Distance(myTransform.position, player.position) < pickupRange )
         {
             // The item goes through InventoryManager.DeepCopy before AddItem, and the world
             // object is then destroyed.
             inventory.AddItem(InventoryManager.DeepCopy(item));
             Destroy(gameObject);
         }
     }
}
