// Groups A and B: the menu and the start of the game, the village and its camera.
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

public class MenuAndVillageTests
{
	// Scene.Make leaves each object inactive: a child is switched on here, so its root alone wakes it.
	static GameObject O(string n, GameObject p, params Type[] t)
	{
		GameObject g = Make(n, p, t);
		g.SetActive(p != null);
		return g;
	}

	static void Near(Vector3 e, Vector3 a) { Assert.True(Vector3.Distance(e, a) < 1e-3f, e + " != " + a); }

	static T C<T>(GameObject g) where T : Component { return g.GetComponent<T>(); }

	// A MainCamera with CameraFade, whose fade quad (hidden) carries the transition's _Ttime.
	static GameObject Cam(GameObject p, params Type[] t)
	{
		GameObject c = O("Cam", p, t.Append(typeof(Camera)).Append(typeof(CameraFade)).ToArray()), q = O("Fade", c, typeof(MeshRenderer));
		c.tag = "MainCamera";
		c.transform.position = new Vector3(0, 0, -10);
		q.renderer.sharedMaterial = new Material(Shader.Find("Transition"));
		q.renderer.sharedMaterial.SetFloat("_Ttime", 1.6f);
		q.SetActive(false);
		C<CameraFade>(c).pTarget = q;
		return c;
	}

	// A block prefab w wide: BlockSpawnerData with its edges, NightByBlocks, one object shown with the block.
	static GameObject Block(string n, float w)
	{
		GameObject b = Host.MakePrefab(n);
		b.AddComponent<NightByBlocks>();
		BlockSpawnerData d = b.AddComponent<BlockSpawnerData>();
		(d.LeftRef = Host.MakePrefab("L", b)).transform.position = Vector3.left * w / 2;
		(d.RightRef = Host.MakePrefab("R", b)).transform.position = Vector3.right * w / 2;
		d.GameObjectsIfBlockDisable = new List<GameObject> { Host.MakePrefab("Trig", b) };
		return b;
	}

	// Scene1: EnableMainGame on its own object; the level root holding its camera, the scroller (behind
	// everything, following the camera with the background under it), the blocks' owner and the game UI.
	static BlockManager Level()
	{
		GameObject level = Make("Level", null), cam = Cam(level, typeof(CameraGoToHouse)), fx = O("CamFx", cam), game = Make("Game", null, typeof(EnableMainGame)),
			sc = O("Scroller", level, typeof(BoxCollider2D), typeof(BlockManager), typeof(Scroller2), typeof(BackGroundMovement));
		O("Fx", fx);
		fx.SetActive(false);
		sc.transform.position = Vector3.forward * 5;
		BlockManager bm = C<BlockManager>(sc);
		bm.BlocOwner = O("Blocks", level);
		bm.Blocs = new List<GameObject> { Block("B0", 10), Block("B1", 8), Block("B2", 12), Block("B3", 10), Block("B4", 14), Block("B5", 10) };
		bm.eventBlocs = new List<EventBlock> { Event("E1", 1, 12), Event("X1", 13, 13) };
		C<Scroller2>(sc).ScrollerCollider = sc;
		C<BackGroundMovement>(sc).background = O("Bg", sc).transform;
		Set(C<CameraGoToHouse>(cam), "blocManager", bm);
		Set(C<CameraGoToHouse>(cam), "pBg", C<BackGroundMovement>(sc));
		Set(C<CameraGoToHouse>(cam), "CamFx", fx);
		C<UIGame>(O("UI", level, typeof(UIGame))).ButtonsCharacter = new GameObject[0];
		Set(C<EnableMainGame>(game), "level", level);
		game.SetActive(true);
		level.SetActive(true);
		return bm;
	}

	static EventBlock Event(string n, int from, int to)
	{
		return new EventBlock { prefab = Block(n, 6), position = 1, monthBegin = from, monthEnd = to, dayEnd = 31 };
	}

	// The level set up, then shown as EnableMainGame.DisplayLevel does.
	static BlockManager Village()
	{
		New().enabled = false;
		BlockManager bm = Level();
		Host.RunSeconds(5);
		bm.transform.parent.gameObject.SetActive(true);
		return bm;
	}

	// The menu scene (its root with its camera, the buttons under AutoEnable, the play button, Loading;
	// touchTruc apart), left 5 s for Scene1 to set up; then play is touched, and again 0.5 s later.
	static GameObject[] Play()
	{
		New().enabled = false;
		Host.RegisterLevel("Scene1", () => Level());
		GameObject menu = Make("Menu", null), cam = Cam(menu), ui = O("UI", menu, typeof(AutoEnable)), bts = O("Buttons", ui), bt = O("Parents", bts),
			play = O("Play", menu, typeof(BoxCollider2D), typeof(GoToLevel)), load = O("Loading", menu), tt = O("TouchTruc", null);
		O("Label", play);
		C<AutoEnable>(ui).objectsToEnable = new[] { bt };
		C<AutoEnable>(ui).delay = 6;
		GoToLevel g = C<GoToLevel>(play);
		g.isLoading = true;
		Set(g, "rootMenu", menu);
		Set(g, "touchTruc", tt);
		Set(g, "transition", C<CameraFade>(cam).pTarget);
		Set(g, "boutons", bts);
		Set(g, "Loading", load);
		play.transform.position = Vector3.down * 2;
		tt.SetActive(true);
		menu.SetActive(true);
		Host.RunSeconds(5);
		for (int i = 0; i < 2; i++)
		{
			Host.Touch(Screen(play.transform.position));
			Host.Step();
			Host.Lift();
			Host.RunSeconds(0.5f);
		}
		Host.RunSeconds(0.5f);
		return new[] { menu, bts, bt, load, tt, play, Get<GameObject>(UnityEngine.Object.FindObjectOfType<EnableMainGame>(), "level"), cam };
	}

	[Fact]
	public void A1_PlayFadesFromTheMenuIntoTheLevel()
	{
		GameObject[] o = Play();
		Assert.Equal(new[] { "Scene1" }, Host.LoadedLevels);
		// 1.5 s after the first touch: a second fade would still run
		Assert.False(o[0].activeSelf || o[1].activeSelf || o[2].activeSelf || o[3].activeSelf);
		Assert.True(o[6].activeSelf && o[4].activeSelf);
		CameraFade f = Camera.main.GetComponent<CameraFade>();
		Assert.Equal(o[6].transform, f.transform.parent);
		Assert.Equal(C<CameraFade>(o[7]).transColor, f.transColor);
		Assert.Contains(f.transColor, MiniGameData.TransitionColors);
		Host.RunSeconds(3);
		Assert.False(o[4].activeSelf);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void A2_ExitShowsTheMenuAgain()
	{
		GameObject[] o = Play();
		UnityEngine.Object.FindObjectOfType<UIGame>().OnExit();
		Host.RunSeconds(3);
		Assert.False(o[6].activeSelf);
		Assert.True(o[0].activeSelf && o[4].activeSelf && C<Collider2D>(o[5]).enabled);
		Assert.Equal(o[7], Camera.main.gameObject);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void A3_EscapeTogglesThePopupAndQuitEmptiesTheSaves()
	{
		New();
		GameObject pop = Make("Popup", null), a = Box("A", Vector3.zero, 1), b = Box("B", Vector3.zero, 1), q = Make("Quit", null, typeof(QuitGame_Amazon), typeof(DestroyXml));
		QuitGame_Amazon qa = C<QuitGame_Amazon>(q);
		qa.popUp = pop;
		qa.objToDeactive = new[] { a, null, b };
		q.SetActive(true);
		for (int i = 1; i <= 2; i++)
		{
			Host.Key(KeyCode.Escape);
			Host.Step();
			Assert.True(pop.activeSelf == (i == 1) && a.activeSelf == (i == 2) && b.activeSelf == (i == 2));
		}
		string cwd = Directory.GetCurrentDirectory(), dir = Directory.CreateTempSubdirectory().FullName, saves = dir + "/Assets/Saves";
		Directory.CreateDirectory(saves);
		File.WriteAllText(saves + "/village.xml", "<v/>");
		try
		{
			Directory.SetCurrentDirectory(dir);
			qa.QuitGame();
		}
		finally { Directory.SetCurrentDirectory(cwd); }
		Assert.Empty(Directory.GetFiles(saves));
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void A4_RatePromptFiveSecondsIntoTheFifthLaunch()
	{
		string old = Host.PersistentDataPath;
		Host.PersistentDataPath = Directory.CreateTempSubdirectory().FullName;
		try
		{
			// the count wraps at 7, so launch 12 asks again; RestRateMe after it starts over
			for (int n = 1; n <= 17; n++)
			{
				New();
				GameObject go = Make("Rate", null, typeof(RateMe)), on = Make("Prompt", null), off = Box("Menu", Vector3.zero, 1);
				RateMe r = C<RateMe>(go);
				r.targetEnable = on;
				r.targetDisable = off;
				go.SetActive(true);
				Host.RunSeconds(4.9f);
				Assert.False(on.activeSelf);
				Host.Run(6);
				Assert.Equal(n == 5 || n == 12 || n == 17, on.activeSelf && !off.activeSelf);
				if (n == 12)
					r.RestRateMe();
			}
		}
		finally { Host.PersistentDataPath = old; }
	}

	[Fact]
	public void A5_TextInTheSystemLanguageElseEnglish()
	{
		New();
		GameObject go = Make("Title", null, typeof(Text), typeof(LangSwitchString));
		LangSwitchString l = C<LangSwitchString>(go);
		l.textTarget = C<Text>(go);
		l.txt = new[] { new SelectLang { str = "Jouer", lang = SystemLanguage.French }, new SelectLang { str = "Play", lang = SystemLanguage.English } };
		try
		{
			Host.Language = SystemLanguage.French;
			go.SetActive(true);
			Assert.Equal("Jouer", l.textTarget.text);
			Host.Language = SystemLanguage.German;
			go.SetActive(false);
			go.SetActive(true);
			Assert.Equal("Play", l.textTarget.text);
		}
		finally { Host.Language = SystemLanguage.English; }
	}

	[Fact]
	public void A6_InAppPopupShowsThePackAndBlocksStayLocked()
	{
		New();
		GameObject p = Make("Popup", null, typeof(PopupInAppManager)), block = Make("Block", null, typeof(MenuBlockInAppManager));
		GameObject[] logos = { O("L0", p), O("L1", p), O("L2", p) };
		TextMesh title = C<TextMesh>(O("Title", p, typeof(TextMesh))), text = C<TextMesh>(O("Text", p, typeof(TextMesh)));
		PopupInAppManager m = C<PopupInAppManager>(p);
		Set(m, "logos", logos);
		Set(m, "title", title);
		Set(m, "description", text);
		Set(m, "titlePack", new[] { "Farm", "Sea", "Space" });
		Set(m, "descriptionPack", new[] { "Cows", "Boats", "Rockets" });
		p.SetActive(true);
		block.SetActive(true);
		Host.Step();
		m.SetInApp(2);
		m.SetInApp(1);
		Assert.Equal(new[] { false, true, false }, logos.Select(g => g.activeSelf));
		Assert.Equal("Sea Boats", title.text + " " + text.text);
		Assert.Equal("Untagged", block.tag);
	}

	[Fact]
	public void B1_BlocksRingFollowsTheCamera()
	{
		New().enabled = false;
		BlockManager bm = Level();
		Host.RunSeconds(2.9f);
		Assert.Null(bm.mInstances[0]);
		Host.RunSeconds(2);
		Assert.False(bm.transform.parent.gameObject.activeSelf);
		Assert.Equal(new Vector2(160 / 9f, 10), C<BoxCollider2D>(bm.gameObject).size);
		// block 0 at the origin, the last two to its left, the dated block inserted at 1 (not the other)
		Func<bool, string> ring = on => string.Concat(bm.mInstancesSpawner.Where(d => d.GameObjectsIfBlockDisable[0].activeSelf || !on)
			.OrderBy(d => d.transform.position.x).Select(d => d.name.Substring(0, 2)));
		Assert.Equal("B4B5B0E1B1B2B3", ring(false));
		var x = bm.mInstancesSpawner.OrderBy(d => d.transform.position.x).ToList();
		for (int i = 1; i < x.Count; i++)
			Assert.Equal(x[i - 1].RightRef.transform.position.x, x[i].LeftRef.transform.position.x, 3);
		Assert.Equal(Vector3.zero, bm.mInstances[0].transform.position);
		Assert.Equal("B5B0E1", ring(true));
		// once round the ring (70 wide) and on, the blocks updated each frame as the scrollers do
		bm.transform.parent.gameObject.SetActive(true);
		for (int i = 1; i <= 400; i++)
		{
			Camera.main.transform.position = new Vector3(i / 5f, 0, -10);
			Host.Step();
			bm.UpdateBlocks();
		}
		Assert.Equal("B0E1B1", ring(true));
		Assert.Equal(70, bm.mInstances[0].transform.position.x, 3);
		Assert.Equal(1, bm.GetCurrentBlockID());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void B2_PanScrollsTheCameraWithInertia()
	{
		BlockManager bm = Village();
		Transform cam = Camera.main.transform, bg = C<BackGroundMovement>(bm.gameObject).background;
		Drag(new Vector3(3, 0), new Vector3(1, 0));
		Host.Run(10);
		Assert.Equal(0, cam.position.x);
		Drag(new Vector3(4, 0), new Vector3(-4, 0), 8);
		float x = cam.position.x;
		Host.RunSeconds(1);
		Assert.True(x > 0 && cam.position.x > x + 1, x + " " + cam.position.x);
		Assert.Equal(cam.position.x, bm.transform.position.x);
		Assert.Equal(cam.position.x / 2, bg.position.x, 3);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void B3_ReleaseOnASignTakesTheCameraToTheHouse()
	{
		BlockManager bm = Village();
		GameObject sign = Box("Sign", Vector3.down * 3, 1, typeof(SetCameraHomeDest));
		C<SetCameraHomeDest>(sign).destinationName = "B2";
		Tap(sign);
		Host.RunSeconds(1);
		Assert.Equal(bm.mInstances[3].transform.position.x, Camera.main.transform.position.x);
		Assert.True(bm.mInstancesSpawner[3].isEnable);
		GameObject fx = Get<GameObject>(Camera.main.GetComponent<CameraGoToHouse>(), "CamFx");
		Assert.True(fx.activeSelf);
		Assert.Equal(90, fx.transform.GetChild(0).eulerAngles.y, 3);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void B4_AnObjectHeldAtTheEdgeScrollsTheCamera()
	{
		BlockManager bm = Village();
		Transform cam = Camera.main.transform;
		GameObject right = O("Right", bm.gameObject, typeof(BoxCollider2D), typeof(MoveSmoothCamera2)), left = O("Left", cam.gameObject, typeof(BoxCollider2D), typeof(MoveSmoothCamera)),
			toy = Make("Toy", null, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(SimplePanGesture), typeof(Transformer2D), typeof(ObjectAttach));
		right.transform.localPosition = new Vector3(8, 0, 0);
		left.transform.localPosition = new Vector3(-8, 0, 10);
		foreach (GameObject e in new[] { right, left })
		{
			C<BoxCollider2D>(e).size = new Vector2(1.8f, 10);
			C<BoxCollider2D>(e).isTrigger = true;
		}
		C<MoveSmoothCamera2>(right).sensIsRight = true;
		// first in storage, as a planted vegetable is (ObjectAttach off); then its pan takes it out
		C<ObjectAttach>(toy).Storage = C<Rangement>(Box("Pot", Vector3.down * 4, 1, typeof(Rangement)));
		C<ObjectAttach>(toy).enabled = false;
		toy.SetActive(true);
		for (int k = 0; k < 3; k++)
		{
			float x = cam.position.x;
			Vector2 edge = new Vector2(k < 2 ? 1216 : 64, 360);
			Host.Touch(Screen(toy.transform.position));
			Host.Step();
			Host.Touch(edge + Vector2.up * 20);
			Host.Step();
			Host.Touch(edge);
			Host.Run(20);
			float moved = cam.position.x - x;
			Assert.True(k == 0 ? moved == 0 : k == 1 ? moved > 1.5f : moved < -1.5f, k + ": " + moved);
			// under the finger (MoveSmoothCamera's Update moves the camera once more after placing it)
			Assert.Equal(Camera.main.ScreenToWorldPoint(edge).x, toy.transform.position.x, 0.11);
			Host.Lift();
			Host.RunSeconds(2);
			C<ObjectAttach>(toy).enabled = true;
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void B5_DoubleTapZoomsOutThenBackIn()
	{
		Camera cam = New();
		GameObject go = Box("Village", Vector3.zero, 20, typeof(TapGesture), typeof(TocTocToc));
		C<TapGesture>(go).NumberOfTapsRequired = 2;
		foreach (float size in new[] { 7f, 5f })
		{
			Tap(go);
			Tap(go);
			Host.RunSeconds(0.5f);
			Assert.InRange(cam.orthographicSize, 5.5f, 6.5f);
			Host.RunSeconds(0.6f);
			Assert.Equal(size, cam.orthographicSize);
		}
	}

	[Fact]
	public void B6_ObjectsPinnedToTheViewport()
	{
		Camera cam = New();
		GameObject a = Make("Side", null, typeof(BoxCollider2D), typeof(PositionOnScreen)), b = Make("Edge", null, typeof(BoxCollider2D), typeof(PositionOnScreen2)),
			c = Make("Icon", null, typeof(SpriteRenderer), typeof(PositionOnScreen2));
		C<PositionOnScreen>(a).posScreen = new Vector3(1, 0.5f, 10);
		C<PositionOnScreen>(a).alignVertical = PositionOnScreen.Valign.CENTER;
		C<PositionOnScreen2>(b).alignHorizonal = PositionOnScreen2.Halign.LEFT;
		C<PositionOnScreen2>(b).alignVertical = PositionOnScreen2.Valign.BOTTOM;
		C<PositionOnScreen2>(b).AdjusteSize = 20;
		C<PositionOnScreen2>(c).posScreen = new Vector3(1, 1, 5);
		c.transform.localScale = new Vector3(2, 2, 1);
		a.SetActive(true);
		b.SetActive(true);
		c.SetActive(true);
		Host.Step();
		// right edge centred, a tenth of the width; left bottom, a fifth; the top right corner
		Near(new Vector3(16 / 9f, 10, 1), a.transform.localScale);
		Near(new Vector3(8, 0, 0), a.transform.position);
		Near(new Vector3(32 / 9f, 10), C<BoxCollider2D>(b).size);
		Near(new Vector3(-64 / 9f, 0, 0), b.transform.position);
		Near(new Vector3(71 / 9f, 4, 0), c.transform.position);
		cam.transform.position += Vector3.right * 3;
		Host.Step();
		Near(new Vector3(11, 0, 0), a.transform.position);
	}

	[Fact]
	public void B7_WheelCarriesItsBlocksAndSnaps()
	{
		New();
		GameObject wheel = Make("Wheel", null, typeof(PlaceBlocks)), shelf = Make("Shelf", null), blk = O("Block", O("Slot", shelf), typeof(BoxCollider2D), typeof(SimplePanGesture), typeof(DragUpdateBlock));
		GameObject[] blocks = new GameObject[7], quads = new GameObject[15];
		for (int i = 0; i < 15; i++)
		{
			quads[i] = O("Quad" + i, wheel);
			quads[i].transform.localEulerAngles = new Vector3(0, 0, i * 24);
			quads[i].transform.localPosition = quads[i].transform.rotation * Vector3.up * 10;
			if (i < 7)
				blocks[i] = Box("Pack" + i, Vector3.zero, 1);
		}
		Set(C<PlaceBlocks>(wheel), "blocks", blocks);
		Set(C<PlaceBlocks>(wheel), "quads", quads);
		wheel.SetActive(true);
		Host.Step();
		// five packs around pack 2 on the quads around quad 0; one quad on, pack 6 comes in on quad 12
		Near(quads[13].transform.position, blocks[0].transform.position);
		Near(quads[2].transform.position, blocks[4].transform.position);
		wheel.transform.eulerAngles = new Vector3(0, 0, 24);
		Host.Step();
		Near(quads[12].transform.position, blocks[6].transform.position);
		Near(quads[13].transform.position, blocks[0].transform.position);
		Near(quads[13].transform.eulerAngles, blocks[0].transform.eulerAngles);
		wheel.transform.eulerAngles = new Vector3(0, 0, 37);
		C<PlaceBlocks>(wheel).VerifyPosition();
		Host.RunSeconds(0.6f);
		Assert.Equal(48, wheel.transform.eulerAngles.z, 3);
		Near(quads[11].transform.position, blocks[5].transform.position);
		shelf.transform.position = Vector3.down * 3;
		shelf.SetActive(true);
		Drag(blk.transform.position, Vector3.zero);
		Assert.Equal(shelf.transform, blk.transform.parent);
	}
}
