// The host's part, as Unity would do it: builds the main scene in code (the menu, and "Scene1"
// which the play button loads: the level with its camera, the scroller and three blocks, a house
// with a fridge, a character and a food), steps the player loop, feeds a few touches and prints
// what the game's own code did.
using System;
using System.Collections.Generic;
using TouchScript.Behaviors;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using UnityEngine;

static class Program
{
	/// <summary>
	/// Creates the object inactive, so the components added next don't run Awake or OnEnable until
	/// the caller has filled their fields and calls SetActive(true) itself.
	/// </summary>
	static GameObject Make(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null)
			go.transform.parent = parent.transform;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Writes a field by reflection, for serialized private fields such as EnableMainGame.level. It
	/// walks up the base types with DeclaredOnly so that a private field declared on a base class
	/// is still found. A name found on no type is ignored without error.
	/// </summary>
	static void Set(object target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(target, value); return; }
		}
	}

	static GameObject MakeCamera(string name, GameObject parent)
	{
		// Both the menu camera and the level camera are tagged MainCamera. Which one Camera.main
		// returns therefore depends on which of their roots is active at the time.
		GameObject cam = Make(name, parent, typeof(Camera), typeof(CameraFade), typeof(AudioListener));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -20);
		// The fade quad sits one unit in front of the camera (world z -19 against -20), and
		// CameraFade gets it as pTarget before the camera is activated.
		GameObject fade = Make("Fade", cam, typeof(MeshRenderer));
		fade.transform.localPosition = new Vector3(0, 0, 1);
		cam.GetComponent<CameraFade>().pTarget = fade;
		cam.SetActive(true);
		return cam;
	}

	/// <summary>A block prefab: its edges at -5 and +5, and what lives in it.</summary>
	static GameObject Block(string name)
	{
		GameObject block = Host.MakePrefab(name);
		block.AddComponent<NightByBlocks>();
		BlockSpawnerData data = block.AddComponent<BlockSpawnerData>();
		// The list starts empty and is never null.
		data.GameObjectsIfBlockDisable = new List<GameObject>();
		data.LeftRef = Host.MakePrefab("LeftRef", block);
		data.LeftRef.transform.localPosition = new Vector3(-5, 0, 0);
		data.RightRef = Host.MakePrefab("RightRef", block);
		data.RightRef.transform.localPosition = new Vector3(5, 0, 0);
		return block;
	}

	/// <summary>
	/// ObjectAttach chooses its drag events when the object is enabled: the Press/Release pair if
	/// both are present, otherwise a pan. The gestures that Village adds after this call must
	/// therefore already be there by the time the object is enabled.
	/// </summary>
	static void Body(GameObject go, string tag, int layer, Vector3 position)
	{
		go.tag = tag;
		go.layer = layer;
		go.transform.localPosition = position;
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<OrderMe>();
		go.AddComponent<ObjectAttach>();
		go.AddComponent<blockTest>();
	}

	/// <summary>The house with its fridge, the rabbit and an apple, in the first block.</summary>
	static void Village(GameObject block)
	{
		GameObject house = Host.MakePrefab("House", block);
		house.transform.localPosition = new Vector3(3, 0, -4);
		GameObject fridge = Host.MakePrefab("Frigo", house);
		GameObject shelf = Host.MakePrefab("Rangement", fridge);
		shelf.tag = "Rangement";
		shelf.layer = LayerMask.NameToLayer("HouseInside");
		shelf.AddComponent<BoxCollider2D>().isTrigger = true;
		Rangement storage = shelf.AddComponent<Rangement>();
		storage.isLarge = true;
		storage.numberOfObjects = 3;
		storage.isCharacterAllow = true;

		GameObject rabbit = Host.MakePrefab("Lapin", block);
		Body(rabbit, "Player", LayerMask.NameToLayer("CharacterOutside"), new Vector3(1, -2, -10));
		rabbit.AddComponent<Animator>();
		rabbit.AddComponent<PressGesture>();
		rabbit.AddComponent<ReleaseGesture>();
		// The rabbit likes Apple, so the apple dropped on it at the end of Main is a food it
		// likes.
		rabbit.AddComponent<CharacterPersonnality>().foodLike = new List<Food> { Food.Apple };
		rabbit.GetComponent<CharacterPersonnality>().foodDislike = new List<Food>();
		CharacterAnimationManager manager = rabbit.AddComponent<CharacterAnimationManager>();
		manager.RefHat = Host.MakePrefab("RefHat", rabbit);
		manager.RefHat.AddComponent<SpriteRenderer>();
		manager.RefCarry = Host.MakePrefab("RefCarry", rabbit);
		Host.MakePrefab("Body", rabbit).AddComponent<SpriteRenderer>();
		GameObject back = Host.MakePrefab("Heart", rabbit);
		back.AddComponent<BoxCollider2D>().isTrigger = true;
		back.AddComponent<TriggerBackFromPlayer>();
		manager.FxWater = Host.MakePrefab("FxWater", rabbit);
		manager.FxWater.SetActive(false);

		GameObject apple = Host.MakePrefab("Apple", block);
		Body(apple, "Food", LayerMask.NameToLayer("ObjectOutside"), new Vector3(-3, -2, -9));
		apple.AddComponent<SimplePanGesture>();
		apple.AddComponent<Transformer2D>();
		GameObject mouth = Host.MakePrefab("Heart", apple);
		mouth.AddComponent<BoxCollider2D>().isTrigger = true;
		mouth.AddComponent<TriggerBack>();
	}

	/// <summary>"Scene1": the level, which BlockManager hides once its blocks are placed, and EnableMainGame.</summary>
	static GameObject BuildLevel()
	{
		GameObject level = Make("Level", null);
		MakeCamera("Main Camera", level);
		GameObject blocks = Make("Blocks", level);
		blocks.SetActive(true);
		GameObject background = Make("Background", level);
		background.SetActive(true);
		GameObject scroller = Make("Scroller", level, typeof(BoxCollider2D), typeof(BlockManager), typeof(Scroller2), typeof(BackGroundMovement));
		BlockManager manager = scroller.GetComponent<BlockManager>();
		// Three blocks are made, and only the first, "Maison", gets the house, the rabbit and the
		// apple.
		manager.Blocs = new List<GameObject> { Block("Maison"), Block("Parc"), Block("Plage") };
		Village(manager.Blocs[0]);
		manager.eventBlocs = new List<EventBlock>();
		manager.BlocOwner = blocks;
		scroller.GetComponent<Scroller2>().ScrollerCollider = scroller;
		scroller.GetComponent<BackGroundMovement>().background = background.transform;
		scroller.SetActive(true);
		// The level is activated only after the scroller's references are set. BlockManager is the
		// one that hides it again.
		level.SetActive(true);
		// "Game" is made outside the level, so it stays active while the level is hidden and can
		// show the level again through DisplayLevel.
		GameObject game = Make("Game", null, typeof(EnableMainGame));
		Set(game.GetComponent<EnableMainGame>(), "level", level);
		game.SetActive(true);
		return level;
	}

	static void Main()
	{
		Host.NewScene();
		// The lambda fills level only when the host loads "Scene1". The code after the first
		// RunSeconds(5) reads it, so it relies on the level having been loaded within those five
		// seconds.
		GameObject level = null;
		Host.RegisterLevel("Scene1", () => level = BuildLevel());

		GameObject menu = Make("Menu", null);
		GameObject menuCamera = MakeCamera("Menu Camera", menu);
		GameObject holder = Make("Buttons", menu, typeof(AutoEnable));
		GameObject buttons = Make("Boutons", holder);
		buttons.SetActive(true);
		// This must be set before holder is activated, because AutoEnable.OnEnable loops over
		// objectsToEnable at that moment.
		holder.GetComponent<AutoEnable>().objectsToEnable = new[] { buttons };
		holder.SetActive(true);
		GameObject loading = Make("Loading", menu);
		loading.SetActive(true);
		GameObject touchTruc = Make("TouchTruc", menu);
		touchTruc.SetActive(true);
		// The collider is what the touch hits. GoToLevel's private fields are filled through Set
		// before the button is activated.
		GameObject play = Make("Play", menu, typeof(BoxCollider2D), typeof(GoToLevel));
		Make("Label", play).SetActive(true);
		GoToLevel goToLevel = play.GetComponent<GoToLevel>();
		goToLevel.isLoading = true;
		Set(goToLevel, "rootMenu", menu);
		Set(goToLevel, "touchTruc", touchTruc);
		// The transition is the menu camera's own fade quad.
		Set(goToLevel, "transition", menuCamera.GetComponent<CameraFade>().pTarget);
		Set(goToLevel, "boutons", buttons);
		Set(goToLevel, "Loading", loading);
		play.SetActive(true);
		menu.SetActive(true);

		Host.RunSeconds(5);
		// Passing true includes inactive children, which is needed because the level may be hidden
		// by now.
		BlockManager blockManager = level.GetComponentsInChildren<BlockManager>(true)[0];
		Console.WriteLine("Levels loaded: " + string.Join(", ", Host.LoadedLevels));
		foreach (GameObject block in blockManager.mInstances)
			Console.WriteLine("Block " + block.name + " placed at x = " + block.transform.position.x);
		Console.WriteLine("Level shown after setup: " + level.activeSelf);

		Console.WriteLine("Touch on Play");
		// The Play button's world position is turned into the screen point the touch must land on.
		Vector2 playPoint = menuCamera.GetComponent<Camera>().WorldToScreenPoint(play.transform.position);
		Host.Touch(playPoint);
		Host.Run(2);
		Host.Lift();
		Host.RunSeconds(3);
		Console.WriteLine("Level shown: " + level.activeSelf + ", menu shown: " + menu.activeSelf + ", camera: " + Camera.main.name);

		Console.WriteLine("Pan to the left across the screen");
		// The touch moves from x 1000 to 400 in steps of 60, giving 11 positions at y 600. Each
		// position gets one Step, so the finger drags to the left.
		for (int x = 1000; x >= 400; x -= 60)
		{
			Host.Touch(new Vector2(x, 600));
			Host.Step();
		}
		Host.Lift();
		Host.RunSeconds(2);
		Console.WriteLine("Camera x: " + Camera.main.transform.position.x.ToString("F2") + ", current block: " + blockManager.GetCurrentBlockID());

		GameObject rabbit = GameObject.Find("Lapin");
		GameObject apple = GameObject.Find("Apple");
		Console.WriteLine("Drop the apple on the rabbit");
		Camera cam = Camera.main;
		// Both points are computed after the pan, with the camera where it ended up.
		Vector2 from = cam.WorldToScreenPoint(apple.transform.position), to = cam.WorldToScreenPoint(rabbit.transform.position);
		// i runs from 0 to 10 and i / 10f from 0 to 1, giving 11 points. The last point lies
		// exactly on the rabbit.
		for (int i = 0; i <= 10; i++)
		{
			Host.Touch(Vector2.Lerp(from, to, i / 10f));
			Host.Step();
		}
		Host.Lift();
		Host.Run(5);
		Animator animator = rabbit.GetComponent<Animator>();
		// apple == null uses Unity's equality, which is true once the apple has been destroyed.
		Console.WriteLine("Apple eaten: " + (apple == null) + ", Food_appreciation: " + animator.GetInteger("Food_appreciation")
			+ ", state Eat_Eating: " + animator.GetCurrentAnimatorStateInfo(0).IsName("Eat_Eating"));
		Console.WriteLine("Errors logged: " + Host.Errors.Count);
	}
}
