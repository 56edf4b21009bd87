// The menu and the start of the game, the village and its camera
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TouchScript.Behaviors;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;
using static UnityEngine.Host;

/// <summary>
/// Each test builds its own scene with the Scene and Host helpers, advances frames or seconds, then
/// asserts on active flags, positions, loaded levels and the logged Errors list.
/// </summary>
public class MenuAndVillageTests
{
	// Scene.Make's object; a child is switched on, its root alone wakes it
	static GameObject O(string n, GameObject p, params Type[] t)
	{
		// A root is left inactive so that callers can set every serialized field before the object
		// wakes, then activate the root last; a child is switched on here and wakes together with
		// its root.
		GameObject g = Make(n, p, t);
		g.SetActive(p != null);
		return g;
	}

	// Serialized fields: name, value...
	static void F(object t, params object[] v)
	{
		// The arguments are read in name, value pairs, so F(x, "a", 1, "b", 2) sets a to 1 and
		// then b to 2; an odd count makes v[i + 1] run past the end of the array.
		for (int i = 0; i < v.Length; i += 2)
			Set(t, (string)v[i], v[i + 1]);
	}

	/// <summary>
	/// This is Unity's GetComponent, so it gives null when the object lacks the component.
	/// </summary>
	static T C<T>(GameObject g) where T : Component { return g.GetComponent<T>(); }

	// A MainCamera with CameraFade; its hidden fade quad has the transition material (_Ttime)
	static GameObject Cam(GameObject p)
	{
		GameObject c = O("Cam", p, typeof(Camera), typeof(CameraFade)), q = O("Fade", c, typeof(MeshRenderer));
		c.tag = "MainCamera";
		// At z -10 the camera sits in front of everything built at z 0 to 5, including the
		// scroller at z 5.
		c.transform.position = new Vector3(0, 0, -10);
		q.renderer.sharedMaterial = new Material(Shader.Find("Transition"));
		// The quad starts hidden; CameraFade reaches it through pTarget, and GoToLevel receives
		// the same quad as its transition.
		q.SetActive(false);
		C<CameraFade>(c).pTarget = q;
		return c;
	}

	// A block prefab w wide, an object shown with it
	static GameObject Block(string n, float w)
	{
		// L and R mark the block's edges at plus and minus w / 2, so a block 10 wide spans -5 to 5
		// around its own origin; the ring test checks that each block's R meets the next block's
		// L.
		GameObject b = MakePrefab(n);
		b.AddComponent<NightByBlocks>();
		BlockSpawnerData d = b.AddComponent<BlockSpawnerData>();
		(d.LeftRef = MakePrefab("L", b)).transform.position = Vector3.left * w / 2;
		(d.RightRef = MakePrefab("R", b)).transform.position = Vector3.right * w / 2;
		// The first and only entry, Trig, is what the ring test reads to see whether a block is
		// currently switched on.
		d.GameObjectsIfBlockDisable = new List<GameObject> { MakePrefab("Trig", b) };
		return b;
	}

	// Scene1: EnableMainGame apart; the level with its camera, scroller (behind all, following the
	// camera, the background under it), blocks' owner, UI
	static BlockManager Level()
	{
		GameObject level = Make("Level", null), cam = Cam(level), fx = O("CamFx", cam), game = Make("Game", null, typeof(EnableMainGame)),
			sc = O("Scroller", level, typeof(BoxCollider2D), typeof(BlockManager), typeof(Scroller2), typeof(BackGroundMovement));
		// ReleaseOnASignTakesTheCameraToTheHouse reads this child's rotation once CamFx has been
		// shown.
		O("Fx", fx);
		// CamFx stays hidden until CameraGoToHouse shows it.
		fx.SetActive(false);
		sc.transform.position = Vector3.forward * 5;
		BlockManager bm = C<BlockManager>(sc);
		bm.BlocOwner = O("Blocks", level);
		// The widths 10 + 8 + 12 + 10 + 14 + 10 come to 64; with the six-wide dated block the ring
		// is 70 long, the distance block 0 travels in BlocksRingFollowsTheCamera.
		bm.Blocs = new[] { 10, 8, 12, 10, 14, 10 }.Select((w, i) => Block("B" + i, w)).ToList();
		// 1/1 to 12/31, and never (month 13)
		bm.eventBlocs = new[] { 1, 13 }.Select(m => new EventBlock { prefab = Block(m < 2 ? "E1" : "X1", 6), position = 1, monthBegin = m, monthEnd = m < 2 ? 12 : m, dayEnd = 31 }).ToList();
		C<Scroller2>(sc).ScrollerCollider = sc;
		C<BackGroundMovement>(sc).background = O("Bg", sc).transform;
		// The camera's CameraGoToHouse gets the block manager, the background mover and the hidden
		// CamFx object by field name.
		F(cam.AddComponent<CameraGoToHouse>(), "blocManager", bm, "pBg", C<BackGroundMovement>(sc), "CamFx", fx);
		C<UIGame>(O("UI", level, typeof(UIGame))).ButtonsCharacter = new GameObject[0];
		// The loader hands the level root to EnableMainGame, and Play later reads it back through
		// the same "level" field.
		Set(C<EnableMainGame>(game), "level", level);
		game.SetActive(true);
		level.SetActive(true);
		return bm;
	}

	// The level set up, then shown as by DisplayLevel
	static BlockManager Village()
	{
		// New resets the scene and returns a camera; that camera is disabled here so the level's
		// own MainCamera is the one that renders.
		New().enabled = false;
		var bm = Level();
		// BlocksRingFollowsTheCamera finds the level root inactive once this wait has passed, so
		// the root is switched back on here.
		RunSeconds(5);
		bm.transform.parent.gameObject.SetActive(true);
		return bm;
	}

	// The menu (camera, buttons under AutoEnable, play, Loading; touchTruc apart); play touched at 5 s, 5.5 s
	static GameObject[] Play()
	{
		New().enabled = false;
		// Loading "Scene1" now builds the level through Level(), so the menu's play button has a
		// real level to go to.
		RegisterLevel("Scene1", () => Level());
		GameObject menu = Make("Menu", null), cam = Cam(menu), ui = O("UI", menu, typeof(AutoEnable)), bts = O("Buttons", ui), bt = O("Parents", bts),
			play = O("Play", menu, typeof(BoxCollider2D), typeof(GoToLevel)), load = O("Loading", menu), tt = O("TouchTruc", null);
		O("Label", play);
		// AutoEnable is set to turn on the Parents object after 6 s.
		F(C<AutoEnable>(ui), "objectsToEnable", new[] { bt }, "delay", 6f);
		// The play button receives the menu root, the touch object, the menu camera's fade quad,
		// the buttons and the Loading object through these fields.
		F(C<GoToLevel>(play), "isLoading", true, "rootMenu", menu, "touchTruc", tt, "transition", C<CameraFade>(cam).pTarget, "boutons", bts, "Loading", load);
		play.transform.position = Vector3.down * 2;
		tt.SetActive(true);
		menu.SetActive(true);
		// The first touch comes at 5 s, before AutoEnable's 6 s delay has run out.
		RunSeconds(5);
		// Two presses on play, at 5 s and at 5.5 s; the test then expects only one level load.
		for (int i = 0; i < 2; i++)
		{
			// Screen turns play's world position into a screen point so the touch lands on its
			// collider.
			Touch(Screen(play.transform.position));
			Step();
			Lift();
			RunSeconds(0.5f);
		}
		RunSeconds(0.5f);
		// Indexes used by the tests: 0 menu, 1 Buttons, 2 Parents, 3 Loading, 4 TouchTruc, 5 play,
		// 6 the loaded level root (read from EnableMainGame's field), 7 the menu camera.
		return new[] { menu, bts, bt, load, tt, play, Get<GameObject>(UnityEngine.Object.FindObjectOfType<EnableMainGame>(), "level"), cam };
	}

	[Fact]
	public void PlayFadesFromTheMenuIntoTheLevel()
	{
		GameObject[] o = Play();
		Assert.Equal(new[] { "Scene1" }, LoadedLevels);
		// 1.5 s after the first touch (a second fade would still run)
		Assert.False(o[0].activeSelf || o[1].activeSelf || o[2].activeSelf || o[3].activeSelf);
		Assert.True(o[6].activeSelf && o[4].activeSelf);
		CameraFade f = Camera.main.GetComponent<CameraFade>();
		// Camera.main is the level's camera, the child of the level root, and no longer the
		// menu's.
		Assert.Equal(o[6].transform, f.transform.parent);
		// The level camera's fade uses the same transition colour as the menu camera's, one of
		// MiniGameData.TransitionColors.
		Assert.Equal(C<CameraFade>(o[7]).transColor, f.transColor);
		Assert.Contains(f.transColor, MiniGameData.TransitionColors);
		RunSeconds(3);
		// Three seconds later TouchTruc is switched off as well.
		Assert.False(o[4].activeSelf);
		Assert.Empty(Errors);
	}

	[Fact]
	public void ExitShowsTheMenuAgain()
	{
		GameObject[] o = Play();
		// UIGame's OnExit is called directly, as pressing the exit button in the level UI would.
		UnityEngine.Object.FindObjectOfType<UIGame>().OnExit();
		RunSeconds(3);
		Assert.False(o[6].activeSelf);
		// The menu comes back with TouchTruc shown and play's collider enabled again, so play can
		// be touched once more.
		Assert.True(o[0].activeSelf && o[4].activeSelf && C<Collider2D>(o[5]).enabled);
		Assert.Equal(o[7], Camera.main.gameObject);
	}

	[Fact]
	public void EscapeTogglesThePopupAndQuitEmptiesTheSaves()
	{
		New();
		// A and B are made with new GameObject and start active; the Quit object carries both
		// QuitGame_Amazon and DestroyXml.
		GameObject pop = Make("Popup", null), a = new GameObject("A"), b = new GameObject("B"), q = Make("Quit", null, typeof(QuitGame_Amazon), typeof(DestroyXml));
		var qa = C<QuitGame_Amazon>(q);
		// The null entry is kept on purpose; the final check on Errors shows that it is passed
		// over without a logged error.
		F(qa, "popUp", pop, "objToDeactive", new[] { a, null, b });
		q.SetActive(true);
		// The first Escape shows the popup and hides A and B; the second hides the popup and shows
		// A and B again.
		for (int i = 1; i <= 2; i++)
		{
			Key(KeyCode.Escape);
			Step();
			Assert.True(pop.activeSelf == (i == 1) && a.activeSelf == (i == 2) && b.activeSelf == (i == 2));
		}
		// A temporary folder is built with Assets/Saves holding one xml file, so that QuitGame has
		// a save to remove.
		string cwd = Directory.GetCurrentDirectory(), dir = Directory.CreateTempSubdirectory().FullName, saves = dir + "/Assets/Saves";
		Directory.CreateDirectory(saves);
		File.WriteAllText(saves + "/village.xml", "<v/>");
		try
		{
			// QuitGame finds Assets/Saves relative to the working directory, which the finally
			// block then restores so later tests see the usual one.
			Directory.SetCurrentDirectory(dir);
			qa.QuitGame();
		}
		finally { Directory.SetCurrentDirectory(cwd); }
		// After QuitGame the saves folder is still there but holds no files.
		Assert.Empty(Directory.GetFiles(saves));
		Assert.Empty(Errors);
	}

	[Fact]
	public void RatePromptFiveSecondsIntoTheFifthLaunch()
	{
		string old = PersistentDataPath;
		// Pointing PersistentDataPath at an empty folder makes the launch count start from zero;
		// the old path is restored afterwards.
		PersistentDataPath = Directory.CreateTempSubdirectory().FullName;
		try
		{
			// the count wraps at 7: launch 12 asks again; RestRateMe starts over
			for (int n = 1; n <= 17; n++)
			{
				// Each pass resets the scene, so RateMe starts fresh as on a new launch, with only
				// its stored count carried over.
				New();
				GameObject go = Make("Rate", null, typeof(RateMe)), on = Make("Prompt", null), off = new GameObject("Menu");
				var r = C<RateMe>(go);
				F(r, "targetEnable", on, "targetDisable", off);
				go.SetActive(true);
				// Nothing shows at 4.9 s; after Run(6), which steps six more frames, the prompt
				// appears on the launches that ask.
				RunSeconds(4.9f);
				Assert.False(on.activeSelf);
				Run(6);
				// Prompts come on launch 5 and launch 12 (5 + 7); RestRateMe after launch 12
				// restarts the count, so launch 17 (12 + 5) asks again.
				Assert.Equal(n == 5 || n == 12 || n == 17, on.activeSelf && !off.activeSelf);
				if (n == 12)
					r.RestRateMe();
			}
		}
		finally { PersistentDataPath = old; }
	}

	[Fact]
	public void TextInTheSystemLanguageElseEnglish()
	{
		New();
		// LangSwitchString writes the chosen string into the Text on the same object.
		GameObject go = Make("Title", null, typeof(Text), typeof(LangSwitchString));
		F(C<LangSwitchString>(go), "textTarget", C<Text>(go), "txt", new[] { new SelectLang { str = "Jouer", lang = SystemLanguage.French }, new SelectLang { str = "Play", lang = SystemLanguage.English } });
		try
		{
			foreach (var l in new[] { SystemLanguage.French, SystemLanguage.German })
			{
				Language = l;
				// Switching the object off and on runs its enable-time pick again under the new
				// Language.
				go.SetActive(false);
				go.SetActive(true);
				// French has an entry of its own; German has none and falls back to the English
				// "Play".
				Assert.Equal(l == SystemLanguage.French ? "Jouer" : "Play", C<Text>(go).text);
			}
		}
		finally { Language = SystemLanguage.English; }
	}

	[Fact]
	public void InAppPopupShowsThePackAndBlocksStayLocked()
	{
		New();
		GameObject p = Make("Popup", null, typeof(PopupInAppManager)), block = Make("Block", null, typeof(MenuBlockInAppManager));
		GameObject[] logos = { O("L0", p), O("L1", p), O("L2", p) };
		TextMesh title = C<TextMesh>(O("Title", p, typeof(TextMesh))), text = C<TextMesh>(O("Text", p, typeof(TextMesh)));
		var m = C<PopupInAppManager>(p);
		F(m, "logos", logos, "title", title, "description", text, "titlePack", new[] { "Farm", "Sea", "Space" }, "descriptionPack", new[] { "Cows", "Boats", "Rockets" });
		p.SetActive(true);
		block.SetActive(true);
		// One step lets both managers wake before SetInApp is called.
		Step();
		m.SetInApp(2);
		// Only the last pack asked for is kept: logo 1 shown, and the title and text taken from
		// index 1 of each list.
		m.SetInApp(1);
		Assert.Equal(new[] { false, true, false }, logos.Select(g => g.activeSelf));
		Assert.Equal("Sea Boats", title.text + " " + text.text);
		// The locked menu block keeps the Untagged tag.
		Assert.Equal("Untagged", block.tag);
	}

	[Fact]
	public void BlocksRingFollowsTheCamera()
	{
		New().enabled = false;
		var bm = Level();
		// At 2.9 s the first block has not been spawned yet.
		RunSeconds(2.9f);
		Assert.Null(bm.mInstances[0]);
		RunSeconds(2);
		Assert.False(bm.transform.parent.gameObject.activeSelf);
		// The scroller's collider matches the view: 10 high with orthographic size 5, and 10 × 16
		// / 9 = 160 / 9 wide at a 1280 by 720 screen.
		Assert.Equal(new Vector2(160 / 9f, 10), C<BoxCollider2D>(bm.gameObject).size);
		// block 0 at the origin, the last two left of it, the dated block inserted at 1
		Func<bool, string> ring = on => string.Concat(bm.mInstancesSpawner.Where(d => d.GameObjectsIfBlockDisable[0].activeSelf || !on)
			.OrderBy(d => d.transform.position.x).Select(d => d.name.Substring(0, 2)));
		// Around block 0 at the origin (-5 to 5): E1 5 to 11, B1 11 to 19, B2 19 to 31, B3 31 to
		// 41, and on the left B5 -15 to -5, B4 -29 to -15.
		Assert.Equal("B4B5B0E1B1B2B3", ring(false));
		var x = bm.mInstancesSpawner.OrderBy(d => d.transform.position.x).ToList();
		for (int i = 1; i < x.Count; i++)
			Assert.Equal(x[i - 1].RightRef.transform.position.x, x[i].LeftRef.transform.position.x, 3);
		Assert.Equal(Vector3.zero, bm.mInstances[0].transform.position);
		// With the view from about -8.9 to 8.9, only B5, B0 and E1 overlap it and have Trig
		// switched on.
		Assert.Equal("B5B0E1", ring(true));
		// once round the ring (70 wide) and on, updated each frame as by the scrollers
		bm.transform.parent.gameObject.SetActive(true);
		// Four hundred frames at 0.2 per frame take the camera to x 80.
		for (int i = 1; i <= 400; i++)
		{
			Camera.main.transform.position = new Vector3(i / 5f, 0, -10);
			Step();
			bm.UpdateBlocks();
		}
		// At x 80 the view runs from about 71.1 to 88.9; B0 has moved up to 65..75, with E1 at
		// 75..81 and B1 at 81..89.
		Assert.Equal("B0E1B1", ring(true));
		Assert.Equal(70, bm.mInstances[0].transform.position.x, 3);
		// The camera at x 80 lies in E1's span, the block at index 1 of the ring.
		Assert.Equal(1, bm.GetCurrentBlockID());
		Assert.Empty(Errors);
	}

	[Fact]
	public void PanScrollsTheCameraWithInertia()
	{
		var bm = Village();
		Transform cam = Camera.main.transform, bg = C<BackGroundMovement>(bm.gameObject).background;
		// Two units of finger travel spread over the drag's frames stay under the pan threshold,
		// so the camera does not move.
		Drag(new Vector3(3, 0), new Vector3(1, 0)); // 0.2 a frame: dead zone
		Run(10);
		Assert.Equal(0, cam.position.x);
		// The finger goes left one world unit per frame over 8 frames, and the camera moves right.
		Drag(new Vector3(4, 0), new Vector3(-4, 0), 8);
		float x = cam.position.x;
		RunSeconds(1);
		// After the finger lifts, the camera goes on more than one unit further, carried by
		// inertia.
		Assert.True(x > 0 && cam.position.x > x + 1);
		// The scroller follows the camera's x exactly.
		Assert.Equal(cam.position.x, bm.transform.position.x);
		// The background moves at half the camera's speed.
		Assert.Equal(cam.position.x / 2, bg.position.x, 3);
		Assert.Empty(Errors);
	}

	[Fact]
	public void ReleaseOnASignTakesTheCameraToTheHouse()
	{
		var bm = Village();
		// Box builds an object with a collider of the given size at that position, carrying the
		// listed component.
		GameObject sign = Box("Sign", Vector3.down * 3, 1, typeof(SetCameraHomeDest));
		C<SetCameraHomeDest>(sign).destinationName = "Nowhere"; // no such block: the camera stays
		Tap(sign);
		Assert.Empty(Errors);
		// Block B2 sits at index 3 of mInstances, because E1 is inserted at index 1 and B1 follows
		// at index 2.
		C<SetCameraHomeDest>(sign).destinationName = "B2";
		Tap(sign);
		RunSeconds(1);
		Assert.Equal(bm.mInstances[3].transform.position.x, Camera.main.transform.position.x);
		Assert.True(bm.mInstancesSpawner[3].isEnable);
		GameObject fx = Get<GameObject>(Camera.main.GetComponent<CameraGoToHouse>(), "CamFx");
		// The move to the house also shows CamFx, with its child turned to 90 degrees about y.
		Assert.True(fx.activeSelf);
		Assert.Equal(90, fx.transform.GetChild(0).eulerAngles.y, 3);
	}

	[Fact]
	public void AnObjectHeldAtTheEdgeScrollsTheCamera()
	{
		var bm = Village();
		Transform cam = Camera.main.transform;
		// Right is a child of the scroller and Left a child of the camera, both eight units from
		// centre and so just inside the view edges at about ±8.9.
		GameObject right = O("Right", bm.gameObject, typeof(BoxCollider2D), typeof(MoveSmoothCamera2)), left = O("Left", cam.gameObject, typeof(BoxCollider2D), typeof(MoveSmoothCamera)),
			toy = Make("Toy", null, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(SimplePanGesture), typeof(Transformer2D), typeof(ObjectAttach));
		right.transform.localPosition = Vector3.right * 8;
		left.transform.localPosition = Vector3.left * 8;
		foreach (var e in new[] { right, left })
			F(C<BoxCollider2D>(e), "size", new Vector2(1.8f, 10), "isTrigger", true);
		C<MoveSmoothCamera2>(right).sensIsRight = true;
		// in storage as a planted vegetable is (ObjectAttach off); then its pan takes it out
		C<ObjectAttach>(toy).Storage = C<Rangement>(Box("Pot", Vector3.down * 4, 1, typeof(Rangement)));
		C<ObjectAttach>(toy).enabled = false;
		toy.SetActive(true);
		// The ball lies inside the left trigger, but it has no pan gesture, and the camera is not
		// expected to scroll because of it.
		Box("Ball", left.transform.position, 1, typeof(Rigidbody2D)); // no pan gesture: no scroll
		for (int k = 0; k < 3; k++)
		{
			float x = cam.position.x;
			// Passes 0 and 1 drag to x 1216, 64 pixels from the right of a 1280-wide screen; pass
			// 2 drags to x 64 on the left.
			Vector2 edge = new Vector2(k < 2 ? 1216 : 64, 360);
			Touch(Screen(toy.transform.position));
			Step();
			// The finger first stops 20 pixels above the edge point, then moves onto it, so the
			// pan gesture sees movement.
			Touch(edge + Vector2.up * 20);
			Step();
			Touch(edge);
			Run(20);
			float moved = cam.position.x - x;
			// Pass 0 does not scroll, while ObjectAttach is still off; pass 1 scrolls right and
			// pass 2 scrolls left, each by more than 1.5.
			Assert.True(k == 0 ? moved == 0 : k == 1 ? moved > 1.5f : moved < -1.5f);
			// under the finger (MoveSmoothCamera's Update moves the camera a step after)
			Assert.Equal(Camera.main.ScreenToWorldPoint(edge).x, toy.transform.position.x, 0.11);
			Lift();
			RunSeconds(2);
			C<ObjectAttach>(toy).enabled = true;
		}
		Assert.Empty(Errors);
	}

	[Fact]
	public void DoubleTapZoomsOutThenBackIn()
	{
		Camera cam = New();
		// TocTocToc is put on a 20-wide box with a tap gesture that needs two taps.
		GameObject go = Box("Village", Vector3.zero, 20, typeof(TapGesture), typeof(TocTocToc));
		C<TapGesture>(go).NumberOfTapsRequired = 2;
		// The first double tap zooms out to size 7 and the second back to 5; each time, 0.5 s in,
		// the size is between 5.5 and 6.5.
		foreach (float size in new[] { 7f, 5f })
		{
			Tap(go);
			Tap(go);
			RunSeconds(0.5f);
			Assert.InRange(cam.orthographicSize, 5.5f, 6.5f);
			RunSeconds(0.6f);
			Assert.Equal(size, cam.orthographicSize);
		}
	}

	[Fact]
	public void ObjectsPinnedToTheViewport()
	{
		Camera cam = New();
		GameObject a = Make("Side", null, typeof(BoxCollider2D), typeof(PositionOnScreen)), b = Make("Edge", null, typeof(BoxCollider2D), typeof(PositionOnScreen2)),
			c = Make("Icon", null, typeof(SpriteRenderer), typeof(PositionOnScreen2));
		// Side is pinned to the right edge at mid height, ten units in front of the camera.
		F(C<PositionOnScreen>(a), "posScreen", new Vector3(1, 0.5f, 10), "alignVertical", PositionOnScreen.Valign.CENTER);
		// Edge is aligned left and bottom, with AdjusteSize 20.
		F(C<PositionOnScreen2>(b), "alignHorizonal", PositionOnScreen2.Halign.LEFT, "alignVertical", PositionOnScreen2.Valign.BOTTOM, "AdjusteSize", 20f);
		C<PositionOnScreen2>(c).posScreen = new Vector3(1, 1, 5);
		c.transform.localScale = new Vector3(2, 2, 1);
		foreach (var g in new[] { a, b, c })
			g.SetActive(true);
		Step();
		// right edge centred, a tenth of the width; left bottom, a fifth; the top right corner
		Assert.Equal(new Vector3(16 / 9f, 10, 1), a.transform.localScale);
		// x is 8 because the right edge at 80 / 9 minus half of 16 / 9 gives 72 / 9.
		Assert.Equal(new Vector3(8, 0), a.transform.position);
		Assert.Equal(new Vector2(32 / 9f, 10), C<BoxCollider2D>(b).size);
		// A fifth of the width is 32 / 9, and its centre at -80 / 9 + 16 / 9 = -64 / 9 puts it on
		// the left edge; with the full height it sits at y 0.
		Assert.Equal(new Vector3(-64 / 9f, 0), b.transform.position);
		// The icon, at scale 2, ends one unit in from the top right corner on each axis: 80 / 9 -
		// 1 and 5 - 1.
		Assert.Equal(new Vector3(71 / 9f, 4), c.transform.position);
		cam.transform.position += Vector3.right * 3;
		Step();
		// Side is updated from the camera and keeps to the right edge, moving 3 along with it.
		Assert.Equal(new Vector3(11, 0), a.transform.position);
	}

	[Fact]
	public void WheelCarriesItsBlocksAndSnaps()
	{
		New();
		GameObject wheel = Make("Wheel", null, typeof(PlaceBlocks)), shelf = Make("Shelf", null), blk = O("Block", O("Slot", shelf), typeof(BoxCollider2D), typeof(SimplePanGesture), typeof(DragUpdateBlock));
		GameObject[] blocks = new GameObject[7], quads = new GameObject[15];
		Action<int, int> on = (q, b) =>
		{
			Assert.Equal(quads[q].transform.position, blocks[b].transform.position);
			Assert.Equal(quads[q].transform.rotation, blocks[b].transform.rotation);
		};
		// Fifteen quads are set 24 degrees apart on a circle of radius 10 around the wheel; only
		// seven blocks are given.
		for (int i = 0; i < 15; i++)
		{
			quads[i] = O("Quad" + i, wheel);
			quads[i].transform.localEulerAngles = new Vector3(0, 0, i * 24);
			quads[i].transform.localPosition = quads[i].transform.rotation * Vector3.up * 10;
			if (i < 7)
				blocks[i] = new GameObject();
		}
		F(C<PlaceBlocks>(wheel), "blocks", blocks, "quads", quads);
		wheel.SetActive(true);
		Step();
		// packs 0-4 on quads 13-2; a quad on, pack 6 comes in on quad 12
		on(13, 0);
		on(2, 4);
		// Turning the wheel by one quad step of 24 degrees brings pack 6 onto quad 12, while pack
		// 0 stays on quad 13.
		wheel.transform.eulerAngles = new Vector3(0, 0, 24);
		Step();
		on(12, 6);
		on(13, 0);
		wheel.transform.eulerAngles = new Vector3(0, 0, 37);
		// At 37 degrees, 37 / 24 is about 1.54 steps, so VerifyPosition snaps the wheel on to two
		// steps, 48 degrees, within 0.6 s.
		C<PlaceBlocks>(wheel).VerifyPosition();
		RunSeconds(0.6f);
		Assert.Equal(48, wheel.transform.eulerAngles.z, 3);
		on(11, 5);
		// The shelf is only activated here, which also wakes the block under its Slot child.
		shelf.transform.position = Vector3.down * 3;
		shelf.SetActive(true);
		Drag(blk.transform.position, Vector3.zero);
		// After the drag the block has been reparented to the shelf itself instead of Slot.
		Assert.Equal(shelf.transform, blk.transform.parent);
	}
}
