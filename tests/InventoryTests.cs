/*
 * Tests for two inventory kits: an IMGUI kit on inventory.json and an NGUI kit on ngui.json.
 * Pointer, key, hold and drag commands are scripted through Run, and each manager's item list is
 * read back as display names. IMGUI windows have no scene objects, so the IMGUI tests aim at fixed
 * screen points, while the NGUI tests address slot objects by their paths. The give helpers add
 * items from the scene's database directly, without going through the UI, so each test sets up
 * only what it then moves.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The IMGUI inventory kit on inventory.json: loot, the merchant, the inventory window, chests, save and load.</summary>
public class InventoryKitTests
{
	// screen points (y up) of the windows' parts at 1920x1080
	const string slot0 = "point 1675 907", slot1 = "point 1725 907", slot2 = "point 1775 907";
	/// <summary>
	/// These are points on the merchant's first two stock slots, its Misc tab and the chest's first
	/// row.
	/// </summary>
	const string merchantslot0 = "point 123 797", merchantslot1 = "point 262 797", misctab = "point 503 934", chestrow0 = "point 866 571";

	static InventoryManager inventory => GameObject.Find("Inventory").GetComponent<InventoryManager>();
	static MerchantManager merchant => GameObject.Find("Merchant Window").GetComponent<MerchantManager>();
	/// <summary>
	/// Empty slots have an empty name and are dropped; stackable items are shown with " x" and
	/// their stack size.
	/// </summary>
	static string[] names => inventory.items.Select(i => i.itemName + (i.stackable ? " x" + i.stackSize : "")).Where(n => n != "").ToArray();
	/// <summary>
	/// There are five equipment slots. The asserts show the weapon at 0, the shield at 1, the helm
	/// at 2 and the rings at 3 and 4.
	/// </summary>
	static string[] equipped => inventory.equipmentSlots.Select(s => s.item.itemName).ToArray();
	/// <summary>
	/// Item IDs, from the asserts: 1 is the Sword, 2 the Helm, 3 the Potion, 4 the Greatsword, 5
	/// the Buckler, 6 the Gold Ring and 7 the Silver Ring.
	/// </summary>
	static void give(params int[] ids) { var db = GameObject.Find("Database").GetComponent<ItemDatabase>(); foreach (int id in ids) inventory.AddItem(db.FindItem(id)); }

	[Fact]
	public void loot_falls_to_the_ground_shows_its_name_and_a_right_click_picks_it_up()
	{
		// After the loot has fallen, pointing at it logs its name, and a right-click picks it up.
		string log = Run.scene("inventory.json", "wait 2", "point Sword Loot", "frames 1", "screen", "click Sword Loot right", "frames 1");
		Assert.Contains("] Sword", log);
		Assert.Equal(new[] { "Sword" }, names);
		Assert.Null(GameObject.Find("Sword Loot"));
	}

	[Fact]
	public void the_merchant_opens_shows_tooltips_sells_one_or_a_stack_buys_back_and_closes()
	{
		// Right-clicking the Trader opens both windows, and a right-click on the first stock slot
		// buys the sword.
		string log = Run.scene("inventory.json", "click Trader right", merchantslot0, "frames 1", "screen", "click right");
		Assert.True(merchant.showMerchantWindow);
		Assert.True(inventory.showInventory);
		Assert.Contains("(3 Damage per second)", log);
		Assert.Equal(new[] { "Sword" }, names);
		Assert.DoesNotContain(merchant.itemsWeapons, i => i.itemName == "Sword");

		// the misc tab: one potion, then a stack of the most; the potion stays in stock
		Run.more(misctab, "click", merchantslot0, "click right", "hold LeftShift", "click", "release LeftShift", "gui Max", "gui Okay");
		Assert.Equal(new[] { "Sword", "Potion x10", "Potion x1" }, names);
		Assert.Contains(merchant.itemsMisc, i => i.itemName == "Potion");

		// shift and a right-click sells the sword back into the weapons; a drag onto the merchant sells a potion
		Run.more(slot0, "hold LeftShift", "click right", "release LeftShift", slot2, "hold Mouse0", merchantslot1, "release Mouse0", "frames 1");
		Assert.Equal(new[] { "Potion x10" }, names);
		Assert.Contains(merchant.itemsWeapons, i => i.itemName == "Sword");
		// The sold potion is added as a second Potion entry in the misc stock.
		Assert.Equal(2, merchant.itemsMisc.Count(i => i.itemName == "Potion"));
		Assert.False(inventory.dragging);

		Run.more("key Escape");
		Assert.False(merchant.showMerchantWindow);
		Assert.False(inventory.showInventory);
	}

	[Fact]
	public void items_move_merge_swap_and_split_between_slots_a_potion_is_used_and_a_drop_falls_into_the_world()
	{
		Run.scene("inventory.json", "key I");
		// The two potions merge into one stack in slot 0, and the helm takes slot 1.
		give(3, 3, 2);
		Assert.Equal(new[] { "Potion x2", "Helm" }, names);
		Run.more(slot1, "hold Mouse0", slot2, "release Mouse0");
		Assert.Equal("", inventory.items[1].itemName);
		Assert.Equal("Helm", inventory.items[2].itemName);
		// Dropping the helm on the potion swaps the two items.
		Run.more(slot2, "hold Mouse0", slot0, "release Mouse0");
		Assert.Equal(new[] { "Helm", "Potion" }, new[] { inventory.items[0].itemName, inventory.items[2].itemName });
		give(3);
		// The new potion lands in the first empty slot, 1, and dragging it onto slot 2 merges 2 +
		// 1 = 3.
		Run.more(slot1, "hold Mouse0", slot2, "release Mouse0");
		Assert.Equal(new[] { "Helm", "Potion x3" }, names);
		// A shift-drag carries one potion to slot 1 and leaves two in slot 2.
		Run.more(slot2, "hold LeftShift", "hold Mouse0", "release LeftShift", slot1, "release Mouse0");
		Assert.Equal(new[] { "Helm", "Potion x1", "Potion x2" }, names);
		// Using a potion from slot 2 takes its stack from 2 to 1.
		string log = Run.more(slot2, "frames 1", "screen", "click right");
		Assert.Contains("] Potion x2", log);
		Assert.Contains("Potion\\n<color=#20d717>Heals 20", log);
		Assert.Contains("Used Potion: Heals 20", log);
		Assert.Equal(1, inventory.items[2].stackSize);
		// Releasing the helm over the middle of the screen drops it into the world as an
		// ItemController.
		Run.more(slot0, "hold Mouse0", "point 960 540", "release Mouse0", "frames 1");
		Assert.Equal("", inventory.items[0].itemName);
		Assert.Equal("Helm", Object.FindObjectsOfType<ItemController>().Single(c => c.name != "Sword Loot").item.itemName);
	}

	[Fact]
	public void a_right_click_equips_by_type_with_the_two_handed_shield_and_two_ring_rules()
	{
		Run.scene("inventory.json", "key I");
		give(1, 5, 6, 7, 4);
		Run.more(slot0, "click right", slot1, "click right");
		Assert.Equal(new[] { "Sword", "Buckler", "", "", "" }, equipped);
		// Both rings are equipped, filling ring slots 3 and 4.
		Run.more(slot2, "click right", "point 1825 907", "click right");
		Assert.Equal(new[] { "Gold Ring", "Silver Ring" }, equipped.Skip(3));
		// the greatsword swaps with the sword and sends the buckler back; the buckler then sends the greatsword back
		Run.more("point 1875 907", "click right");
		Assert.Equal(new[] { "Greatsword", "" }, equipped.Take(2));
		Assert.Contains("Sword", names);
		Assert.Contains("Buckler", names);
		int buckler = inventory.items.FindIndex(i => i.itemName == "Buckler");
		// Slots are 50 px apart, five to a row, with later rows lower on the screen. For example,
		// index 6 is at 1675 + 50 = 1725, 907 − 50 = 857.
		Run.more($"point {1675 + buckler % 5 * 50} {907 - buckler / 5 * 50}", "click right");
		Assert.Equal(new[] { "", "Buckler" }, equipped.Take(2));
		Assert.Contains("Greatsword", names);
	}

	[Fact]
	public void the_mmo_chest_gives_up_its_rows_and_closes_and_the_rpg_chest_and_spider_drop_their_loot()
	{
		string log = Run.scene("inventory.json", "click MMO Chest right", chestrow0, "frames 1", "screen", "click right");
		var chest = GameObject.Find("MMO Chest").GetComponent<Animation>();
		Assert.Contains("] Helm", log);
		Assert.Equal(new[] { "Helm" }, names);
		Run.more("key Escape");
		// Escape closes the chest window, and the chest plays Close.
		Assert.True(chest.IsPlaying("Close"));
		// Taking the second row also leaves the chest playing Close.
		Run.more("click MMO Chest right", chestrow0, "click right");
		Assert.Equal(new[] { "Helm", "Potion x1" }, names);
		Assert.True(chest.IsPlaying("Close"));

		Run.more("click RPG Chest right", "click Spider right");
		// The scene's own Sword Loot is excluded, so only the drops from the chest and the spider
		// are counted.
		var loot = Object.FindObjectsOfType<ItemController>().Where(c => c.name != "Sword Loot").Select(c => c.item.itemName).OrderBy(n => n);
		Assert.Equal(new[] { "Helm", "Potion", "Sword" }, loot);
		Assert.True(GameObject.Find("Spider").GetComponent<Animation>().IsPlaying("death1"));
		// The spider is removed after its death animation, and the RPG chest lasts longer.
		Run.more("wait 2.5");
		Assert.Null(GameObject.Find("Spider"));
		Assert.NotNull(GameObject.Find("RPG Chest"));
		Run.more("wait 8");
		Assert.Null(GameObject.Find("RPG Chest"));
	}

	[Fact]
	public void walking_out_of_range_closes_the_mmo_chest()
	{
		Run.scene("inventory.json", "click MMO Chest right");
		// Moving the player far away, then pointing and running a frame, gives the chest a range
		// check.
		GameObject.Find("Player").transform.position = new Vector3(10, 0.5f, 10);
		Run.more("point MMO Chest", "frames 1");
		Assert.True(GameObject.Find("MMO Chest").GetComponent<Animation>().IsPlaying("Close"));
	}

	[Fact]
	public void loadsave_brings_the_slots_and_equipment_back()
	{
		Run.scene("inventory.json", "key I");
		give(3, 3, 3, 2);
		Run.more(slot1, "click right", "gui Save Inventory");
		// The saved values are the ID and count of slot 0 (Potion, 3) and the ID in equipment slot
		// 2 (Helm, 2).
		Assert.Equal(new[] { 3, 3, 2 }, new[] { PlayerPrefs.GetInt("item0"), PlayerPrefs.GetInt("itemCon0"), PlayerPrefs.GetInt("equip2") });
		// slots and equipment saved empty come back empty
		Run.more(slot0, "click right", "click right");
		give(1, 6);
		// Loading overwrites the used potions, the sword now held and the equipped sword with the
		// saved state.
		Run.more(slot1, "click right", "gui Load Inventory");
		Assert.Equal(new[] { "Potion x3" }, names);
		Assert.Equal("Helm", equipped[2]);
		Assert.DoesNotContain("Sword", equipped);
	}

	[Fact]
	public void gear_assets_take_their_asset_name_when_they_have_none()
	{
		Run.scene("inventory.json");
		Assert.Equal("Iron Mail", Resources.Load<armor>("Iron Mail").sname);
		Assert.Equal("Axe Asset", Resources.Load<wargear>("Axe Asset").swargearname);
		// An asset that already has a name keeps it.
		Assert.Equal("Cleaver", Resources.Load<wargear>("Named Axe").swargearname);
	}
}

/// <summary>The NGUI inventory kit on ngui.json.</summary>
public class NGUIKitTests
{
	const string ui = "UI Root/Inventory/";
	static NGUIInventory inventory => GameObject.Find("UI Root/Inventory").GetComponent<NGUIInventory>();
	static NGUIMerchant merchant => GameObject.Find("UI Root/Merchant").GetComponent<NGUIMerchant>();
	static NGUIInventorySlot slot(int i) => GameObject.Find(ui + "Slot " + i).GetComponent<NGUIInventorySlot>();
	/// <summary>
	/// Covers the first eight slots and keeps the empty ones, so the asserts can check exact
	/// positions.
	/// </summary>
	static string[] names => Enumerable.Range(0, 8).Select(i => slot(i).item).Select(i => i.itemName == "" ? "" : i.itemName + (i.stackAble ? " x" + i.stackSize : "")).ToArray();
	static string[] equipped => inventory.equipmentSlots.Select(s => s.item.itemName).ToArray();
	static void give(int id, int count = 1)
	{
		var copy = NGUIInventory.DeepCopy(GameObject.Find("Database").GetComponent<NGUIItemDatabase>().items.First(i => i.ID == id));
		// count sets the stack size of the item that is added.
		copy.stackSize = count;
		inventory.AddItem(copy);
	}

	[Fact]
	public void loot_falls_and_a_right_click_picks_it_up()
	{
		Run.scene("ngui.json", "wait 1");
		// After a second the loot rests at a height of 0.5, checked to two decimal places.
		Assert.Equal(0.5f, GameObject.Find("Potion Loot").transform.position.y, 2);
		Run.more("click Potion Loot right", "frames 1");
		Assert.Equal("Potion x1", names[0]);
		Assert.Null(GameObject.Find("Potion Loot"));
	}

	[Fact]
	public void loot_picked_up_before_the_bag_was_first_opened_fills_a_slot()
	{
		string closed = System.IO.Path.GetTempFileName();
		// Writes a copy of ngui.json in which every Slot object starts inactive, so the bag has
		// never been opened.
		System.IO.File.WriteAllText(closed, System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "scenes", "ngui.json"))
			.Replace("\"name\": \"Slot ", "\"active\": false, \"name\": \"Slot "));
		Run.scene(closed, "wait 1", "click Potion Loot right", "frames 1");
		System.IO.File.Delete(closed);
		Assert.Null(GameObject.Find("Potion Loot"));
		// Slot 0's sprite is set even though the slot was inactive when the loot was picked up.
		Assert.Equal("potion", SceneLoader.find(ui + "Slot 0").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void the_merchant_opens_shows_tooltips_sells_one_or_a_stack_buys_back_and_closes()
	{
		Run.scene("ngui.json", "wait 1", "click Trader right", "hover UI Root/Merchant/0 on");
		var tooltip = GameObject.Find("UI Root/Tooltip Panel/Tooltip/Text").GetComponent<UILabel>().text;
		Assert.Contains("+ 5 Strength", tooltip);
		Assert.True(GameObject.Find("UI Root/Merchant/0").activeSelf);
		// Buys the sword from the weapons tab, switches to Misc, then buys a potion.
		Run.more("hover UI Root/Merchant/0 off", "click UI Root/Merchant/0 right", "send UI Root/Merchant Misc", "click UI Root/Merchant/0 right");
		Assert.Equal(new[] { "Sword", "Potion x1" }, names.Take(2));
		// The weapons list keeps an empty entry where the sword was.
		Assert.Equal("", merchant.weapons[0].itemName);
		Assert.Equal("Potion", merchant.miscellaneous[0].itemName);

		// The split window's Plus presses raise the amount bought, and the result joins the potion
		// already held, making four.
		Run.more("hold LeftShift", "click UI Root/Merchant/0", "release LeftShift", "send UI Root/Split Window Plus", "send UI Root/Split Window Plus", "send UI Root/Split Window Okay");
		Assert.Equal("Potion x4", names[1]);

		// Shift with a right-click sells the item back to the merchant.
		Run.more("hold LeftShift", "click " + ui + "Slot 0 right", "release LeftShift");
		Assert.Equal("", names[0]);
		Assert.Contains(merchant.weapons, i => i.itemName == "Sword");
		// Once the merchant is closed, shift with a right-click no longer sells, so the potions
		// stay.
		Run.more("send UI Root/Merchant Close", "hold LeftShift", "click " + ui + "Slot 1 right", "release LeftShift");
		Assert.False(merchant.showMerchantWindow);
		Assert.Equal("Potion x4", names[1]);
		Assert.Null(GameObject.Find("UI Root/Merchant/0"));
	}

	[Fact]
	public void items_move_swap_split_merge_are_used_and_drop_into_the_world()
	{
		Run.scene("ngui.json", "wait 1");
		give(1); give(2); give(3, 5);
		// The sword moves to slot 4, and the helm dropped on it swaps, so the sword ends up in
		// slot 1 and the helm in slot 4.
		Run.more("drag " + ui + "Slot 0 " + ui + "Slot 4", "frames 2", "drag " + ui + "Slot 1 " + ui + "Slot 4", "frames 2");
		Assert.Equal(new[] { "", "Sword", "Potion x5", "", "Helm" }, names.Take(5));

		// split 2 off the five and place them; then drag them back onto the rest
		Run.more("hold LeftShift", "click " + ui + "Slot 2", "release LeftShift", "send UI Root/Split Window Plus", "send UI Root/Split Window Okay", "click " + ui + "Slot 3", "frames 2");
		Assert.Equal(new[] { "Potion x3", "Potion x2" }, names.Skip(2).Take(2));
		Assert.Equal("2", GameObject.Find(ui + "Slot 3/Count").GetComponent<UILabel>().text);
		// Dragging back merges the stacks: 3 + 2 = 5.
		Run.more("drag " + ui + "Slot 3 " + ui + "Slot 2", "frames 2");
		Assert.Equal(new[] { "Potion x5", "" }, names.Skip(2).Take(2));

		string log = Run.more("click " + ui + "Slot 2 right");
		// Using a potion logs the heal and takes one from the stack.
		Assert.Contains("Health increased by: 20", log);
		Assert.Equal("Potion x4", names[2]);

		// Dragging to the Ground object drops the helm into the world.
		Run.more("drag " + ui + "Slot 4 Ground", "frames 2");
		Assert.Equal("", names[4]);
		Assert.Contains(Object.FindObjectsOfType<NGUIItemController>(), c => c.item.itemName == "Helm");

		// a drag from an empty slot drops nothing and leaves the slot free to drag what it gets later
		log = Run.more("drag " + ui + "Slot 7 Ground", "drag " + ui + "Slot 7 " + ui + "Slot 6", "drag " + ui + "Slot 1 " + ui + "Slot 7", "frames 2", "drag " + ui + "Slot 7 " + ui + "Slot 6", "frames 2");
		Assert.DoesNotContain("Error:", log);
		Assert.Equal("Sword", names[6]);
	}

	[Fact]
	public void a_carried_split_part_that_overflows_a_stack_goes_back_to_its_origin()
	{
		Run.scene("ngui.json", "wait 1");
		give(3, 10); give(3, 5);
		// 9 (of 10) and 5: carry 2 of the five onto the nine
		Run.more("click " + ui + "Slot 0 right", "hold LeftShift", "click " + ui + "Slot 1", "release LeftShift", "send UI Root/Split Window Plus", "send UI Root/Split Window Okay", "click " + ui + "Slot 0", "frames 2");
		// Using one potion leaves 9, and the split carries 2, leaving 3. Adding 2 to the 9 would
		// make 11, above 10, so the stack fills to 10 and the extra 1 goes back to slot 1: 3 + 1 =
		// 4.
		Assert.Equal(new[] { "Potion x10", "Potion x4" }, names.Take(2));
	}

	[Fact]
	public void dragging_buys_unequips_and_sells_and_escape_and_i_hide_and_show_the_windows()
	{
		// Dragging from a merchant slot to an inventory slot buys the item.
		Run.scene("ngui.json", "wait 1", "click Trader right", "drag UI Root/Merchant/0 " + ui + "Slot 2", "frames 2");
		Assert.Equal("Sword", names[2]);
		Assert.Equal("", merchant.weapons[0].itemName);
		// Right-clicking equips the sword, and dragging the weapon slot onto slot 5 unequips it
		// there.
		Run.more("click " + ui + "Slot 2 right", "drag " + ui + "Weapon Slot " + ui + "Slot 5", "frames 2");
		Assert.Equal("", equipped[0]);
		Assert.Equal("Sword", names[5]);
		// Dropping it on a merchant slot sells it.
		Run.more("drag " + ui + "Slot 5 UI Root/Merchant/3", "frames 2");
		Assert.Equal("", names[5]);
		Assert.Contains(merchant.weapons, i => i.itemName == "Sword");
		Run.more("key Escape");
		Assert.Null(GameObject.Find(ui + "Slot 0"));
		Assert.Null(GameObject.Find("UI Root/Merchant/0"));
		Run.more("key I");
		Assert.NotNull(GameObject.Find(ui + "Slot 0"));
	}

	[Fact]
	public void a_right_click_equips_by_type_with_the_two_handed_shield_and_two_ring_rules()
	{
		Run.scene("ngui.json", "wait 1");
		give(1); give(5); give(6); give(7); give(4);
		// Slots 0 to 3 are equipped and the greatsword stays in slot 4.
		Run.more("click " + ui + "Slot 0 right", "click " + ui + "Slot 1 right", "click " + ui + "Slot 2 right", "click " + ui + "Slot 3 right");
		Assert.Equal(new[] { "Sword", "Buckler", "", "Gold Ring", "Silver Ring" }, equipped);
		give(6);
		// The extra ring goes into free slot 0. With both ring slots full, the asserts expect the
		// rings to stay as they are and a Gold Ring to remain in slot 0.
		Run.more("click " + ui + "Slot 0 right");
		Assert.Equal(new[] { "Gold Ring", "Silver Ring" }, equipped.Skip(3));
		Assert.Equal("Gold Ring", names[0]);
		Assert.Equal("silver ring", GameObject.Find(ui + "Ring Slot 2").GetComponent<UISprite>().spriteName);
		// The greatsword takes both hands, so it sends the sword and the buckler back to the bag.
		Run.more("click " + ui + "Slot 4 right");
		Assert.Equal(new[] { "Greatsword", "" }, equipped.Take(2));
		Assert.Contains("Sword", names);
		Assert.Contains("Buckler", names);
	}
}
