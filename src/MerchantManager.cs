/*
 * Draws and runs the single merchant window that MerchantController instances open. Update
 * recomputes the layout from the screen size each frame and closes the windows on Escape. OnGUI
 * draws three tabs over the active merchant's weapon, armor and miscellaneous lists. It sells an
 * inventory item dropped on any slot, buys on right click, and opens a quantity window on
 * shift-click. It shares drag state with InventoryManager, and the tooltip text built while slots
 * are drawn is shown afterwards so it lies on top of the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class MerchantManager : MonoBehaviour
{

    public GUISkin mySkin;
    [HideInInspector]
    public List<Item> itemsWeapons;
    [HideInInspector]
    public List<Item> itemsArmor;
    [HideInInspector]
    public List<Item> itemsMisc;

    public Texture2D merchantBackground;
    public Texture2D slotBackground;
    public Texture2D slotRectFrame;
    public Texture2D tabBackgroundImage;
    public Texture2D tabBackgroundHoverImage;
    public Texture2D hoverFrame;
    public Texture2D closeButton;
    public Texture2D closeButtonHover;

    private Rect merchantRect;
    private Rect slotRect;
    private Rect tabsRect;
    private Rect stackSizeRect;

    /// <summary>
    /// merchantSlotAmount slots are drawn whatever the list lengths; merchantWidth is the number of
    /// columns.
    /// </summary>
    public int merchantSlotAmount;
    private float merchantSlotSize;
    public int merchantWidth;
    private float slotBorder;

    /// <summary>
    /// Quantity chosen in the stack-size window; reset to 0 when that window closes through a
    /// purchase or Cancel.
    /// </summary>
    private int stackSize;
    private Item stackSizeItem;

    [HideInInspector]
    public bool showMerchantWindow;

    private bool showStackSizeWindow;
    private bool toolTip;
    /// <summary>
    /// 0 shows weapons, 1 armor and 2 miscellaneous; it chooses which list the slots index into.
    /// </summary>
    private int tabState;

    [HideInInspector]
    public InventoryManager inventory;
    
    private string currentTooltip;

    [HideInInspector]
    public MerchantController merchant;

    private Transform itemHolder;

    void Start()
    {
        tabState = 0;
        inventory = GameObject.FindGameObjectWithTag("InventoryManager").GetComponent<InventoryManager>();
        showMerchantWindow = false;

    }

    void Update()
    {
        // The window is 90% of the screen height tall and 0.625 times that wide, 1.5% in from the
        // left and 5% down; e.g. 1920x1080 gives 607.5x972 at (28.8, 54).
        merchantRect = new Rect((Screen.width) * 0.015f, (Screen.height) * 0.05f, Screen.height * 0.9f * 0.625f, Screen.height * 0.9f);
        slotRect = new Rect(merchantRect.width * 0.015f, merchantRect.height * 0.15f, merchantRect.width * 0.967f, merchantRect.height * (0.79f));
        tabsRect = new Rect(merchantRect.width * 0.1f, merchantRect.height * 0.075f, merchantRect.width * 0.8f, merchantRect.height * 0.04f);
        slotBorder = Screen.width * 0.0005f;

        // Each column gets the slot area width minus one border per column and a 5.5% margin,
        // divided by the column count; e.g. width 600, 5 columns and border 1 give (600 - 5 - 33)
        // / 5 = 112.4.
        merchantSlotSize = (slotRect.width - merchantWidth * slotBorder - slotRect.width * 0.055f) / merchantWidth;



        if (Input.GetKeyDown(KeyCode.Escape) && showMerchantWindow)
        {
            showMerchantWindow = false;
            showStackSizeWindow = false;
        }
    }

    void OnGUI()
    {
        // Cleared every GUI pass, so the tooltip lasts only while a slot is hovered in the current
        // pass.
        currentTooltip = string.Empty;
        GUI.skin = mySkin;

        Event curEvent = Event.current;


        if (showMerchantWindow)
        {
            DrawMerchantWindow(curEvent);
            // Registers this manager on the inventory in every pass where the window is shown.
            inventory.merchant = this;
            
        }


        if (toolTip)
        {
            // Drawn after the merchant window so the box sits above the slots.
            ShowTooltip();
        }

        if (showStackSizeWindow)
        {
            GUI.Window(1, stackSizeRect, DrawStacksizeWindow, stackSizeItem.itemName);
        }




    }

    void DrawMerchantWindow(Event curEvent)
    {

        if (merchantBackground)
        {
            GUI.DrawTexture(merchantRect, merchantBackground);
        }
        else
        {
            GUI.Box(merchantRect, "Merchant");
        }

        GUILayout.BeginArea(merchantRect);
        //Close button
        Rect closeButtonRect;
        // Sized from merchantRect and hit-tested in coordinates local to the area begun above,
        // which is also where curEvent.mousePosition is measured.
        closeButtonRect = new Rect(merchantRect.width * 0.932f, merchantRect.height * 0.0085f, merchantRect.width * 0.05f, merchantRect.width * 0.05f);
        if (closeButtonRect.Contains(curEvent.mousePosition))
        {
            GUI.DrawTexture(closeButtonRect, closeButtonHover);
            if (curEvent.type == EventType.MouseDown)
            {
                showMerchantWindow = false;
                showStackSizeWindow = false;
            }
        }
        else
        {
            GUI.DrawTexture(closeButtonRect, closeButton);
        }
        //end close button
        GUI.Label(new Rect(merchantRect.width * 0.5f - mySkin.FindStyle("InventoryLabel").CalcSize(new GUIContent(merchant.name)).x * 0.25f, merchantRect.height * 0.007f, merchantRect.width * 0.1f, merchantRect.height * 0.05f), merchant.name, "InventoryLabel");

        GUILayout.BeginArea(tabsRect);
        Rect tab1Rect = new Rect(0, 0, tabsRect.width * 0.3f, tabsRect.height);
        // Each tab takes 30% of the strip with 5% gaps, so tab 2 starts at 35% and tab 3 at 70% of
        // its width.
        Rect tab2Rect = new Rect(tabsRect.width * 0.3f + tabsRect.width * 0.1f / 2, 0, tabsRect.width * 0.3f, tabsRect.height);
        Rect tab3Rect = new Rect(tabsRect.width * 0.6f + 2 * tabsRect.width * 0.1f / 2, 0, tabsRect.width * 0.3f, tabsRect.height);

        GUI.DrawTexture(tab2Rect, tabBackgroundImage);
        GUI.DrawTexture(tab3Rect, tabBackgroundImage);
        if (tab1Rect.Contains(curEvent.mousePosition))
        {
            GUI.DrawTexture(tab1Rect, tabBackgroundHoverImage);
            if (curEvent.type == EventType.MouseDown)
            {
                tabState = 0;
            }

        }
        else
        {
            GUI.DrawTexture(tab1Rect, tabBackgroundImage);
        }
        if (tab2Rect.Contains(curEvent.mousePosition))
        {
            GUI.DrawTexture(tab2Rect, tabBackgroundHoverImage);
            if (curEvent.type == EventType.MouseDown)
            {
                tabState = 1;
            }
        }
        else
        {
            GUI.DrawTexture(tab2Rect, tabBackgroundImage);
        }
        if (tab3Rect.Contains(curEvent.mousePosition))
        {
            GUI.DrawTexture(tab3Rect, tabBackgroundHoverImage);
            if (curEvent.type == EventType.MouseDown)
            {
                tabState = 2;
            }
        }
        else
        {
            GUI.DrawTexture(tab3Rect, tabBackgroundImage);
        }


        

        // Labels come after the backgrounds so the text is drawn over them.
        GUI.Label(tab1Rect, "Weapons", "TabButton");
        GUI.Label(tab2Rect, "Armor", "TabButton");
        GUI.Label(tab3Rect, "miscellaneous", "TabButton");

        GUILayout.EndArea();


        if (slotRectFrame)
        {
            GUI.DrawTexture(slotRect, slotRectFrame);
        }
        else
        {
            GUI.Box(slotRect, string.Empty);
        }
        GUILayout.BeginArea(slotRect);


        for (int i = 0; i < merchantSlotAmount; i++)
        {

            // Slots fill row by row: with merchantWidth 5, slot 7 lands in row 1, column 2.
            int y = i / merchantWidth;
            int x = i % merchantWidth;

            Rect deleteRect = new Rect(slotRect.width * 0.0275f + x * (merchantSlotSize + slotBorder), slotRect.width * 0.025f - slotBorder * 0.5f + y * (merchantSlotSize + slotBorder), merchantSlotSize, merchantSlotSize);

            // Releasing an item dragged from the inventory over any slot, filled or empty, sells
            // it and ends the drag.
            if (deleteRect.Contains(curEvent.mousePosition))
            {
                if (inventory.dragging && curEvent.type == EventType.MouseUp)
                {
                    inventory.dragging = false;
                    inventory.SellItem(inventory.draggedItem);
                    inventory.draggedItem = null;

                }
            }
            // A fresh item with an empty name represents an empty slot whenever the active tab's
            // list has no entry at index i.
            Item item = new Item();
            item.itemName = string.Empty;
            if(tabState == 0 && itemsWeapons.Count > i)
            {
               
                item = itemsWeapons[i];
               
            }
            else if(tabState == 1 && itemsArmor.Count > i)
            {
                item = itemsArmor[i];
                
            }
            else if (tabState == 2 && itemsMisc.Count > i)
            {
                item = itemsMisc[i];
                
            }

            if(item.itemName == string.Empty )
            {
                // Hover frames are suppressed while the quantity window is open.
                if (deleteRect.Contains(curEvent.mousePosition) && !showStackSizeWindow)
                {
                    GUI.DrawTexture(deleteRect, slotBackground);
                    GUI.DrawTexture(deleteRect, hoverFrame);
                }
                else
                {
                    GUI.DrawTexture(deleteRect, slotBackground);
                }
            }
            else
            { 
                if (deleteRect.Contains(curEvent.mousePosition) && !showStackSizeWindow)
                {
                    GUI.DrawTexture(deleteRect, slotBackground);
                    GUI.DrawTexture(deleteRect, item.icon);
                    GUI.DrawTexture(deleteRect, hoverFrame);
                }

                else if (item.icon)
                {
                    GUI.DrawTexture(deleteRect, slotBackground);
                    GUI.DrawTexture(deleteRect,item.icon);
                }
                else
                {
                    GUI.Box(deleteRect,"i");
                }

                if (deleteRect.Contains(curEvent.mousePosition))
                {
                    currentTooltip = GenerateTooltip(item);
                    // A right click buys one unit. Weapon and armor purchases also remove the
                    // entry from the shared list, which shifts later entries one slot left.
                    // Miscellaneous entries stay on offer.
                    if (curEvent.type == EventType.MouseDown && curEvent.button == 1)
                    {
                        BuyItem(item);
                        if(tabState == 0)
                        {
                            itemsWeapons.Remove(item);
                        }
                        else if (tabState == 1)
                        {
                            itemsArmor.Remove(item);
                        }
                    }
                    //Shift-click = stackSizeWindow


                    else if (curEvent.button == 0 && curEvent.clickCount == 1 && curEvent.shift && item.stackable)
                    {
                        // Shift plus a single left click on a stackable item opens the quantity
                        // window just below the cursor, pushed to x 5 if it would start past the
                        // left edge.
                        stackSizeItem = item;
                        stackSizeRect = new Rect(curEvent.mousePosition.x - 37.5f, curEvent.mousePosition.y + 75, 150, 100);

                        if (stackSizeRect.xMin < 0)
                        {
                            stackSizeRect.x = 5;
                        }


                        showStackSizeWindow = true;
                    }
                }

            }


        }



        // toolTip tells OnGUI whether a slot was hovered; ShowTooltip also checks
        // showMerchantWindow, so a flag left set after closing draws nothing.
        GUI.tooltip = currentTooltip;
        if (!string.IsNullOrEmpty(GUI.tooltip))
        {
            toolTip = true;
        }
        else
        {
            toolTip = false;
        }

        GUILayout.EndArea();
        GUILayout.EndArea();
    }

    void DrawStacksizeWindow(int id)
    {

        // Gives the quantity field keyboard focus when nothing is focused, so digits can be typed
        // at once.
        if (GUI.GetNameOfFocusedControl() == string.Empty)
        {
            GUI.FocusControl("1");
           
        }
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("<"))
        {
            stackSize--;
        }
        // Non-digit characters are blanked before the text area handles the event, so only digits
        // reach the field.
        if (Event.current.character >= '0' && Event.current.character <= '9') { } else { Event.current.character = '\0'; }
        GUI.SetNextControlName("1");
        string text = GUILayout.TextArea(stackSize.ToString());

        // On failure TryParse writes 0 into stackSize, e.g. when the field is emptied.
        if (int.TryParse(text, out stackSize))
        {
            stackSize = int.Parse(text);
        }
        // Clamps to 0..maxStackSize; e.g. typing 250 with a maximum of 20 gives 20.
        if (stackSize < 0)
        {
            stackSize = 0;
        }
        if (stackSize > stackSizeItem.maxStackSize)
        {
            stackSize = stackSizeItem.maxStackSize;
        }

        // The increment is checked after clamping, so it can take the value up to maxStackSize but
        // not past it.
        if (GUILayout.Button(">") && stackSize < stackSizeItem.maxStackSize)
        {
            stackSize++;
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Min"))
        {
            stackSize = 0;
        }
        if (GUILayout.Button("Max"))
        {
            stackSize = stackSizeItem.maxStackSize;
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        // && binds tighter than ||, so Return buys even without the button, while the button
        // counts only outside mouse drags.
        if (GUILayout.Button("Okay") && Event.current.type != EventType.MouseDrag || Event.current.keyCode == KeyCode.Return)
        {
            BuyStackedItem(stackSizeItem, stackSize);
            
        }



        if (GUILayout.Button("Cancel"))
        {
            showStackSizeWindow = false;
            stackSize = 0;
        }
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
    }

    /// <summary>
    /// Changes the stackSize of the merchant's own list entry before adding it.
    /// </summary>
    void BuyItem(Item item)
    {

        // Any non-negative stack size becomes 1, so a right-click purchase adds a single unit;
        // negative values pass through unchanged.
        if (item.stackSize >= 0)
        {
            item.stackSize = 1;
        }
        inventory.AddItem(item);
    }
    void BuyStackedItem(Item item, int buyStackSize)
    {
        // A quantity of 0 does nothing and leaves the window open. Otherwise the listed item's
        // stackSize is overwritten, the item is added, and the window closes.
        if (buyStackSize > 0)
        {
            item.stackSize = buyStackSize;
            inventory.AddItem(item);

            showStackSizeWindow = false;
            stackSize = 0;
        }
    }

    void ShowTooltip()
    {
        if (!showStackSizeWindow && showMerchantWindow)
        {
            Vector2 tooltipSize = mySkin.box.CalcSize(new GUIContent(currentTooltip));
            Rect tooltipPosition;

            // The box is centred vertically on the cursor, pinned to the top edge when it would
            // rise above the screen and to the bottom edge when it would drop below; it sits half
            // a slot to the right of the cursor.
            if (Event.current.mousePosition.y - tooltipSize.y * 0.5f > 0)
            {

                tooltipPosition = new Rect(Event.current.mousePosition.x + merchantSlotSize * 0.5f, Event.current.mousePosition.y - tooltipSize.y * 0.5f, tooltipSize.x, tooltipSize.y);
            }
            else
            {
                tooltipPosition = new Rect(Event.current.mousePosition.x + merchantSlotSize * 0.5f, 0, tooltipSize.x, tooltipSize.y);
            }
            if (Event.current.mousePosition.y > Screen.height - tooltipSize.y * 0.5f)
            {
                tooltipPosition = new Rect(Event.current.mousePosition.x + merchantSlotSize * 0.5f, Screen.height - tooltipSize.y, tooltipSize.x, tooltipSize.y);
            }
            GUI.Box(tooltipPosition, currentTooltip);

        }
    }

    /// <summary>
    /// Builds rich-text tooltip text by type. Weapons show handedness, damage range, speed and
    /// damage per second. Other non-consumables show armor. Both then list any positive stat
    /// bonuses, and consumables show their use effect in green.
    /// </summary>
    public string GenerateTooltip(Item item)
    {
        string tooltip = string.Empty;

        if (item.itemType == EquipmentSlotType.weapon)
        {
            tooltip += item.itemName + "\n \n";
            if (item.twoHanded)
            {
                tooltip += "Two-Hand" + "\t\t\t\t\t" + item.itemType.ToString() + "\n";
            }
            else
            {
                tooltip += "One-Hand" + "\t\t\t\t\t" + item.itemType.ToString() + "\n";
            }
            tooltip += item.minDamage.ToString() + "-" + item.maxDamage.ToString() + " Damage" + "\t\t" + "Speed " + item.attackSpeed.ToString() + " \n";
            // Damage per second is the average hit divided by attack speed, e.g. 3-6 damage at speed
            // 1.5 gives 4.5 / 1.5 = 3.
            tooltip += "(" + System.Math.Round((item.minDamage + item.maxDamage) / 2f / item.attackSpeed, 2).ToString() + " Damage per second)" + "\n \n";

            // Each bonus line appears only when its value is positive, with the number and name in
            // separate colour tags.
            if (item.strenght > 0)
            {
                tooltip += " + <color=#b8c7ff>" + item.strenght.ToString() + "</color><color=#3051e0> Strength" + "</color>" + "\n";
            }
            if (item.dexterity > 0)
            {
                tooltip += "+ <color=#b8c7ff>" + item.dexterity.ToString() + "</color><color=#3051e0> Dexterity" + "</color>" + "\n";
            }
            if (item.vitality > 0)
            {
                tooltip += "+ <color=#b8c7ff>" + item.vitality.ToString() + "</color><color=#3051e0> Vitality" + "</color>" + "\n";
            }
            if (item.magic > 0)
            {
                tooltip += "+ <color=#b8c7ff>" + item.magic.ToString() + "</color><color=#3051e0> Magic" + "</color>" + "\n";
            }
        }
        else if (item.itemType != EquipmentSlotType.consumable)
        {
            // Every type that is neither weapon nor consumable is laid out as armor, using its
            // armor value.
            tooltip += item.itemName + "\n";
            tooltip += item.itemType.ToString() + "\n";
            tooltip += item.armor + " Armor" + "\n";
            if (item.strenght > 0)
            {
                tooltip += " + <color=#b8c7ff>" + item.strenght.ToString() + "</color><color=#3051e0> Strength" + "</color>" + "\n";
            }
            if (item.dexterity > 0)
            {
                tooltip += "+ <color=#b8c7ff>" + item.dexterity.ToString() + "</color><color=#3051e0> Dexterity" + "</color>" + "\n";
            }
            if (item.vitality > 0)
            {
                tooltip += "+ <color=#b8c7ff>" + item.vitality.ToString() + "</color><color=#3051e0> Vitality" + "</color>" + "\n";
            }
            if (item.magic > 0)
            {
                tooltip += "+ <color=#b8c7ff>" + item.magic.ToString() + "</color><color=#3051e0> Magic" + "</color>" + "\n";
            }
        }
        else
        {
            // Consumables show only the name and the useEffect text.
            tooltip += item.itemName + "\n";

            tooltip += "<color=#20d717>" + item.useEffect + "</color>";
        }






        return tooltip;
    }
}
