// The characters and the rules they rest on.
using System;
using System.Collections.Generic;
using TouchScript.Behaviors;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds a fresh scene with New, then drives it with touches and frame steps from Host.
/// It checks the animator parameters, parents, layers and sorting that the game scripts set in
/// response.
/// </summary>
public class CharacterTests
{
	/// <summary>
	/// Characters, items, chairs and storage are all parented to this block, so New must run before
	/// any of those helpers. Tests compare a parent with block.transform to check that something
	/// was let go.
	/// </summary>
	static GameObject block;
	// What a draggable character or item carries.
	static readonly Type[] Dragged = { typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(PressGesture), typeof(ReleaseGesture),
		typeof(PanGesture), typeof(Transformer2D), typeof(IsDragDrop), typeof(OrderMe), typeof(ObjectAttach), typeof(blockTest) };

	/// <summary>
	/// Resets the scene and makes a new block, so no test sees objects left over from another.
	/// </summary>
	static void New()
	{
		Scene.New();
		block = Kid("Block", null, typeof(NightByBlocks));
	}

	/// <summary>Active itself: it wakes with its parent, or at once without one.</summary>
	static GameObject Kid(string name, GameObject parent, params Type[] c)
	{
		var go = Scene.Make(name, parent, c);
		// SetActive only sets activeSelf. Under a parent that is still inactive, as in Char, the
		// child's components wait until the parent is activated.
		go.SetActive(true);
		return go;
	}

	/// <summary>A character in the block; child 1 is its body, child 3 its TriggerBackFromPlayer.</summary>
	static CharacterAnimationManager Char(string name, float x, float y = 0)
	{
		// The object is activated only at the end of this method, so every reference below is
		// filled before its components start.
		var c = Scene.Make(name, block, Dragged);
		c.AddComponent<Animator>();
		CharacterPersonnality p = c.AddComponent<CharacterPersonnality>();
		// Cake is in both lists, and FoodAppreciationAndEveryFifthMeal expects it to score 1, so a
		// liked food counts as liked even when it is also disliked.
		p.foodLike = new List<Food> { Food.Apple, Food.Cake };
		p.foodDislike = new List<Food> { Food.Carrot, Food.Cake };
		var m = c.AddComponent<CharacterAnimationManager>();
		c.tag = "Player";
		// OpenHouseTakesThingsInside expects this layer to become 12 while the character is
		// dragged into a house, and 8 again outside.
		c.layer = 8;
		// After a drag and release, PressDragAndRelease expects the gravity scale to be 0.5, not
		// this starting value.
		c.rigidbody2D.gravityScale = 1.5f;
		// RefHat becomes child 0. The order of these Kid calls fixes the child indices: Body at 1,
		// RefCarry at 2, Heart at 3. Sorting depends on Body being child 1.
		m.RefHat = Kid("RefHat", c, typeof(SpriteRenderer));
		// The character is still at the origin here, so these world positions become offsets that
		// move with it when it is placed.
		m.RefHat.transform.position = new Vector3(0, 1, -1);
		Kid("Body", c, typeof(SpriteRenderer)).renderer.sortingOrder = 5;
		m.RefCarry = Kid("RefCarry", c);
		m.RefCarry.transform.position = new Vector3(1, 0, -1);
		// The Heart child holds the trigger that items landing on the character touch.
		Kid("Heart", c, typeof(BoxCollider2D), typeof(TriggerBackFromPlayer)).collider2D.isTrigger = true;
		// FxWater is never activated here, so FloorWaterAndMud can check that water turns it on.
		m.FxWater = Scene.Make("FxWater", c);
		// The position is set after the children are made, so they move with the character.
		c.transform.position = V(x, y);
		c.SetActive(true);
		return m;
	}

	/// <summary>An item of the block, with its TriggerBack child.</summary>
	static GameObject Item(string name, string tag, Vector3 at, params Type[] more)
	{
		var it = Scene.Make(name, block, Dragged);
		// Extra components such as AudioSource for an instrument or FoodWaiting for food.
		foreach (Type t in more)
			it.AddComponent(t);
		it.tag = tag;
		// OpenHouseTakesThingsInside expects this layer to stay 9 outside and to become 14 inside
		// an open house.
		it.layer = 9;
		// A real sprite is needed because EquipHatInstrumentToolAndCarry expects the crown's
		// sprite to be copied onto RefHat.
		it.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
		// The TriggerBack child is child 0. ItemOwnedByAnotherCharacterIsRefused passes it to
		// TriggerBack directly.
		Kid("Heart", it, typeof(BoxCollider2D), typeof(TriggerBack)).collider2D.isTrigger = true;
		// An item made at a character's position reaches its heart trigger within the next frames.
		// Feed and the equip tests hand things over this way.
		it.transform.position = at;
		it.SetActive(true);
		return it;
	}

	/// <summary>
	/// stuff is a tag, because stuffNeededIsTag is set. An empty string is used for a plain seat,
	/// and "Food" for a chair that needs food.
	/// </summary>
	static CharacterInteraction Chair(float x, string stuff)
	{
		var f = Scene.Make("Chair", block, typeof(BoxCollider2D), typeof(Animator), typeof(CharacterInteraction));
		f.tag = "Furniture";
		f.layer = 13;
		var ci = f.GetComponent<CharacterInteraction>();
		// The chair's own transform is where a seated character is placed. A drop at (3.3, 0.3) is
		// expected to end at (3, 0).
		ci.positionOfEvent = f.transform;
		ci.animationName = "Sit";
		ci.stuffNeeded = stuff;
		ci.stuffNeededIsTag = true;
		f.transform.position = V(x, 0);
		f.SetActive(true);
		return ci;
	}

	static Rangement Storage(string parent, float x)
	{
		// The shelf sits under a named child of block. The fridge test expects StorageID 2 under
		// "Frigo" and 1 under "Micro".
		var s = Scene.Make("Shelf", Kid(parent, block), typeof(BoxCollider2D), typeof(Rangement));
		s.tag = "Rangement";
		s.layer = 13;
		var r = s.GetComponent<Rangement>();
		r.isCharacterAllow = true;
		// Room for one object. Once an egg fills the fridge, a character is refused.
		r.numberOfObjects = 1;
		s.transform.position = V(x, 0);
		s.SetActive(true);
		return r;
	}

	/// <summary>Drags the character there and lets go.</summary>
	static void Drop(CharacterAnimationManager c, Vector3 to)
	{
		// The drag starts at the character's own position, so the touch lands on it.
		Scene.Drag(c.transform.position, to);
	}

	/// <summary>Finger down at from, then held at to.</summary>
	static void Hold(Vector3 from, Vector3 to)
	{
		Host.Touch(Scene.Screen(from));
		// One frame with the finger still at from, so the gestures see the press before the
		// movement.
		Host.Step();
		Host.Touch(Scene.Screen(to));
		// The finger stays down, so assertions after Hold see the state in the middle of a drag.
		Host.Run(3);
	}

	static void Let()
	{
		// Ends a Hold. The two frames let the release handlers run.
		Host.Lift();
		Host.Run(2);
	}

	static int Feed(CharacterAnimationManager c, string food)
	{
		// The food is made on the character. The parameter is read after two frames, so a food in
		// neither list reads 0, as Bread does.
		Item(food, "Food", c.transform.position);
		Host.Run(2);
		return Int(c, "Food_appreciation");
	}

	static Vector3 V(float x, float y) => new Vector3(x, y, 0);

	/// <summary>
	/// A one-second, single-channel clip at 44100 samples per second.
	/// </summary>
	static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false, false);

	/// <summary>
	/// Checks layer 0 of the animator only.
	/// </summary>
	static bool Is(Animator a, string state) => a.GetCurrentAnimatorStateInfo(0).IsName(state);

	static int Int(CharacterAnimationManager c, string name) => c.animator.GetInteger(name);

	static string Sorting(CharacterAnimationManager c) => c.transform.GetChild(1).renderer.sortingLayerName;

	[Fact]
	public void PressDragAndRelease()
	{
		New();
		var c = Char("Lapin", 0);
		Item("Umbrella", "Tool", Vector3.zero);
		// The toy is not under block and has no Rigidbody2D. It tests the generic drag helpers
		// apart from the character.
		var toy = Scene.Make("Toy", null, typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(PanGesture), typeof(IsDragDrop),
			typeof(SetSpecificLayerOrder), typeof(ReinitRotation), typeof(RetourOrigine));
		toy.renderer.sortingOrder = 7;
		// The toy is expected to show order 50 while held and go back to 7 after OnEnd.
		toy.GetComponent<SetSpecificLayerOrder>().orderToBe = 50;
		var shine = Kid("Shine", toy, typeof(SpriteRenderer), typeof(SetLayerOrder)).renderer;
		shine.sortingOrder = 3;
		toy.transform.position = V(5, 3);
		// This 30° rotation is expected to read 0 while the toy is dragged.
		toy.transform.eulerAngles = new Vector3(0, 0, 30);
		toy.SetActive(true);
		Host.Run(2);
		// Velocity and kinematic are set before the drag, so the test can see the drag clear the
		// velocity and the release clear isKinematic.
		c.rigidbody2D.velocity = new Vector2(1, -3);
		c.rigidbody2D.isKinematic = true;
		c.transform.position = Vector3.zero;

		Hold(Vector3.zero, V(2, 1));
		Assert.True(c.animator.GetBool("Drag") && c.IsDraging);
		Assert.Equal(Vector2.zero, c.rigidbody2D.velocity);
		Assert.Equal("DragnDrop", Sorting(c));
		Assert.Equal(2f, c.transform.position.x, 3);
		Assert.Equal(1f, c.transform.position.y, 3);
		Let();
		Assert.False(c.animator.GetBool("Drag") || c.rigidbody2D.isKinematic);
		Assert.Equal("CharacterOutside", Sorting(c));
		// A release outside is expected to give z -10. OpenHouseTakesThingsInside expects -6
		// inside a house.
		Assert.Equal(-10f, c.transform.position.z);
		Assert.Equal(0.5f, c.rigidbody2D.gravityScale, 3);

		Hold(toy.transform.position, V(6, 2));
		Assert.Equal(50, toy.renderer.sortingOrder);
		Assert.True(shine.sortingOrder > 3);
		Assert.Equal(0f, toy.transform.eulerAngles.z);
		Let();
		// OnEnd is sent by hand after the release. The toy is then expected to get back its orders
		// and its start position (5, 3).
		toy.SendMessage("OnEnd");
		Assert.Equal(7, toy.renderer.sortingOrder);
		Assert.Equal(3, shine.sortingOrder);
		Assert.Equal(V(5, 3), toy.transform.position);
	}

	[Fact]
	public void FoodDroppedOnACharacterIsEaten()
	{
		New();
		var c = Char("Lapin", 0);
		var apple = Item("Apple", "Food", V(4, 0));
		Chair(-4, "Food");
		// One frame so the chair and the character start before the drag.
		Host.Step();
		Scene.Drag(apple.transform.position, Vector3.zero);
		// Unity's == returns true for a destroyed object, so this checks that the apple was eaten.
		Assert.True(apple == null);
		Assert.Equal(1, Int(c, "Food_appreciation"));
		Assert.True(Is(c.animator, "Eat_Eating"));

		// Once the character sits on the food chair, feeding it plays Eat_Static_Eating instead of
		// Eat_Eating.
		Drop(c, V(-4, 0));
		Assert.Equal(0, Feed(c, "Bread"));
		Assert.True(Is(c.animator, "Eat_Static_Eating"));
	}

	[Fact]
	public void FoodAppreciationAndEveryFifthMeal()
	{
		New();
		var c = Char("Lapin", 0);
		Host.Step();
		// Carrot is only disliked and gives -1. Cake gives 1 and Bread 0.
		Assert.Equal(-1, Feed(c, "Carrot"));
		Assert.Equal(1, Feed(c, "Cake"));
		Assert.Equal(0, Feed(c, "Bread"));
		Feed(c, "Fish");
		Assert.True(Is(c.animator, "Eat_Eating"));
		// The fifth meal in a row is expected to end in Indigestion, and the sixth, Milk, to play
		// Eat_Eating again.
		Feed(c, "Egg");
		Assert.True(Is(c.animator, "Indigestion"));
		Feed(c, "Milk");
		Assert.True(Is(c.animator, "Eat_Eating"));
	}

	[Fact]
	public void EquipHatInstrumentToolAndCarry()
	{
		New();
		var c = Char("Lapin", 0);
		// Both items appear on the character. The Costume tag goes to RefHat and the Instrument
		// tag to RefCarry.
		GameObject crown = Item("Crown", "Costume", Vector3.zero), guitar = Item("Guitar", "Instrument", Vector3.zero, typeof(AudioSource));
		Host.Run(2);
		Assert.Equal(c.RefHat.transform, crown.transform.parent);
		Assert.Equal((int)Hat.Crown, Int(c, "CostumeID"));
		Assert.Equal(crown.GetComponent<SpriteRenderer>().sprite, c.RefHat.GetComponent<SpriteRenderer>().sprite);
		// The worn crown's own renderer is hidden. The hat renderer shows its copied sprite
		// instead.
		Assert.False(crown.renderer.enabled);
		Assert.Equal(c.RefCarry.transform, guitar.transform.parent);
		Assert.Equal((int)MusicalInstrument.Guitar, Int(c, "InstrumentID"));
		Assert.True(Is(c.animator, "Instrument Dispatcher"));

		// A tool is expected to replace the instrument. The guitar goes back under block with no
		// Owner.
		var broom = Item("Broom", "Tool", Vector3.zero);
		Host.Run(2);
		Assert.Equal((int)Tools.Broom, Int(c, "ToolID"));
		Assert.Equal((int)MusicalInstrument.None, Int(c, "InstrumentID"));
		Assert.Equal(block.transform, guitar.transform.parent);
		Assert.Null(guitar.GetComponent<ObjectAttach>().Owner);

		// An untagged item is carried in the Carry state, and it replaces the broom.
		var ball = Item("Ball", "Untagged", Vector3.zero);
		Host.Run(2);
		Assert.True(Is(c.animator, "Carry"));
		Assert.Equal(c.RefCarry.transform, ball.transform.parent);
		Assert.Equal(block.transform, broom.transform.parent);

		guitar.transform.position = broom.transform.position = V(1, -3); // they fell
		// Tapping a carried ball or a worn crown is expected to take it off the character.
		Scene.Tap(ball);
		Scene.Tap(crown);
		Assert.Equal(block.transform, ball.transform.parent);
		Assert.False(c.animator.GetBool("HaveStuff"));
		Assert.Equal(block.transform, crown.transform.parent);
		Assert.False(c.RefHat.renderer.enabled);
		Assert.Equal((int)Hat.None, Int(c, "CostumeID"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ItemOwnedByAnotherCharacterIsRefused()
	{
		New();
		CharacterAnimationManager a = Char("Lapin", 0), b = Char("Renard", 4);
		GameObject guitar = Item("Guitar", "Instrument", Vector3.zero, typeof(AudioSource)), crown = Item("Crown", "Costume", Vector3.zero);
		// Both items start at the origin, where only a stands, so a takes them. b stands 4 units
		// away.
		Host.Run(2);
		// b asks for items that a owns, and they are expected to stay with a.
		b.EquipStuff(guitar);
		b.EquipHat(crown);
		Assert.Equal(a, guitar.GetComponent<ObjectAttach>().Owner);
		Assert.Equal(a.RefCarry.transform, guitar.transform.parent);
		Assert.Equal(a.RefHat.transform, crown.transform.parent);
		Assert.Equal("", b.GetEquipementName() + b.GetCostumeName());
		// Touching the guitar's TriggerBack child also leaves b without an instrument.
		b.TriggerBack(guitar.transform.GetChild(0).gameObject);
		Assert.Equal((int)MusicalInstrument.None, Int(b, "InstrumentID"));
		// Tapping b while it holds nothing must log no error.
		Scene.Tap(b.gameObject);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FurnitureSeatsTheCharacterUntilPickedUp()
	{
		New();
		var c = Char("Cochon", -3);
		var chair = Chair(3, "");
		// The character is named Cochon, so seating it is expected to show the pObjCochon list
		// (pig) and hide pObjOther (other). Leaving reverses this.
		GameObject target = Scene.Make("Plates", null, typeof(EnableObjectWithCharacter)), pig = Kid("Pig", null), other = Kid("Other", null);
		var plates = target.GetComponent<EnableObjectWithCharacter>();
		plates.pObjCochon = new List<GameObject> { pig };
		plates.pObjOther = new List<GameObject> { other };
		plates.characterInteraction = chair;
		target.SetActive(true);
		// These message names are sent to ActionTarget when a character enters and leaves. The two
		// animation names are played on the chair's Animator.
		chair.ActionTarget = target;
		chair.ActionWhenPlayerEnter = "CharacterEnter";
		chair.ActionWhenPlayerLeave = "Start";
		chair.AnimationOnObjectWhenPlayerEnter = "Busy";
		chair.AnimationOnObjectWhenPlayerLeave = "Free";
		Host.Step();

		// A drop off the chair's centre still ends at the chair's position.
		Drop(c, V(3.3f, 0.3f));
		Assert.Equal(chair.transform, c.transform.parent);
		Assert.Equal(new Vector2(3, 0), (Vector2)c.transform.position);
		Assert.True(Is(c.animator, "Sit") && Is(chair.GetComponent<Animator>(), "Busy"));
		Assert.False(chair.collider2D.enabled);
		Assert.True(c.rigidbody2D.isKinematic);
		Assert.Equal(13, c.gameObject.layer);
		Assert.Equal("HouseFurniture", Sorting(c));
		Assert.True(pig.activeSelf && !other.activeSelf);

		// A touch down on the seated character, with no lift, is expected to unseat it and free
		// the chair.
		Host.Touch(Scene.Screen(c.transform.position));
		Host.Step();
		Assert.Equal(block.transform, c.transform.parent);
		Assert.True(chair.collider2D.enabled && Is(chair.GetComponent<Animator>(), "Free"));
		Assert.Null(c.GetComponent<ObjectAttach>().pFurniture);
		Assert.True(!pig.activeSelf && other.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FridgeAndMicrowaveStoreTheCharacter()
	{
		New();
		var c = Char("Lapin", 0);
		Rangement fridge = Storage("Frigo", 3), micro = Storage("Micro", -3);
		var chair = Chair(0, "");
		// The chair is moved out of the storage area. It is used only at the end.
		chair.transform.position = V(0, -4);
		Host.Step();
		Drop(c, V(3, 0));
		Host.Run(3);
		Assert.Equal(2, Int(c, "StorageID"));
		Assert.True(Is(c.animator, "Confined Dispatcher"));
		Assert.Equal(fridge.transform, c.transform.parent);
		Assert.True(c.rigidbody2D.isKinematic);

		// Dragging the character out empties slot 0 and gives it back its physics.
		Drop(c, V(0, 3));
		Assert.Null(fridge.GetObject(0));
		Assert.Equal(block.transform, c.transform.parent);
		Assert.Equal(0, Int(c, "StorageID"));
		Assert.False(c.rigidbody2D.isKinematic);
		Drop(c, V(-3, 0));
		Assert.Equal(micro.transform, c.transform.parent);
		Assert.Equal(1, Int(c, "StorageID"));

		// A full fridge refuses it; it can still sit afterwards.
		Item("Egg", "RangeableSmall", V(3, 0));
		Host.Step();
		Drop(c, V(3, 0));
		Assert.Equal(0, Int(c, "StorageID"));
		Assert.Null(fridge.GetObject(1));
		Drop(c, V(0, -4));
		Assert.Equal(chair.transform, c.transform.parent);
		Assert.Empty(Host.Errors);
	}

	static GameObject Ground(string name)
	{
		// A trigger box of size 1 at the origin. FloorWaterAndMud expects "Lawn" to read as Grass
		// and "Mud" as Mud.
		var g = Scene.Box(name, Vector3.zero, 1);
		g.layer = 16;
		g.collider2D.isTrigger = true;
		return g;
	}

	[Fact]
	public void FloorWaterAndMud()
	{
		New();
		// The character starts at y 2, above the ground box.
		var c = Char("Lapin", 0, 2);
		var lawn = Ground("Lawn");
		Host.Run(2);
		Assert.Equal((int)Floor.Grass, Int(c, "FloorType"));
		Assert.Equal(1.5f, c.animator.GetFloat("DistanceFloor"), 3);
		// With no ground below, FloorType is expected to read -1 and DistanceFloor 200.
		lawn.transform.position = V(0, -60);
		Host.Step();
		Assert.Equal(-1, Int(c, "FloorType"));
		Assert.Equal(200f, c.animator.GetFloat("DistanceFloor"));
		lawn.transform.position = Vector3.zero; // back onto the same lawn
		Host.Step();
		Assert.Equal((int)Floor.Grass, Int(c, "FloorType"));
		// The lawn is disabled so that only the mud ground is under the character.
		lawn.SetActive(false);
		Ground("Mud");
		Host.Step();
		Assert.Equal((int)Floor.Mud, Int(c, "FloorType"));

		var water = Scene.Box("Pond", V(0, 2), 1);
		water.tag = "Water";
		Host.Step();
		Assert.True(Is(c.animator, "Swimming") && c.FxWater.activeSelf);
		// The pond moves away and a Mud-tagged box takes its place, which switches the animation
		// to Mud.
		water.transform.position = V(9, 0);
		Scene.Box("Puddle", V(0, 2), 1).tag = "Mud";
		Host.Step();
		Assert.True(Is(c.animator, "Mud"));

		// While the character is inside this PlayerSwim trigger, the pond loses its Water tag and
		// Swimming_Alt plays. Leaving the trigger restores the tag.
		var pool = Scene.Box("Pool", V(-5, 2), 1, typeof(PlayerSwim));
		pool.AddComponent<BoxCollider2D>().isTrigger = true;
		// waterBlock is set by name through Scene.Set.
		Scene.Set(pool.GetComponent<PlayerSwim>(), "waterBlock", water);
		c.transform.position = V(-5, 2);
		Host.Step();
		Assert.Equal("Untagged", water.tag);
		Assert.True(Is(c.animator, "Swimming_Alt"));
		c.transform.position = V(-5, 8);
		Host.Step();
		Assert.Equal("Water", water.tag);
	}

	[Fact]
	public void UIGameWhistlesCharactersBack()
	{
		New();
		var c = Char("Lapin", 0);
		AudioClip on = Clip("On"), off = Clip("Off");
		var ui = Scene.Make("UI", null, typeof(UIGame), typeof(WhistleHelper));
		// Only a Lapin character exists in the scene. After the wait, its button is interactable
		// with the ON clip, and Renard's is not and has the OFF clip.
		GameObject lapin = Kid("BtnLapin", ui, typeof(Button), typeof(AudioSource)), renard = Kid("BtnRenard", ui, typeof(Button), typeof(AudioSource));
		var game = ui.GetComponent<UIGame>();
		game.ButtonsCharacter = new[] { lapin, renard };
		game.ButtonCharacterON = on;
		game.ButtonCharacterOFF = off;
		ui.SetActive(true);
		Host.RunSeconds(1.1f);
		Assert.True(lapin.GetComponent<Button>().interactable);
		Assert.Equal(on, lapin.audio.clip);
		Assert.False(renard.GetComponent<Button>().interactable);
		Assert.Equal(off, renard.audio.clip);

		// The character is deactivated and unparented to show that OnLapin brings it back, active
		// and under block, at the camera's x with y plus 1, which is (6, 2).
		c.gameObject.SetActive(false);
		c.transform.parent = null;
		Camera.main.transform.position = new Vector3(6, 1, -20);
		game.OnLapin();
		Assert.True(c.gameObject.activeSelf && Is(c.animator, "Drag"));
		Assert.Equal(block.transform, c.transform.parent);
		Assert.Equal(new Vector2(6, 2), (Vector2)c.transform.position);
		// The collider is expected to stay off for between 0.7 and 0.8 seconds after the whistle.
		Host.RunSeconds(0.7f);
		Assert.False(c.collider2D.enabled);
		Host.RunSeconds(0.1f);
		Assert.True(c.collider2D.enabled);

		c.transform.position = Vector3.right * 20;
		game.WhistleAllCharacter();
		Assert.Equal(new Vector2(6, 2), (Vector2)c.transform.position);

		c.transform.position = Vector3.right * 20;
		// A touch at a fixed screen point. The assertions expect the same return to (6, 2) as the
		// whistle, plus the ENTER state.
		Host.Touch(new Vector2(230, 705));
		Host.Step();
		Let();
		Assert.Equal(new Vector2(6, 2), (Vector2)c.transform.position);
		Assert.True(Is(c.animator, "ENTER"));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OpenHouseTakesThingsInside()
	{
		New();
		var c = Char("Lapin", -4);
		var ball = Item("Ball", "Untagged", V(-4, 3));
		var house = Scene.Make("House", block, typeof(BoxCollider2D), typeof(inside_outsideDetector));
		house.collider2D.isTrigger = true;
		((BoxCollider2D)house.collider2D).size = new Vector2(4, 4);
		var door = Kid("Door", house, typeof(BoxCollider2D), typeof(DoorOpen)).GetComponent<DoorOpen>();
		door.ObjectToHide = new GameObject[0];
		door.delay = 0.1f;
		// This is set while the house is still at the origin, so the door moves with it to (4, 3).
		door.transform.position = V(0, 3);
		house.transform.position = V(4, 0);
		house.SetActive(true);
		// Lets the door's 0.1 s delay pass.
		Host.RunSeconds(0.2f);
		ball.transform.position = V(4, 1);
		Host.Run(2);
		// The door is still closed, so the ball inside is expected to keep its outside layer.
		Assert.Equal(9, ball.layer);
		ball.transform.position = V(-4, 3);
		Scene.Tap(door.gameObject);
		Host.RunSeconds(0.2f);

		// The character is dragged into the open house. It takes layer 12 during the drag and
		// CharacterInside with z -6 after the release.
		Hold(c.transform.position, V(4, 0));
		Assert.Equal(12, c.gameObject.layer);
		Assert.Equal("DragnDrop", Sorting(c));
		Let();
		Assert.Equal("CharacterInside", Sorting(c));
		Assert.Equal(-6f, c.transform.position.z);
		Hold(c.transform.position, V(-4, 0));
		Assert.Equal(8, c.gameObject.layer);
		Assert.Equal("DragnDrop", Sorting(c));
		Let();
		Assert.Equal("CharacterOutside", Sorting(c));
		Assert.Equal(-10f, c.transform.position.z);

		ball.transform.position = V(4, 1);
		Host.Run(2);
		Assert.Equal(14, ball.layer);
		Assert.Equal("ObjetsInside", ball.renderer.sortingLayerName);
		Assert.Equal(-5f, ball.transform.position.z);
		ball.transform.position = V(-4, 3);
		Host.Run(2);
		Assert.Equal(9, ball.layer);
		Assert.Equal("ObjectOutside", ball.renderer.sortingLayerName);
		Assert.Equal(-9f, ball.transform.position.z);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void FoodInRangeAndPlantEats()
	{
		New();
		var c = Char("Lapin", 0);
		// The cake is 3 units away and sets IsFoodInRange. At 6 units the flag is expected to be
		// cleared.
		var cake = Item("Cake", "Food", V(3, 0), typeof(FoodWaiting));
		Host.Run(2);
		Assert.True(c.animator.GetBool("IsFoodInRange"));
		cake.transform.position = V(6, 0);
		Host.Step();
		Assert.False(c.animator.GetBool("IsFoodInRange"));

		var plant = Scene.Make("Plant", null, typeof(Animator));
		// The plant's mouth is a trigger child with PlantEatManager.
		Kid("Mouth", plant, typeof(BoxCollider2D), typeof(PlantEatManager)).collider2D.isTrigger = true;
		plant.transform.position = V(-5, 0);
		plant.SetActive(true);
		var a = plant.GetComponent<Animator>();
		var apple = Item("Apple", "Food", V(-2, 0));
		Host.Step();
		// The apple is held over the plant. It counts as in range but is not eaten until the
		// finger lifts. 0.6 s later the flag is cleared.
		Hold(apple.transform.position, plant.transform.position);
		Assert.True(a.GetBool("IsFoodInRange") && apple != null);
		Host.Lift();
		Host.Run(3);
		Assert.True(apple == null && a.GetBool("Eat"));
		Host.RunSeconds(0.6f);
		Assert.False(a.GetBool("IsFoodInRange"));
	}

	[Fact]
	public void MusicAndAnimationHelpers()
	{
		New();
		var c = Char("Lapin", 0);
		// The broom is equipped first, and dancing is expected to take it off.
		Item("Broom", "Tool", Vector3.zero);
		var floor = Scene.Make("DanceFloor", null, typeof(BoxCollider2D), typeof(CharacterAnimationArea));
		floor.collider2D.isTrigger = true;
		var ph = Scene.Make("Phonographe", null, typeof(BoxCollider2D), typeof(AudioSource), typeof(PhonographeMusics));
		var music = ph.GetComponent<PhonographeMusics>();
		music.musics = new[] { Clip("Phonographe_Waltz"), Clip("Phonographe_Rock") };
		music.pArea = floor.GetComponent<CharacterAnimationArea>();
		ph.transform.position = V(5, 3);
		ph.SetActive(true);
		Host.Run(2);
		// One tap is expected to play the clip named Phonographe_Rock and make the character in
		// the area dance Dance_Rock.
		Scene.Tap(ph);
		Host.Step();
		Assert.True(ph.audio.isPlaying && ph.audio.clip.name == "Phonographe_Rock");
		Assert.True(Is(c.animator, "Dance_Rock"));
		Assert.Equal("", c.GetEquipementName());
		// A second tap is expected to disable the audio and the dance floor and send the character
		// to Static Dispatcher.
		Scene.Tap(ph);
		Assert.False(ph.audio.enabled || floor.activeSelf);
		Assert.True(Is(c.animator, "Static Dispatcher"));

		// A lamp above the character. After 2.1 s the character is expected to play the lamp's
		// animationName.
		var lamp = Scene.Make("Lamp", null, typeof(CharacterAnimationRayCast));
		lamp.GetComponent<CharacterAnimationRayCast>().animationName = "LookUp";
		lamp.transform.position = V(0, 4);
		lamp.SetActive(true);
		Host.RunSeconds(2.1f);
		Assert.True(Is(c.animator, "LookUp"));

		var bird = Scene.Make("Bird", null, typeof(Animator), typeof(RandomStartAnim), typeof(SetAnimationDD));
		var a = bird.GetComponent<Animator>();
		a.Play("Fly");
		bird.SetActive(true);
		var t = a.GetCurrentAnimatorStateInfo(0).normalizedTime;
		// After activation, Fly is still playing, at a normalised time between 0.1 and 1.
		Assert.True(Is(a, "Fly") && t >= 0.1f && t <= 1f);
		bird.SendMessage("OnEvent");
		Assert.True(a.GetBool("Drag"));
		// SetDefaultAnimation is expected to play Sleep on the bird at activation. The PlayAnim
		// messages then play Sing on the bird and Hatch on the nest's first child.
		var nest = Scene.Make("Nest", null, typeof(PlayAnimFromAnim), typeof(SetDefaultAnimation));
		var egg = Kid("Egg", nest, typeof(Animator)).GetComponent<Animator>();
		nest.GetComponent<SetDefaultAnimation>().target = bird;
		nest.GetComponent<SetDefaultAnimation>().animationName = "Sleep";
		nest.GetComponent<PlayAnimFromAnim>().pObjTarget = bird;
		nest.SetActive(true);
		Assert.True(Is(a, "Sleep"));
		nest.SendMessage("PlayAnim", "Sing");
		nest.SendMessage("PlayAnimInFirstChild", "Hatch");
		Assert.True(Is(a, "Sing") && Is(egg, "Hatch"));
	}

	[Fact]
	public void FindValueMapsEnumNames()
	{
		// FindValue gives the enum value for a member name, -1 for a name missing from that enum,
		// and ArgumentException for a type that is not an enum.
		Assert.Equal((int)Hat.Crown, CharacterAnimationManager.FindValue<Hat>("Crown"));
		Assert.Equal((int)Floor.Grass, CharacterAnimationManager.FindValue<Floor>("Grass"));
		Assert.Equal(-1, CharacterAnimationManager.FindValue<Tools>("Crown"));
		Assert.Throws<ArgumentException>(() => CharacterAnimationManager.FindValue<int>("1"));
	}
}
