// Storage, doors, appliances, garden, bin and slots.
using System;
using System.Collections.Generic;
using TouchScript.Behaviors;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts from Scene.New and builds its objects inactive, so their fields can be set
/// before On wakes them. Touches then go through Scene.Tap, Scene.Drag or Host.Touch. Most tests
/// end by checking that nothing was logged to Host.Errors.
/// </summary>
public class StorageTests
{
	/// <summary>
	/// Returns the same object so activation can be chained inside a builder call. Activating is
	/// what wakes the components, so every field must be set before this call.
	/// </summary>
	static GameObject On(GameObject go) { go.SetActive(true); return go; }

	/// <summary>
	/// The block is activated with no fields set. Items join it through AddObject in Item, and
	/// stored items get it as their currentBlock.
	/// </summary>
	static NightByBlocks Block() { return On(Scene.Make("Block", null, typeof(NightByBlocks))).GetComponent<NightByBlocks>(); }

	/// <summary>
	/// 44100 samples at 44100 Hz in one channel make a one-second clip. The tests only read the
	/// clip's name back from an AudioSource.
	/// </summary>
	static AudioClip Clip(string name) { return AudioClip.Create(name, 44100, 1, 44100, false, false); }

	/// <summary>A draggable thing: body, collider, pan + Transformer2D, IsDragDrop; active at pos.</summary>
	static GameObject Toy(string name, string tag, Vector3 pos, params Type[] more)
	{
		// The pan gesture, Transformer2D and IsDragDrop are what let Scene.Drag move the object.
		// The Rigidbody2D is what storages, slots and shelves switch between kinematic and
		// dynamic.
		GameObject go = Scene.Make(name, null, typeof(Rigidbody2D), typeof(SimplePanGesture), typeof(Transformer2D), typeof(IsDragDrop));
		foreach (Type t in more) go.AddComponent(t);
		// The tag decides what accepts the object: the bin swallows a Food but not a Toy, and a
		// shelf clips a Rangeable.
		go.tag = tag;
		go.AddComponent<BoxCollider2D>().size = Vector2.one * 0.5f;
		go.transform.position = pos;
		return On(go);
	}

	/// <summary>
	/// An item with ObjectAttach, OrderMe and a TriggerBack child: a prefab without a block, else in
	/// the scene at pos, registered with the block.
	/// </summary>
	static GameObject Item(string name, string tag, Vector3 pos, NightByBlocks block)
	{
		// Unity's bool conversion makes a null block false, so a call without a block builds a
		// prefab used as a template. Examples are ObjectsForcedStore, rawFoods and
		// transformedFoods. With a block, the item is an inactive scene object.
		GameObject go = block ? Scene.Make(name, null) : Host.MakePrefab(name);
		foreach (Type t in new[] { typeof(Rigidbody2D), typeof(SimplePanGesture), typeof(Transformer2D), typeof(IsDragDrop), typeof(OrderMe), typeof(ObjectAttach) })
			go.AddComponent(t);
		go.tag = tag;
		go.layer = 9;
		go.AddComponent<BoxCollider2D>().size = Vector2.one * 0.5f;
		// The trigger child is made the same way as its parent, so a prefab carries its own child.
		// In the cooking tests an FX clone lands at child index 1 because this child holds index
		// 0.
		GameObject trig = block ? Scene.Make("Heart", go) : Host.MakePrefab("Heart", go);
		trig.AddComponent<TriggerBack>();
		BoxCollider2D c = trig.AddComponent<BoxCollider2D>();
		c.size = Vector2.one * 0.5f;
		c.isTrigger = true;
		// A prefab is returned unplaced and unregistered; copies of it are what end up in the
		// scene.
		if (!block)
			return go;
		go.transform.position = pos;
		// The child is already active when its parent is switched on, so both wake together once
		// the item is activated.
		On(trig);
		// Registering the item with the block lets the storage hand it back to the block: after a
		// drag out, its parent is the block's transform again.
		block.AddObject(On(go));
		return go;
	}

	/// <summary>
	/// Returns the storage inactive so callers can add StoreObjects or activate a parent first. The
	/// collider is width by 2, so a storage at the origin has its bottom at y -1. numberOfObjects
	/// is its capacity: with 3, GetObject(3) stays null.
	/// </summary>
	static Rangement Storage(GameObject parent, bool large, int n, float width)
	{
		GameObject s = Scene.Make("Inside", parent, typeof(Rangement));
		s.tag = "Rangement";
		s.AddComponent<BoxCollider2D>().size = new Vector2(width, 2);
		Rangement r = s.GetComponent<Rangement>();
		r.isLarge = large;
		r.numberOfObjects = n;
		return r;
	}

	/// <summary>Drags go onto target in two moves, so it overlaps only at the end, and lets go.</summary>
	static void Drop(GameObject go, Vector3 to) { Scene.Drag(go.transform.position, to, 2); }

	/// <summary>
	/// Converting both vectors to Vector2 drops z, so any depth the code gives an object does not
	/// affect the check. Only x and y must agree within 0.01.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector2.Distance(expected, actual) < 0.01f, expected + " != " + actual);
	}

	[Fact]
	public void SizeKeywordDecidesWhatAStorageTakes()
	{
		Scene.New();
		// On returns the GameObject, so GetComponent fetches the Rangement back after activation.
		Rangement small = On(Storage(null, false, 1, 2).gameObject).GetComponent<Rangement>();
		Rangement large = On(Storage(null, true, 1, 2).gameObject).GetComponent<Rangement>();
		GameObject big = new GameObject("Pan") { tag = "Rangeable" }, little = new GameObject("Egg") { tag = "RangeableSmall" };
		GameObject pango = new GameObject("Pango") { tag = "Player" };
		Assert.False(small.CheckContainable(big));
		Assert.True(small.CheckContainable(little));
		Assert.True(large.CheckContainable(big));
		Assert.True(large.CheckContainable(little));
		Assert.False(large.CheckContainable(pango));
		large.isCharacterAllow = true;
		Assert.True(large.CheckContainable(pango));
		large.isObjectAllow = false;
		Assert.False(large.CheckContainable(big));
	}

	[Fact]
	public void StorageFilledAtStartTakesDropsUntilFullAndReleasesOnDrag()
	{
		Scene.New();
		NightByBlocks block = Block();
		GameObject room = On(Scene.Make("Room", block.gameObject));
		LightDetector detector = On(Scene.Make("Detector", room, typeof(LightDetector))).GetComponent<LightDetector>();
		// The lamp gets both lists before it wakes, as a loaded scene would give them.
		GameObject lamp = Scene.Make("Lamp", room, typeof(ChangeLight));
		lamp.GetComponent<ChangeLight>().rangementAlwaysWithLight = new List<GameObject>();
		lamp.GetComponent<ChangeLight>().roomsObjects = new List<GameObject>();
		On(lamp);
		// A rack of capacity 3 and width 4 (x from -2 to 2) sits under the block, so stored items
		// belong to that block.
		Rangement r = Storage(block.gameObject, true, 3, 4);
		r.isRack = r.turnLargeObjects = true;
		// StoreObjects is given the Milk prefab before the storage wakes. When it wakes, slot 0
		// holds a copy named Milk (not Milk(Clone)). That copy's currentBlock is the block, its
		// Room is the detector, and it is listed in the detector's TemporyObjects.
		StoreObjects so = r.gameObject.AddComponent<StoreObjects>();
		so.currentRoom = detector;
		so.ObjectsForcedStore = new[] { Item("Milk", "RangeableSmall", Vector3.zero, null) };
		On(r.gameObject);
		GameObject milk = r.GetObject(0);
		ObjectAttach milkAttach = milk.GetComponent<ObjectAttach>();
		Assert.Equal("Milk", milk.name);
		Assert.Same(block, milkAttach.currentBlock);
		Assert.Same(detector, milkAttach.Room);
		Assert.Contains(milk, detector.TemporyObjects);

		GameObject pan = Item("Pan", "Rangeable", new Vector3(-6, 0, 0), block);
		GameObject egg = Item("Egg", "RangeableSmall", new Vector3(-6, 3, 0), block);
		GameObject jam = Item("Jam", "RangeableSmall", new Vector3(-6, -3, 0), block);
		// One frame passes so the three new items are awake before the first drag.
		Host.Step();
		Drop(pan, Vector3.zero);
		Drop(egg, Vector3.zero);
		// The jam is dropped at x -1.5, inside the 4-wide rack, but the rack is already full with
		// milk, pan and egg. It is refused, keeps no Storage, and no fourth slot appears.
		Drop(jam, new Vector3(-1.5f, 0.5f, 0));
		Assert.Null(r.GetObject(3));
		Assert.Null(jam.GetComponent<ObjectAttach>().Storage);
		// Rack of half-width 2 with 3 items: x -1, 0, 1; bottoms on the storage's bottom.
		Near(new Vector3(-1, -0.75f), milk.transform.position);
		// The 0.5-high items rest with centres at -1 + 0.25 = -0.75, on the rack's bottom at y -1.
		Near(new Vector3(0, -0.75f), pan.transform.position);
		Near(new Vector3(1, -0.75f), egg.transform.position);
		// turnLargeObjects turns the Rangeable pan a quarter turn, and leaves the RangeableSmall
		// egg upright.
		Assert.Equal(90, pan.transform.eulerAngles.z, 3);
		Assert.Equal(0, egg.transform.eulerAngles.z, 3);
		// A stored item is owned by the storage: it is its Storage, it is parented under it, and
		// its body is kinematic so physics leaves it in place.
		Assert.Same(r, pan.GetComponent<ObjectAttach>().Storage);
		Assert.Same(r.transform, pan.transform.parent);
		Assert.True(pan.rigidbody2D.isKinematic);

		// Taking the pan out reverses every step of storing it. The collider is also left as a
		// solid, not a trigger.
		Scene.Drag(pan.transform.position, new Vector3(5, 3, 0));
		Assert.Null(pan.GetComponent<ObjectAttach>().Storage);
		Assert.Same(block.transform, pan.transform.parent);
		Assert.False(pan.rigidbody2D.isKinematic);
		Assert.False(pan.collider2D.isTrigger);
		// Two items left: x -1 and +0.5.
		Assert.Same(egg, r.GetObject(1));
		Near(new Vector3(-1, -0.75f), milk.transform.position);
		Near(new Vector3(0.5f, -0.75f), egg.transform.position);

		// The milk stored at start comes out too; its place takes the jam, and the pan goes back.
		Scene.Drag(milk.transform.position, new Vector3(5, -3, 0));
		// Three more frames pass after the release before the milk's state is read.
		Host.Run(3);
		Assert.Null(milkAttach.Storage);
		Assert.Same(block.transform, milk.transform.parent);
		// Once the milk is gone, egg, jam and pan fill indexes 0, 1 and 2, so the pan, dropped
		// last, ends at index 2.
		Drop(jam, Vector3.zero);
		Drop(pan, Vector3.zero);
		Assert.Same(r, jam.GetComponent<ObjectAttach>().Storage);
		Assert.Same(pan, r.GetObject(2));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DoorTogglesAfterDelayAndHidesWhenClosed()
	{
		Scene.New();
		GameObject shelf = On(Scene.Make("Shelf", null));
		GameObject d = Scene.Make("Door", null, typeof(DoorOpen), typeof(BoxCollider2D));
		DoorOpen door = d.GetComponent<DoorOpen>();
		// The door waits 0.5 s before its change of state applies.
		door.delay = 0.5f;
		door.ObjectToHide = new[] { shelf };
		On(d);
		// At start the door is already running a close, so this tap is ignored. After 0.5 s it is
		// closed and the shelf is hidden.
		Scene.Tap(d); // locked while the closing at start runs
		Host.RunSeconds(0.5f);
		Assert.False(door.IsOpen);
		Assert.False(shelf.activeSelf);
		// The shelf stays hidden right after the tap and appears only once the 0.5 s delay is
		// over.
		Scene.Tap(d);
		Assert.False(shelf.activeSelf);
		Host.RunSeconds(0.5f);
		Assert.True(door.IsOpen);
		Assert.True(shelf.activeSelf);
		Scene.Tap(d);
		Host.RunSeconds(0.5f);
		Assert.False(shelf.activeSelf);
		Scene.Tap(d);
		Host.RunSeconds(0.5f);
		// Right after an opening, SimpleClose shuts the door and hides the shelf at once, with no
		// frame run in between.
		door.SimpleClose();
		Assert.False(door.IsOpen);
		Assert.False(shelf.activeSelf);
	}

	/// <summary>An appliance: parent with the sound, storage at the origin, door at x 4.</summary>
	static T Appliance<T>(NightByBlocks block, out Rangement r) where T : DoorOpen
	{
		// The sound parts sit on the parent: the clips are read back from the parent's
		// AudioSource. The storage is small, with one slot, at the origin. The door sits at x 4,
		// clear of it, so a tap lands on the door only.
		GameObject m = Scene.Make("Appliance", block.gameObject, typeof(AudioSource), typeof(AudioBank));
		r = Storage(m, false, 1, 2);
		GameObject d = Scene.Make("Door", m, typeof(T), typeof(Animator), typeof(FoodTransformer), typeof(BoxCollider2D));
		d.transform.position = new Vector3(4, 0, 0);
		// These fields are private serialized fields, so they are set by reflection, the same way
		// the scene would set them.
		Scene.Set(d.GetComponent<T>(), "rangement", r);
		Scene.Set(d.GetComponent<T>(), "pCollider", r.collider2D);
		Scene.Set(d.GetComponent<T>(), "soundDuringAction", Clip("Hum"));
		Scene.Set(d.GetComponent<T>(), "soundDuringAfterDelay", Clip("Ding"));
		Scene.Set(d.GetComponent<T>(), "FxToSet", Host.MakePrefab("FX"));
		return d.GetComponent<T>();
	}

	[Fact]
	public void ApplianceCooksTheStoredItem()
	{
		Scene.New();
		NightByBlocks block = Block();
		Rangement r;
		DoorElectronicFurniture door = Appliance<DoorElectronicFurniture>(block, out r);
		// A one-second cycle that opens the door when it ends. While it runs, the Animator should
		// be in the Cooking state.
		door.delay = 1;
		door.doorOpenAfterDelay = true;
		door.AnimationDuringAction = "Cooking";
		FoodTransformer magic = door.GetComponent<FoodTransformer>();
		// The Egg put in comes out as a FriedEgg; both lists hold prefabs.
		magic.rawFoods = new[] { Item("Egg", "RangeableSmall", Vector3.zero, null) };
		magic.transformedFoods = new[] { Item("FriedEgg", "RangeableSmall", Vector3.zero, null) };
		AudioSource sound = door.transform.parent.audio;
		// The parent wakes first, then the storage, then the door that refers to both.
		On(door.transform.parent.gameObject);
		On(r.gameObject);
		On(door.gameObject);
		GameObject egg = Item("Egg", "RangeableSmall", new Vector3(-6, 0, 0), block);
		Scene.Tap(door.gameObject);
		Assert.True(door.IsOpen);
		// With nothing stored, closing only shuts the door. The storage collider is disabled while
		// shut, so nothing can be dropped in, and no cooking starts.
		Scene.Tap(door.gameObject); // empty: just closes
		Assert.False(door.IsOpen);
		Assert.False(r.collider2D.enabled);
		Assert.False(door.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Cooking"));
		Scene.Tap(door.gameObject);
		Drop(egg, Vector3.zero);
		Assert.Same(egg, r.GetObject(0));

		// Closing on an item starts the cycle: the Cooking animation, and Hum played on a loop.
		Scene.Tap(door.gameObject);
		Assert.True(door.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Cooking"));
		Assert.Equal("Hum", sound.clip.name);
		Assert.True(sound.loop && sound.isPlaying);
		Assert.False(door.IsOpen);
		// After the 1 s delay, Ding plays once and the raw egg is destroyed (a destroyed object
		// tests false). A FriedEgg named without (Clone) takes slot 0, with the FX copy as its
		// second child. The door opens and the storage collider comes back on.
		Host.RunSeconds(1);
		Assert.Equal("Ding", sound.clip.name);
		Assert.False(sound.loop);
		Assert.False(egg);
		GameObject cooked = r.GetObject(0);
		Assert.Equal("FriedEgg", cooked.name);
		Assert.Equal("FX(Clone)", cooked.transform.GetChild(1).name);
		Assert.True(door.IsOpen);
		Assert.True(r.collider2D.enabled);
		// The cooked item behaves like any stored item: dragged out it frees the slot, and dropped
		// back it takes the slot again.
		Scene.Drag(cooked.transform.position, new Vector3(-6, 3, 0));
		Host.Run(3);
		Assert.Null(r.GetObject(0));
		Drop(cooked, Vector3.zero);
		Assert.Same(cooked, r.GetObject(0));
		// Switched off mid-cycle: back on, the door is closed, silent and answers a touch again.
		Scene.Tap(door.gameObject);
		door.gameObject.SetActive(false);
		On(door.gameObject);
		Assert.False(sound.isPlaying);
		Scene.Tap(door.gameObject);
		Assert.True(door.IsOpen);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WashingMachineSpinsThreeSecondsAndRestartsAfterADisable()
	{
		Scene.New();
		NightByBlocks block = Block();
		Rangement r;
		DoorWahingMachine door = Appliance<DoorWahingMachine>(block, out r);
		// Setting IsOpen before the door wakes makes the machine start open, so the sock can be
		// dropped straight in.
		door.IsOpen = true;
		door.doorOpenAfterDelay = true;
		GameObject m = door.transform.parent.gameObject;
		On(m);
		On(r.gameObject);
		On(door.gameObject);
		GameObject sock = Item("Sock", "RangeableSmall", new Vector3(-6, 0, 0), block);
		Drop(sock, Vector3.zero);
		Scene.Tap(door.gameObject);
		// Over 10 frames the stored sock turns 110 degrees. DeltaAngle keeps the check right when
		// the angle wraps past 360.
		float a = sock.transform.eulerAngles.z;
		Host.Run(10);
		Assert.Equal(110, Mathf.DeltaAngle(a, sock.transform.eulerAngles.z), 2);
		Assert.Equal("Hum", m.audio.clip.name);
		// The parent is switched off and on again in the middle of the spin.
		m.SetActive(false);
		On(m);
		// 2.5 s after the restart the sock holds only its trigger child. By 3.1 s the wash is
		// over: Ding plays, an FX copy joins as the second child, and the door is open.
		Host.RunSeconds(2.5f);
		Assert.Equal(1, sock.transform.childCount);
		Host.RunSeconds(0.6f);
		Assert.Equal("Ding", m.audio.clip.name);
		Assert.Equal("FX(Clone)", sock.transform.GetChild(1).name);
		Assert.True(door.IsOpen);
		// Once the wash is over, the sock no longer turns from frame to frame.
		a = sock.transform.eulerAngles.z;
		Host.Run(5);
		Assert.Equal(a, sock.transform.eulerAngles.z);
		// A wash after which the door stays shut stops spinning all the same.
		door.doorOpenAfterDelay = false;
		// The door is open, so this tap shuts it on the sock and starts a wash that ends with the
		// door closed.
		Scene.Tap(door.gameObject);
		Host.RunSeconds(3);
		a = sock.transform.eulerAngles.z;
		Host.Run(5);
		Assert.Equal(a, sock.transform.eulerAngles.z);
		Assert.Empty(Host.Errors);
	}

	static VegetablePoper Patch(GameObject vegetable, GameObject block, float x)
	{
		// The patch is tagged Furniture and placed at x. Its delays are 1 s from nothing to seed,
		// then 5 s to a vegetable dry or 1 s watered. The empty disableAfterPop array gives it
		// nothing to switch off.
		GameObject p = Scene.Make("Patch", block, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioBank), typeof(VegetablePoper));
		p.tag = "Furniture";
		p.transform.position = new Vector3(x, 0, 0);
		VegetablePoper poper = p.GetComponent<VegetablePoper>();
		Scene.Set(poper, "vegetableFinal", vegetable);
		Scene.Set(poper, "delayFromNothingToSeed", 1f);
		Scene.Set(poper, "delayFromSeedToVegetableWithoutWater", 5f);
		Scene.Set(poper, "delayFromSeedToVegetableWithWater", 1f);
		Scene.Set(poper, "vegetableLayer", "ObjectOutside");
		Scene.Set(poper, "disableAfterPop", new GameObject[0]);
		On(p);
		return poper;
	}

	/// <summary>Waits out the 2 s before a vegetable listens, then pulls it 3 units up and lets go.</summary>
	static Vector3 Pull(GameObject veg)
	{
		// The finger goes down on the vegetable and is moved 3 units up in one jump. It is held
		// for 1 s, so the pull is seen over many frames, then lifted with two frames to settle.
		Host.RunSeconds(2);
		Vector3 to = veg.transform.position + 3 * Vector3.up;
		Host.Touch(Scene.Screen(veg.transform.position));
		Host.Step();
		Host.Touch(Scene.Screen(to));
		Host.RunSeconds(1);
		Host.Lift();
		Host.Run(2);
		return to;
	}

	[Fact]
	public void VegetableStretchesPopsAndRegrowsSoonerWhenWatered()
	{
		Scene.New();
		NightByBlocks block = Block();
		// The carrot prefab gets press and release gestures and sound parts before the patches
		// copy it.
		GameObject carrot = Item("Carrot", "RangeableSmall", Vector3.zero, null);
		foreach (Type t in new[] { typeof(PressGesture), typeof(ReleaseGesture), typeof(AudioSource), typeof(AudioBank) })
			carrot.AddComponent(t);
		carrot.transform.eulerAngles = new Vector3(0, 0, 20); // planted leaning
		// The same prefab feeds two patches: one under the block at x 0, and one with no parent at
		// x 6.
		VegetablePoper poper = Patch(carrot, block.gameObject, 0), lone = Patch(carrot, null, 6);
		GameObject p = poper.gameObject;
		// After one frame the patch holds a vegetable at index 0 and hides its own sprite.
		Host.Step();
		GameObject veg = poper.GetObject(0);
		Assert.False(p.renderer.enabled);
		// A patch in no block grows its vegetable all the same.
		Assert.True(lone.GetObject(0) && lone.GetComponent<SquashTouch>().enabled);

		// Stretched toward a finger 1 unit to the right, then let go: it springs back, still planted.
		Host.RunSeconds(2.5f);
		Vector3 v = veg.transform.position;
		Host.Touch(Scene.Screen(v));
		Host.Step();
		Host.Touch(Scene.Screen(v + Vector3.right));
		Host.Run(2);
		// A finger one unit to the right turns the vegetable to 270 degrees. Turning the up
		// direction by -90 points it along +x, toward the finger. It is also stretched to 0.75 by
		// 1.25.
		Assert.Equal(270, veg.transform.eulerAngles.z, 1);
		Near(new Vector3(0.75f, 1.25f), veg.transform.localScale);
		Host.Lift();
		Host.RunSeconds(1);
		// Once released, it returns to its planted 20-degree lean and stays in the patch.
		Assert.Equal(0, Mathf.DeltaAngle(20, veg.transform.eulerAngles.z), 1);
		Assert.Same(veg, poper.GetObject(0));

		Vector3 finger = Pull(veg);
		// Pulled out, the vegetable ends at the finger. It belongs to the block, has lost
		// VegetableElasticDrag, and falls as a dynamic body.
		Near(finger, veg.transform.position);
		Assert.Null(poper.GetObject(0));
		Assert.Same(block.transform, veg.transform.parent);
		Assert.Null(veg.GetComponent<VegetableElasticDrag>());
		Assert.False(veg.rigidbody2D.isKinematic);
		// A player passing by before the seed shows changes nothing.
		// Dry: seed after 1 s, vegetable 5 s later.
		p.SendMessage("ReciveWater");
		p.SendMessage("PlayerExit");
		Host.RunSeconds(0.6f);
		// The seed shows 0.6 s later, about 1 s after the vegetable left. The watering sent before
		// that changed nothing.
		Assert.True(p.renderer.enabled);
		Host.RunSeconds(4.5f);
		Assert.Null(poper.GetObject(0));
		Host.RunSeconds(1);
		veg = poper.GetObject(0);
		Assert.NotNull(veg);

		// Watered by a player (CharacterInteraction's message): 1 s.
		Pull(veg);
		Host.RunSeconds(0.6f);
		p.SendMessage("ReciveWater");
		Host.RunSeconds(1.1f);
		veg = poper.GetObject(0);
		Assert.NotNull(veg);
		p.SendMessage("PlayerExit");

		// Rain: at once.
		Pull(veg);
		Host.RunSeconds(0.6f);
		// A small trigger box carrying WeatherEffectRain, placed on the patch, stands in for a
		// raindrop.
		Scene.Box("Drop", p.transform.position, 0.2f, typeof(Rigidbody2D), typeof(WeatherEffectRain)).collider2D.isTrigger = true;
		Host.Step();
		Assert.NotNull(poper.GetObject(0));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void BinSwallowsDroppedFoodAndJetableRepops()
	{
		Scene.New();
		// The bin is a 2-unit trigger box at the origin.
		GameObject bin = Scene.Box("Bin", Vector3.zero, 2, typeof(Animator), typeof(Jeter));
		bin.collider2D.isTrigger = true;
		GameObject apple = Toy("Apple", "Food", new Vector3(-5, 0, 0));
		GameObject ball = Toy("Ball", "Toy", new Vector3(-5, 3, 0));
		// A Toy dropped onto the bin stays; only Food is swallowed.
		Drop(ball, new Vector3(0.5f, 0, 0));
		Host.Touch(Scene.Screen(apple.transform.position));
		Host.Step();
		Host.Touch(Scene.Screen(Vector3.zero));
		Host.Run(3);
		Assert.True(apple); // not while dragged
		Host.Lift();
		Host.Run(2);
		Assert.False(apple);
		Assert.True(ball);
		// Swallowing also sets the bin's Click parameter.
		Assert.True(bin.GetComponent<Animator>().GetBool("Click"));

		// Box wakes the pear at (2, 3), and it is then moved to (6, 0).
		GameObject pear = Scene.Box("Pear", new Vector3(2, 3, 0), 1, typeof(Jetable));
		pear.transform.position = new Vector3(6, 0, 0);
		// Called with no Spot, this copy appears at (2, 3), where the pear woke, not where it is
		// now. With the bin as Spot, the second copy appears at the bin's place.
		pear.GetComponent<Jetable>().RepopOnSpot();
		pear.GetComponent<Jetable>().Spot = bin;
		pear.GetComponent<Jetable>().RepopOnSpot();
		Jetable[] all = UnityEngine.Object.FindObjectsOfType<Jetable>();
		// The original plus two copies; the copies are read at indexes 1 and 2.
		Assert.Equal(3, all.Length);
		Near(new Vector3(2, 3), all[1].transform.position);
		Near(Vector3.zero, all[2].transform.position);
	}

	[Fact]
	public void SlotSeatsAllowedObjectsAndClipRestsOnTheBottom()
	{
		Scene.New();
		// Slot and shelf on a (dynamic) body, or the kinematic objects they hold could not leave them.
		GameObject s = Scene.Make("Slot", null, typeof(Rigidbody2D), typeof(SetObj));
		s.AddComponent<BoxCollider2D>().isTrigger = true;
		SetObj slot = s.GetComponent<SetObj>();
		// The slot accepts only what matches the Ball prefab. The Stone has the same Toy tag but
		// is refused.
		slot.possible = new[] { Host.MakePrefab("Ball") };
		On(s);
		GameObject ball = Toy("Ball", "Toy", new Vector3(-5, 0, 0));
		GameObject ball2 = Toy("Ball", "Toy", new Vector3(-5, 3, 0));
		GameObject stone = Toy("Stone", "Toy", new Vector3(-5, -3, 0));
		// Dropped off centre at (0.2, 0.1), the ball is pulled to the slot's centre and made
		// kinematic.
		Drop(ball, new Vector3(0.2f, 0.1f, 0));
		Assert.Same(ball, slot.obj);
		Near(Vector3.zero, ball.transform.position);
		Assert.True(ball.rigidbody2D.isKinematic);
		// Pushing a second ball in seats it, and moves the first one unit up as a dynamic body
		// again.
		slot.PushNewObj(ball2);
		Near(Vector3.up, ball.transform.position);
		Assert.False(ball.rigidbody2D.isKinematic);
		Assert.Same(ball2, slot.obj);
		// Twenty steps from the slot's centre drag the seated ball out and leave the slot empty.
		Scene.Drag(Vector3.zero, new Vector3(5, 0, 0), 20);
		Assert.Null(slot.obj);
		Assert.False(ball2.rigidbody2D.isKinematic);
		slot.PushNewObj(stone);
		Assert.Null(slot.obj);

		// A Rangeable falling into a shelf (no gravity here: moved in) rests on its bottom.
		GameObject cup = Toy("Cup", "Rangeable", new Vector3(5, 3, 0));
		Scene.Box("Shelf", new Vector3(0, -3, 0), 2, typeof(Rigidbody2D), typeof(ClipObject)).collider2D.isTrigger = true;
		// The shelf is 2 high at y -3, so its bottom is at -4. The 0.5-high cup comes to rest at
		// -4 + 0.25 = -3.75, pulled to x 0 and held kinematic until dragged out.
		cup.transform.position = new Vector3(0.3f, -2.5f, 0);
		Host.Step();
		Near(new Vector3(0, -3.75f), cup.transform.position);
		Assert.True(cup.rigidbody2D.isKinematic);
		Scene.Drag(cup.transform.position, new Vector3(5, 3, 0));
		Assert.False(cup.rigidbody2D.isKinematic);
		Assert.Empty(Host.Errors);
	}
}
