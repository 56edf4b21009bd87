// Mini-game round trips from the launchers, vehicles, tyre swing.
using System.Linq;
using TouchScript.Gestures;
using UnityEngine;
using Xunit;

/// <summary>
/// The shared MiniGameData instance drives each round trip: a launcher is touched, the level under
/// its challenge name loads, then TransitionEndChallenge or EndMenuChallenge brings the main scene
/// back.
/// </summary>
public class MiniGameTests
{
	/// <summary>
	/// This is a singleton shared between tests, which is why MainScene clears its pDatas list.
	/// </summary>
	static MiniGameData Data { get { return MiniGameData.Instance; } }
	/// <summary>
	/// These are set by MainScene and read by the tests to check what is hidden while a mini-game
	/// runs.
	/// </summary>
	static GameObject ui, scroller, hud;

	static void Fade(GameObject cam)
	{
		// The fade quad's activeSelf shows whether that camera's fade is still running.
		cam.AddComponent<CameraFade>().pTarget = Scene.Make("Fade", cam, typeof(MeshRenderer));
	}

	/// <summary>The main scene: camera with its fade and a HUD shown with it, the UI and the scroller.</summary>
	static GameObject MainScene()
	{
		GameObject cam = Scene.New().gameObject;
		// The camera is kept inactive while its components and fields are set, then woken once all
		// are in place.
		cam.SetActive(false);
		Fade(cam);
		hud = Scene.Make("Hud", null);
		// DisableWithMe hides the HUD when the main camera is deactivated, and the tests check
		// this during a mini-game.
		DisableWithMe dwm = cam.AddComponent<DisableWithMe>();
		dwm.pObj = new[] { hud };
		dwm.pScript = new MonoBehaviour[0];
		cam.AddComponent<AudioListener>();
		cam.SetActive(true);
		ui = One("UI", true);
		scroller = Scene.Make("Scroller", null, typeof(Scroller2), typeof(BackGroundMovement));
		scroller.GetComponent<Scroller2>().ScrollerCollider = Scene.Make("ScrollerCollider", null);
		scroller.SetActive(true);
		// The list is cleared here because the singleton outlives each test.
		Data.pDatas.Clear();
		return cam;
	}

	/// <summary>A mini-game level: a root with AtelierEnter and its own camera, inactive at load.</summary>
	static void Level(string name)
	{
		// The loader builds an AtelierEnter root with its own MainCamera-tagged camera, so after
		// loading Camera.main is the mini-game camera.
		Host.RegisterLevel(name, () =>
		{
			GameObject root = Scene.Make("MiniGame", null, typeof(AtelierEnter));
			GameObject cam = Scene.Make("MiniCam", root, typeof(Camera), typeof(AudioListener));
			cam.tag = "MainCamera";
			Fade(cam);
			Scene.Set(root.GetComponent<AtelierEnter>(), "miniGameCamera", cam);
			Scene.Set(root.GetComponent<AtelierEnter>(), "miniGameRoot", root);
			root.SetActive(true);
		});
	}

	/// <summary>A launcher of that type and challenge, its serialized fields given by name and value.</summary>
	static T Launcher<T>(string challenge, float x, params object[] fields) where T : MiniGameLauncherTouch
	{
		// The launcher object is named after its challenge, and the level is registered under that
		// name, so LoadedLevels lists the challenges played.
		GameObject go = Scene.Make(challenge, null, typeof(T), typeof(BoxCollider2D));
		go.transform.position = new Vector3(x, 0, 0);
		T l = go.GetComponent<T>();
		Scene.Set(l, "challengeName", challenge);
		for (int i = 0; i < fields.Length; i += 2)
			Scene.Set(l, (string)fields[i], fields[i + 1]);
		go.SetActive(true);
		Level(challenge);
		return l;
	}

	static int Count(string name)
	{
		// Object.FindObjectsOfType returns only active objects, so inactive copies with that name
		// are not counted.
		return Object.FindObjectsOfType<Transform>().Count(t => t.name == name);
	}

	static GameObject[] Objects(int n, string name, bool active = false)
	{
		// The objects are named name0 to name(n - 1), the names the Snowman launcher records in
		// pDatas.
		return Enumerable.Range(0, n).Select(i => One(name + i, active)).ToArray();
	}

	static GameObject One(string name, bool active = false)
	{
		GameObject go = Scene.Make(name, null);
		go.SetActive(active);
		return go;
	}

	/// <summary>A release on the launcher; its mini-game loads and is played for 2 s.</summary>
	static void Play(Component launcher)
	{
		Scene.Tap(launcher.gameObject);
		Host.RunSeconds(2);
	}

	/// <summary>The mini-game is won; the way back and the 2 s spawn delay run out.</summary>
	static void Win()
	{
		Data.TransitionEndChallenge();
		// In TableRoundTrip the mini-game is gone 1.6 s after the win, the item appears by 2 s and
		// the UI returns by 2.5 s, so 2.6 s covers all three.
		Host.RunSeconds(2.6f);
	}

	static bool[] Shown(GameObject[] gos)
	{
		return gos.Select(g => g.activeSelf).ToArray();
	}

	[Fact]
	public void TableRoundTrip()
	{
		GameObject cam = MainScene();
		GameObject block = Scene.Make("Block", null, typeof(NightByBlocks));
		block.SetActive(true);
		GameObject item = Host.MakePrefab("Item");
		item.tag = "RangeableSmall";
		item.AddComponent<BoxCollider2D>();
		item.AddComponent<ObjectAttach>();
		item.AddComponent<OrderMe>();
		Rangement table = Scene.Box("Shelf", new Vector3(3, 0, 0), 1, typeof(Rangement)).GetComponent<Rangement>();
		table.numberOfObjects = 1;
		GameObject marker = One("Marker");
		MiniGameLauncherTouch l = Launcher<MiniGameLauncherTouch>("Table", -3, "objectToEnable", new[] { item },
			"objectToEnable2", marker, "popPosition", table.transform, "spawnerFX", Host.MakePrefab("FX"));
		l.objScript = table;
		l.transform.parent = block.transform;

		// A release that ends off the launcher does nothing.
		Scene.Drag(l.transform.position, new Vector3(6, 3, 0));
		Assert.Empty(Host.LoadedLevels);

		Host.Touch(Scene.Screen(l.transform.position));
		// The finger is held for two frames and lifted on the launcher, which starts the load.
		Host.Run(2);
		Host.Lift();
		Host.Step();
		Assert.False(ui.activeSelf);
		Assert.Equal(new[] { "Table" }, Host.LoadedLevels);
		Assert.False(Data.pScroller.enabled);
		GameObject fade = cam.GetComponent<CameraFade>().pTarget;
		Assert.True(fade.activeSelf);
		Assert.Contains(fade.renderer.material.GetColor("_Color"), MiniGameData.TransitionColors);
		// A second StartChallenge while one is loading leaves the load count at one.
		Data.StartChallenge("Other", null);
		Assert.Single(Host.LoadedLevels);

		// The mini-game's entry starts: cameras switch and its fade runs out.
		Host.Step();
		GameObject mini = GameObject.Find("MiniCam");
		Assert.False(cam.activeSelf);
		Assert.False(hud.activeSelf);
		Assert.Same(mini, Camera.main.gameObject);
		Assert.False(scroller.activeSelf);
		GameObject miniFade = mini.GetComponent<CameraFade>().pTarget;
		Assert.True(miniFade.activeSelf);
		Host.RunSeconds(1.6f);
		Assert.False(miniFade.activeSelf);

		// Won: the table item comes 2 s later, registered with the block and put on the table.
		Data.TransitionEndChallenge();
		// When the win comes, the main camera is placed at the launcher's x of -3 and kept
		// disabled until the mini-game goes away.
		Assert.Equal(-3f, cam.transform.position.x);
		Assert.False(cam.camera.enabled);
		Host.RunSeconds(1.4f);
		Assert.False(hud.activeSelf);
		Assert.NotNull(GameObject.Find("MiniGame"));
		Host.RunSeconds(0.2f);
		Assert.Null(GameObject.Find("MiniGame"));
		Assert.True(hud.activeSelf);
		Assert.True(cam.camera.enabled);
		Assert.Same(cam, Camera.main.gameObject);
		Assert.True(Data.pScroller.enabled);
		Assert.False(ui.activeSelf);
		Assert.Null(GameObject.Find("Item"));
		Host.RunSeconds(0.4f);
		GameObject spawned = GameObject.Find("Item");
		// The launcher is a child of the block, and the spawned item is given that block's
		// NightByBlocks as its currentBlock.
		Assert.Same(block.GetComponent<NightByBlocks>(), spawned.GetComponent<ObjectAttach>().currentBlock);
		Assert.Same(spawned, table.GetObject(0));
		Assert.True(marker.activeSelf);
		Assert.False(ui.activeSelf);
		Host.RunSeconds(0.5f);
		Assert.True(ui.activeSelf);
		// The next release only hides the marker.
		Scene.Tap(l.gameObject);
		Assert.False(marker.activeSelf);
		Assert.Single(Host.LoadedLevels);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void DinoSpawnsEachChosenDinoOnce()
	{
		MainScene();
		DinoMiniGameLauncher l = Launcher<DinoMiniGameLauncher>("Dino", 0, "objectToEnable", new[] { Host.MakePrefab("Rex"), Host.MakePrefab("Ptero") },
			"popPosition", Scene.Make("Pop", null).transform, "spawnerFX", Host.MakePrefab("Stars"));
		// Three rounds with two dinos: each dino is spawned once, with one Stars effect each, and
		// the third round adds nothing.
		for (int i = 0; i < 3; i++)
		{
			Play(l);
			Win();
		}
		Assert.Equal(3, Host.LoadedLevels.Count);
		Assert.Equal(1, Count("Rex"));
		Assert.Equal(1, Count("Ptero"));
		Assert.Equal(2, Count("Stars(Clone)"));
		Assert.Empty(Data.pDatas);
	}

	[Fact]
	public void IglooShowsNextVariantAndAbortBringsBackItsDoor()
	{
		MainScene();
		GameObject[] v = Objects(3, "Igloo", true);
		GameObject door = One("Door", true);
		MiniGameLauncherTouch l = Launcher<MiniGameLauncherTouch>("Igloo", 0, "objectToEnable", v, "objectToEnable2", door);
		Play(l);
		// Playing hides all three variants and the door.
		Assert.Equal(new[] { false, false, false, false }, Shown(v.Concat(new[] { door }).ToArray()));
		Win();
		Play(l);
		Win();
		// After two wins, variant 1 is shown.
		Assert.Equal(new[] { false, true, false }, Shown(v));
		Play(l);
		// EndMenuChallenge quits without a win; the door comes back and the main scene returns as
		// after a win.
		Data.EndMenuChallenge();
		Host.RunSeconds(2.6f);
		Assert.True(door.activeSelf);
		Assert.Null(GameObject.Find("MiniGame"));
		Assert.True(ui.activeSelf);
		Assert.True(Data.pScroller.enabled);
		Assert.Empty(Data.pDatas);
	}

	[Fact]
	public void SinkSwapsItsObjects()
	{
		MainScene();
		GameObject dishes = One("Dishes", true), clean = One("Clean");
		SinkMiniGameLauncher l = Launcher<SinkMiniGameLauncher>("Sink", 0, "objectToEnable", new[] { dishes }, "objectToEnable2", clean);
		Play(l);
		Win();
		// A win swaps the dishes for the clean object, and the next play swaps them back.
		Assert.Equal(new[] { false, true }, Shown(new[] { dishes, clean }));
		Play(l);
		Assert.Equal(new[] { true, false }, Shown(new[] { dishes, clean }));
		Assert.Single(Host.LoadedLevels);
	}

	[Fact]
	public void SnowmanRecordsItsPartsAndSpawnsTheItemUnless24()
	{
		MainScene();
		GameObject[] parts = Objects(16, "P");
		parts[14].SetActive(true);
		parts[5].tag = "RangeableSmall";
		parts[5].AddComponent<BoxCollider2D>();
		parts[5].AddComponent<OrderMe>();
		Rangement stand = Scene.Box("Stand", new Vector3(3, 0, 0), 1, typeof(Rangement)).GetComponent<Rangement>();
		stand.numberOfObjects = 1;
		MiniGameLauncherTouch l = Launcher<MiniGameLauncherTouch>("Snowman", 0, "objectToEnable", parts, "objectToEnable2", One("Body"), "popPosition", stand.transform);
		l.objScript = stand;
		Play(l);
		// On play, the names of the parts that are shown are put in pDatas; P14 is the only one
		// shown, and it is then hidden.
		Assert.Equal(new object[] { "P14" }, Data.pDatas.ToArray());
		Assert.False(parts[14].activeSelf);
		// The mini-game hands back the chosen parts and item as indexes.
		Data.pDatas.Clear();
		// The last index names the item, which is placed on the stand; the ones before it are
		// parts to show.
		Data.pDatas.AddRange(new[] { 1, 2, 3, 4, 5 });
		Win();
		Assert.Equal(new[] { 1, 2, 3, 4 }, Enumerable.Range(0, 16).Where(i => parts[i].activeSelf));
		Assert.Same(GameObject.Find("P5"), stand.GetObject(0));
		Play(l);
		// The next play records P1 to P5, P5 being the item on the stand.
		Assert.Equal(new object[] { "P1", "P2", "P3", "P4", "P5" }, Data.pDatas.ToArray());
		Data.pDatas.Clear();
		// With 24 as the last index, parts 6 to 9 are shown and no part is placed as the item.
		Data.pDatas.AddRange(new[] { 6, 7, 8, 9, 24 });
		Win();
		Assert.Equal(new[] { 6, 7, 8, 9 }, Enumerable.Range(0, 16).Where(i => parts[i].activeSelf));
		Assert.True(GameObject.Find("Body").activeSelf);
		Assert.Empty(Data.pDatas);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void RobotShowsTheChosenPartAndWrapsAt5()
	{
		MainScene();
		GameObject[] parts = Objects(6, "R");
		MiniGameLauncherTouch l = Launcher<MiniGameLauncherTouch>("Robot", 0, "objectToEnable", parts);
		for (int i = 0; i < 6; i++)
		{
			Play(l);
			Win();
		}
		// Six rounds show parts 0 to 4, and the sixth part stays hidden.
		Assert.Equal(new[] { true, true, true, true, true, false }, Shown(parts));
		Assert.Empty(Data.pDatas);
	}

	[Fact]
	public void CloudsAndLetterLaunchersCompleteQuietlyAndASeatPopsTheLetter()
	{
		MainScene();
		GameObject letter = One("Letter");
		CloudsMiniGameLauncher c = Launcher<CloudsMiniGameLauncher>("Clouds", -3);
		LetterMiniGameLauncher m = Launcher<LetterMiniGameLauncher>("Mail", 3);
		m.LetterToPop = letter;
		Play(c);
		Win();
		Play(m);
		Win();
		Assert.Equal(new[] { "Clouds", "Mail" }, Host.LoadedLevels);
		Assert.Null(GameObject.Find("MiniGame"));
		Assert.False(letter.activeSelf);

		// A character sits on a seat whose ActionWhenPlayerEnter is the letter launcher's message
		Vehicle<VehiculeManager>();
		seat.ActionTarget = m.gameObject;
		seat.ActionWhenPlayerEnter = "LaunchLetter";
		seat.ActionWithCharacter(pango);
		// The letter appears between 1.9 s and 2.1 s after the character sits.
		Host.RunSeconds(1.9f);
		Assert.False(letter.activeSelf);
		Host.RunSeconds(0.2f);
		Assert.True(letter.activeSelf);
		Assert.Empty(Host.Errors);
	}

	static CharacterInteraction seat;
	static GameObject pango;

	/// <summary>A car body with a wheel, the touched hood, a seat and a character beside it.</summary>
	static T Vehicle<T>() where T : VehiculeManager
	{
		// The manager goes on the hood; the car's sorting order is read from the hood's renderer
		// or, once that renderer is gone, from its first child.
		GameObject body = Scene.Make("Car", null, typeof(Rigidbody2D));
		GameObject wheel = Scene.Make("Wheel", body, typeof(Rigidbody2D), typeof(WheelJoint2D));
		GameObject hood = Scene.Make("Hood", body, typeof(T), typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D));
		seat = Scene.Make("Seat", body, typeof(CharacterInteraction), typeof(BoxCollider2D)).GetComponent<CharacterInteraction>();
		seat.transform.position = new Vector3(0, 2, 0);
		// The seat reports its own transform as the place where the character event happens.
		seat.positionOfEvent = seat.transform;
		T v = hood.GetComponent<T>();
		v.wheel = new[] { wheel.GetComponent<WheelJoint2D>() };
		v.aniamtionTarget = hood.GetComponent<Animator>();
		v.pCharInt = seat;
		v.animationOn = "On";
		v.animationOff = "Off";
		v.characterAnimationOn = "Drive";
		v.characterAnimationOff = "Wait";
		foreach (GameObject go in new[] { wheel, hood, seat.gameObject, body })
			go.SetActive(true);
		GameObject block = Scene.Make("Block", null, typeof(NightByBlocks));
		block.SetActive(true);
		pango = Scene.Make("Pango", null, typeof(Animator), typeof(Rigidbody2D), typeof(PressGesture), typeof(ReleaseGesture), typeof(ObjectAttach), typeof(OrderMe), typeof(CharacterAnimationManager));
		pango.GetComponent<CharacterAnimationManager>().RefHat = Scene.Make("RefHat", pango, typeof(SpriteRenderer));
		// Body is pango's second child after RefHat, which is why the vehicle test reads
		// GetChild(1).
		Scene.Make("Body", pango, typeof(SpriteRenderer));
		pango.transform.position = new Vector3(5, 0, 0);
		pango.SetActive(true);
		// Pango is registered with a block, as characters placed in the village are.
		block.GetComponent<NightByBlocks>().AddObject(pango);
		Host.Step();
		return v;
	}

	static bool Is(Animator a, string state)
	{
		// Only the state of layer 0 is checked.
		return a.GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	[Fact]
	public void VehicleRunsOnlyWithACharacterInside()
	{
		MainScene();
		VehiculeManager v = Vehicle<VehiculeManager>();
		WheelJoint2D w = v.wheel[0];
		// Without a character inside, a tap does not run the motor or play "On".
		Scene.Tap(v.gameObject);
		Assert.False(w.useMotor);
		Assert.False(Is(v.aniamtionTarget, "On"));
		seat.ActionWithCharacter(pango);
		Scene.Tap(v.gameObject);
		Assert.True(w.useMotor);
		// While running, the wheel's body is not kinematic.
		Assert.False(w.rigidbody2D.isKinematic);
		Assert.True(Is(v.aniamtionTarget, "On"));
		Assert.True(Is(pango.GetComponent<Animator>(), "Drive"));
		Scene.Tap(v.gameObject);
		Assert.False(w.useMotor);
		Assert.True(Is(v.aniamtionTarget, "Off"));
		Assert.True(Is(pango.GetComponent<Animator>(), "Wait"));
		// A car drawn by its first child: the driver taken out goes back to its own order.
		Object.DestroyImmediate(v.renderer);
		// With the hood renderer destroyed, the Paint child at order 1200 draws the car.
		Scene.Make("Paint", v.gameObject, typeof(SpriteRenderer)).renderer.sortingOrder = 1200;
		seat.ActionTarget = v.gameObject;
		seat.ActionWhenPlayerEnter = "CharacterDraguedInside";
		seat.ActionWhenPlayerLeave = "CharacterDraguedOutside";
		Renderer body = pango.transform.GetChild(1).renderer;
		seat.CharacterLeaved();
		seat.ActionWithCharacter(pango);
		Host.Step();
		// Once inside, the driver's Body draws at the car's 1200.
		Assert.Equal(1200, body.sortingOrder);
		seat.CharacterLeaved();
		// When taken out, it goes back to order 0 on the CharacterOutside layer.
		Assert.True(body.sortingOrder == 0 && body.sortingLayerName == "CharacterOutside");
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CarBreaksAndGetsDirtyAndItsMiniGamesMendIt()
	{
		MainScene();
		Level("Car_Breackdown");
		Level("VoitureSale");
		CarManager car = Vehicle<CarManager>();
		// numberOfStartBefore is 2; in the run below the break object shows only after the fourth
		// tap.
		car.numberOfStartBefore = 2;
		car.vehiculeID = 3;
		car.dirtyObj = One("Mud");
		car.breakObj = One("Smoke");
		seat.ActionWithCharacter(pango);
		for (int i = 0; i < 3; i++)
			Scene.Tap(car.gameObject);
		Assert.False(car.breakObj.activeSelf);
		Scene.Tap(car.gameObject);
		Assert.True(car.breakObj.activeSelf);
		// Broken, it does not start, and its mini-game starts with the driver inside.
		Scene.Tap(car.gameObject);
		Assert.False(car.wheel[0].useMotor);
		Assert.Equal(new[] { "Car_Breackdown" }, Host.LoadedLevels);
		// The broken car's mini-game is given the car's vehiculeID, 3, through pDatas.
		Assert.Equal(new object[] { 3 }, Data.pDatas.ToArray());
		Win();
		Assert.False(car.breakObj.activeSelf);
		Scene.Tap(car.gameObject);
		// The mud appears between 11.5 s and 12 s after the car starts.
		Host.RunSeconds(11.5f);
		Assert.False(car.dirtyObj.activeSelf);
		Host.RunSeconds(0.5f);
		Assert.True(car.dirtyObj.activeSelf);
		Scene.Tap(car.gameObject);
		seat.CharacterLeaved();
		Scene.Tap(car.gameObject);
		// With the driver out, a tap on the dirty car loads VoitureSale.
		Assert.Equal("VoitureSale", Host.LoadedLevels.Last());
		Win();
		Assert.False(car.dirtyObj.activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TyreSwingsUnderTheFingerWhilePressed()
	{
		Scene.New();
		// The tyre hangs three units under its pivot; both start inactive, and the test activates
		// them after wiring.
		GameObject pivot = Scene.Make("Pivot", null, typeof(TyreRotation), typeof(CircularMovement));
		pivot.transform.position = new Vector3(0, 3, 0);
		GameObject tyre = Scene.Make("Tyre", pivot, typeof(TyreTouch), typeof(DragScroll2), typeof(BoxCollider2D));
		tyre.transform.position = Vector3.zero;
		Scene.Set(tyre.GetComponent<TyreTouch>(), "sphereTyre", pivot);
		CircularMovement circle = pivot.GetComponent<CircularMovement>();
		DragScroll2 drag = tyre.GetComponent<DragScroll2>();
		Scene.Set(drag, "circularMovement", circle);
		drag.enabled = false;
		TyreRotation sway = pivot.GetComponent<TyreRotation>();
		sway.maxRotation = 10;
		tyre.SetActive(true);
		pivot.SetActive(true);
		Host.Touch(Scene.Screen(Vector3.zero));
		Host.Run(2);
		// A press on the tyre stops the sway and turns on the drag.
		Assert.False(sway.enabled);
		Assert.True(drag.enabled);
		Host.Touch(Scene.Screen(new Vector3(3, 0, 0)));
		Host.Run(2);
		Assert.True(circle.begin);
		// From the pivot at (0, 3), the tyre direction is (0, -3) and the finger direction (3,
		// -3), so the pivot turns 45 degrees.
		Assert.Equal(45f, pivot.transform.eulerAngles.z, 2);
		Host.Lift();
		Host.Run(2);
		Assert.True(sway.enabled);
		Assert.False(drag.enabled);
		Assert.False(circle.begin);
		// After release the sway resumes, following 10 × sin(0.5 t) degrees, where 10 is
		// maxRotation.
		Assert.Equal(Quaternion.Euler(0, 0, 10 * Mathf.Sin(Time.time * 0.5f)).eulerAngles.z, pivot.transform.eulerAngles.z, 2);
	}
}
