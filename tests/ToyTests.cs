// Toys and touch feedback, each driven through the stand-in host.
using System;
using System.Collections.Generic;
using System.Linq;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its objects with these helpers, activates them, runs frames or touches through
/// Host, and checks state. Most tests end by checking Host.Errors is empty.
/// </summary>
public class ToyTests
{
	/// <summary>
	/// Returns the object inactive at (x, y, 0), so fields can be set before On wakes it.
	/// </summary>
	static GameObject Make(string n, float x, float y, params Type[] t)
	{
		GameObject g = Scene.Make(n, null, t);
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}
	// Inactive, with a unit box collider, so a touch finds it
	static GameObject Toy(string n, float x, float y, params Type[] t)
	{
		GameObject g = Make(n, x, y, t);
		g.AddComponent<BoxCollider2D>();
		return g;
	}
	static GameObject On(GameObject g) { g.SetActive(true); return g; }
	/// <summary>
	/// Shorthand for GetComponent, used throughout the tests.
	/// </summary>
	static T C<T>(GameObject g) { return g.GetComponent<T>(); }
	/// <summary>
	/// Every call returns a new sprite, so sprites from different calls are never the same object.
	/// The tests compare them by reference to see which one a renderer shows.
	/// </summary>
	static Sprite Spr() { return Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero); }
	/// <summary>
	/// 22050 samples at 44100 Hz give the half-second clip that the PlayAudio timing depends on.
	/// </summary>
	static AudioClip Clip(string n) { return AudioClip.Create(n, 22050, 1, 44100, false, false); }
	/// <summary>
	/// Unlike the 2D check in StorageTests, z counts here too.
	/// </summary>
	static void Near(Vector3 want, Vector3 got) { Assert.True(Vector3.Distance(want, got) < 0.01f, want + " != " + got); }
	/// <summary>
	/// Makes an active iTweenPath that can be looked up by its name. The widget test makes its
	/// paths this way.
	/// </summary>
	static void Path(string n, Vector3 a, Vector3 b)
	{
		iTweenPath p = Scene.Make(n, null, typeof(iTweenPath)).GetComponent<iTweenPath>();
		p.pathName = n;
		p.nodes.AddRange(new[] { a, b });
		On(p.gameObject);
	}
	// The wrapped gift as the prefab holds it, saved active or not, its paper as first child
	static GameObject GiftPrefab(bool active)
	{
		// The paper child is the first child, and the tests read the wrapping sprite from
		// GetChild(0).
		GameObject g = Host.MakePrefab("Gift");
		g.SetActive(active);
		g.AddComponent<BoxCollider2D>();
		g.AddComponent<Rigidbody2D>();
		g.AddComponent<ChangeSpriteAndDestroyOnTouch>();
		g.AddComponent<InstantiatorOfDistributor>();
		Host.MakePrefab("Paper", g).AddComponent<SpriteRenderer>();
		return g;
	}

	[Fact]
	public void TouchCafeAndAudio()
	{
		Scene.New();
		AudioClip a = Clip("a"), b = Clip("b");
		GameObject toy = Toy("Toy", 0, 0, typeof(TouchCafe), typeof(AudioSource), typeof(Animator));
		GameObject art = On(Scene.Make("Art", toy));
		TouchCafe cafe = C<TouchCafe>(toy);
		// Squash, rotation, sound and animation are all on. With computeSound off the set clip
		// plays, and with AnimeisTrigger off animName is used as a bool.
		cafe.useSquash = cafe.useRotation = cafe.useSound = cafe.useAnim = true;
		cafe.computeSound = cafe.AnimeisTrigger = false;
		cafe.sound = a;
		cafe.target = art;
		cafe.animName = "Open";
		On(toy);
		// One frame passes before the first tap.
		Host.Step();
		Scene.Tap(toy);
		// Right after the tap the child art is squashed to 0.85–0.95 of its size and turned 40–50
		// degrees. The clip plays at a random pitch within 0.8–1.2, not at 1. An AudioBank is
		// present with computeVolume off, and Open is set.
		Assert.InRange(art.transform.localScale.x, 0.85f, 0.95f);
		Assert.InRange(art.transform.localEulerAngles.z, 40f, 50f);
		AudioSource src = C<AudioSource>(toy);
		Assert.True(src.clip == a && src.isPlaying);
		Assert.InRange(src.pitch, 0.8f, 1.2f);
		Assert.NotEqual(1f, src.pitch);
		Assert.False(C<AudioBank>(toy).computeVolume);
		Assert.True(C<Animator>(toy).GetBool("Open"));
		// After 5 s the scale and angle are back at rest. A second tap clears Open, so the bool
		// flips with each tap.
		Host.RunSeconds(5);
		Near(Vector3.one, art.transform.localScale);
		Assert.Equal(0f, art.transform.localEulerAngles.z, 1);
		Scene.Tap(toy);
		Assert.False(C<Animator>(toy).GetBool("Open"));

		GameObject list = Toy("List", 3, 0, typeof(PlayAudioListOnTouch), typeof(AudioSource));
		C<PlayAudioListOnTouch>(list).audioResources = new[] { a, b };
		On(list);
		var heard = new List<AudioClip>();
		for (int i = 0; i < 3; i++)
		{
			Scene.Tap(list);
			heard.Add(C<AudioSource>(list).clip);
		}
		// Each tap plays the next clip in the list, wrapping back to the first after the last.
		Assert.Equal(new[] { a, b, a }, heard);

		// Autostart: the first clip after the delay, the next one after the clip (0.5 s) plus the delay
		GameObject seq = Make("Seq", 0, 0, typeof(PlayAudio));
		C<PlayAudio>(seq).sounds.AddRange(new[] { a, b });
		C<PlayAudio>(seq).autostart = true;
		On(seq);
		// The checks at 1.1, 2.4 and 2.7 s fall after the first clip starts, before the second
		// starts, and after it has started.
		Host.RunSeconds(1.1f);
		AudioSource s = C<AudioSource>(seq);
		Assert.True(s.clip == a && s.isPlaying);
		Host.RunSeconds(1.3f);
		Assert.True(s.clip == a);
		Host.RunSeconds(0.3f);
		Assert.True(s.clip == b && s.isPlaying);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WallpaperSwitchAndMover()
	{
		Scene.New();
		GameObject wall = Toy("Wall", -4, 0, typeof(ChangeWallpapers), typeof(SpriteRenderer));
		// The three materials are named P0, P1 and P2, and all use the S shader.
		Scene.Set(C<ChangeWallpapers>(wall), "materialslist", new[] { "P0", "P1", "P2" }.Select(n => new Material(Shader.Find("S")) { name = n }).ToArray());
		Scene.Set(C<ChangeWallpapers>(wall), "clip", Clip("paper"));
		On(wall);
		Host.Step();
		Renderer r = wall.renderer;
		Color tint = new Color(0.2f, 0.3f, 0.5f);
		r.material.color = tint;
		Scene.Tap(wall);
		// A tap moves to the next material but keeps the tint set on the renderer. StartsWith
		// allows for the name of a renderer's material copy having extra text.
		Assert.StartsWith("P1", r.material.name);
		Assert.Equal(tint, r.material.color);
		Scene.Tap(wall);
		Scene.Tap(wall);
		// After P2 the list wraps back to P0.
		Assert.StartsWith("P0", r.material.name);
		Assert.Equal(tint, r.material.color);

		GameObject lamp = Make("Lamp", 0, 3);
		GameObject sw = Toy("Switch", 0, 0, typeof(EnableOnTouch));
		C<EnableOnTouch>(sw).target = lamp;
		// OnlyOnceActivation makes the first tap the only one that counts.
		Scene.Set(C<EnableOnTouch>(sw), "OnlyOnceActivation", true);
		On(sw);
		Scene.Tap(sw);
		Assert.True(lamp.activeSelf);
		lamp.SetActive(false);
		Scene.Tap(sw);
		Assert.False(lamp.activeSelf);

		GameObject boat = Toy("Boat", 4, -3, typeof(ConstanteMove2D));
		C<ConstanteMove2D>(boat).speed = Vector3.right;
		On(boat);
		Host.RunSeconds(1);
		// The boat moves at one unit per second, so after 1 s it has gone from x 4 to about 5.
		Assert.InRange(boat.transform.position.x, 4.9f, 5.1f);
		// One tap stops the boat and the next starts it again, about one unit further after
		// another second.
		Scene.Tap(boat);
		float x = boat.transform.position.x;
		Host.RunSeconds(1);
		Assert.Equal(x, boat.transform.position.x);
		Scene.Tap(boat);
		Host.RunSeconds(1);
		Assert.InRange(boat.transform.position.x - x, 0.95f, 1.2f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void ChristmasTreeGift()
	{
		Scene.New();
		// Three sprites each for decorations, gift papers and torn papers; each sprite is its own
		// object.
		Sprite[] deco = { Spr(), Spr(), Spr() }, paper = { Spr(), Spr(), Spr() }, torn = { Spr(), Spr(), Spr() };
		GameObject teddy = Host.MakePrefab("Teddy");
		GameObject dist = On(Make("Distributor", 5, 0, typeof(InstantiatorOfDistributor)));
		GameObject star = On(Make("Star", 0, 4));
		GameObject tree = Make("Tree", 0, 0, typeof(ChristmasTree));
		GameObject[] decs = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			decs[i] = On(Scene.Make("Deco" + i, tree, typeof(SpriteRenderer), typeof(ChristmasDecoration), typeof(BoxCollider2D)));
			// The two decorations sit at x -1 and 1 under the tree.
			decs[i].transform.position = new Vector3(2 * i - 1, 0, 0);
		}
		ChristmasTree ct = C<ChristmasTree>(tree);
		Scene.Set(ct, "ChristmasDecorations", deco);
		Scene.Set(ct, "Decorations", decs);
		Scene.Set(ct, "GiftDistributor", C<InstantiatorOfDistributor>(dist));
		Scene.Set(ct, "TreeStar", star);
		Scene.Set(ct, "PresentList", new[] { teddy });
		Scene.Set(ct, "GiftStd", GiftPrefab(true));
		Scene.Set(ct, "GiftPaperList", paper);
		Scene.Set(ct, "GiftPaperDestroyList", torn);
		On(tree);
		Host.Step();
		// The star is hidden until the decorations match.
		Assert.False(star.activeSelf);
		Func<int, Sprite> S = i => C<SpriteRenderer>(decs[i]).sprite;
		// Each touch shows the next sprite; the one that makes both alike pops the gift
		do Scene.Tap(decs[1]); while (S(1) != S(0));
		Assert.True(star.activeSelf);
		// The gift is a copy of GiftStd, at the distributor's place, with its paper chosen from
		// the paper list. Index p matches that paper to its torn sprite.
		GameObject gift = GameObject.Find("Gift(Clone)");
		Assert.Single(UnityEngine.Object.FindObjectsOfType<ChangeSpriteAndDestroyOnTouch>());
		Near(dist.transform.position, gift.transform.position);
		SpriteRenderer wrap = C<SpriteRenderer>(gift.transform.GetChild(0).gameObject);
		int p = Array.IndexOf(paper, wrap.sprite);
		Assert.True(p >= 0);
		// Changing a decoration again breaks the match and hides the star.
		Scene.Tap(decs[0]);
		Assert.False(star.activeSelf);
		Assert.Null(GameObject.Find("Teddy"));
		// Touching the gift swaps in the torn sprite for that paper and brings out the Teddy.
		Scene.Tap(gift);
		Assert.Same(torn[p], wrap.sprite);
		Assert.NotNull(GameObject.Find("Teddy"));

		GameObject box = Toy("Box", -5, -3, typeof(ChangeSpriteAndDestroyOnReleaseWithoutMovement), typeof(ReleaseGesture), typeof(SimplePanGesture), typeof(Rigidbody2D));
		SpriteRenderer boxPaper = C<SpriteRenderer>(On(Scene.Make("Paper", box, typeof(SpriteRenderer))));
		C<ChangeSpriteAndDestroyOnReleaseWithoutMovement>(box).futureSprite = torn[0];
		On(box);
		// A drag is a release with movement, so the paper keeps no sprite.
		Scene.Drag(box.transform.position, new Vector3(-3, -3, 0));
		Assert.Null(boxPaper.sprite);
		// A tap releases without movement, which sets the torn sprite. After 2 s both the gift and
		// the box are gone.
		Scene.Tap(box);
		Assert.Same(torn[0], boxPaper.sprite);
		Host.RunSeconds(2);
		Assert.False(gift);
		Assert.False(box);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CubeTotem()
	{
		Scene.New();
		GameObject totem = On(Make("Totem", 0, 0, typeof(AwakeTotems)));
		GameObject[] cubes = new GameObject[2], slots = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			// The cubes are named Cube_Totem_A and Cube_Totem_B, scaled to 0.8, at x -5 and 5. On
			// waking, each sends a message to the object named Totem.
			cubes[i] = Toy("Cube_Totem_" + "AB"[i], 10 * i - 5, -3, typeof(SendMessageOnEnable), typeof(SimplePanGesture), typeof(KinematicGesture), typeof(IsDragDrop), typeof(Rigidbody2D), typeof(Animator));
			C<SendMessageOnEnable>(cubes[i]).objectName = "Totem";
			cubes[i].transform.localScale = Vector3.one * 0.8f;
			On(cubes[i]);
			slots[i] = Scene.Make("Slot" + i, totem, typeof(CubeManager), typeof(SpriteRenderer), typeof(BoxCollider2D));
			// The slots sit at y -2 and 0 under the totem, as triggers, each waiting for its own
			// cube.
			slots[i].transform.position = new Vector3(0, 2 * i - 2, 0);
			slots[i].collider2D.isTrigger = true;
			C<CubeManager>(slots[i]).cube = cubes[i];
		}
		GameObject fx = On(Make("WinFX", 0, 3, typeof(ParticleSystem))), present = Make("Present", 0, 3);
		C<CubeManager>(slots[0]).nextTemplate = slots[1];
		CubeManager top = C<CubeManager>(slots[1]);
		top.prevTemplate = slots[0];
		top.winFX = fx;
		top.gift = present;
		// Only the lower slot is switched on. The upper one is shown once the lower cube is
		// placed.
		On(slots[0]);
		Host.Step();
		Scene.Drag(cubes[0].transform.position, slots[0].transform.position);
		// The placed cube snaps to the slot, turns kinematic and gets WakeUp. The next slot
		// appears, and the lower slot's collider turns off.
		Near(slots[0].transform.position, cubes[0].transform.position);
		Assert.True(cubes[0].rigidbody2D.isKinematic && C<Animator>(cubes[0]).GetBool("WakeUp"));
		Assert.True(slots[1].activeSelf);
		Assert.False(present.activeSelf || slots[0].collider2D.enabled);
		Scene.Drag(cubes[1].transform.position, slots[1].transform.position);
		// The second cube completes the totem: the win FX plays, the present shows, and the cube
		// below stops taking touches.
		Assert.True(C<ParticleSystem>(fx).isPlaying && present.activeSelf);
		Assert.False(cubes[0].collider2D.enabled);
		// Dragged away, the top cube is freed and the one below may move again
		Scene.Drag(slots[1].transform.position, new Vector3(5, 2, 0));
		Host.Run(2);
		Near(new Vector3(5, 2, 0), cubes[1].transform.position);
		// The freed top cube ends at the finger, no longer held at a fixed angle.
		Assert.False(cubes[1].rigidbody2D.fixedAngle);
		Assert.True(cubes[0].collider2D.enabled);

		// Three cubes stacked in order: each VerifyCubeOrder counts one, CheckCubes pops the gift
		GameObject[] st = new GameObject[3];
		for (int i = 0; i < 3; i++)
			st[i] = Make("Stack" + i, 6, i * 0.9f, typeof(SpriteRenderer));
		GameObject check = Make("Check", 0, 0, typeof(CheckCubes));
		for (int i = 1; i < 3; i++)
		{
			VerifyCubeOrder v = st[i].AddComponent<VerifyCubeOrder>();
			v.objectUpon = st[i - 1];
			v.check = check;
		}
		GameObject teddy = Host.MakePrefab("Teddy");
		Sprite wrap = Spr();
		GameObject dist = On(Make("Distributor", -6, 2, typeof(InstantiatorOfDistributor)));
		CheckCubes cc = C<CheckCubes>(check);
		Scene.Set(cc, "nbOfCubes", 3);
		Scene.Set(cc, "GiftDistributor", C<InstantiatorOfDistributor>(dist));
		Scene.Set(cc, "PresentList", new[] { teddy });
		// This gift prefab is saved inactive, yet the copy it makes is found by GameObject.Find.
		Scene.Set(cc, "GiftStd", GiftPrefab(false));
		Scene.Set(cc, "GiftPaperList", new[] { wrap });
		On(check);
		Host.Step(); // the cubes come after the first frame
		foreach (GameObject g in st)
			On(g);
		Host.Step();
		GameObject gift = GameObject.Find("Gift(Clone)");
		Assert.Same(gift, C<InstantiatorOfDistributor>(dist).ObjectsInside.Single()); // no copy left behind
		Near(dist.transform.position, gift.transform.position);
		Assert.Same(wrap, C<SpriteRenderer>(gift.transform.GetChild(0).gameObject).sprite);
		// The gift's own distributor holds the Teddy prefab as its single present.
		Assert.Same(teddy, C<InstantiatorOfDistributor>(gift).ObjectsInside.Single());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void SnowmanFromTwoBalls()
	{
		Scene.New();
		GameObject man = Make("Snowman", 0, 2);
		GameObject[] balls = new GameObject[2];
		for (int i = 0; i < 2; i++)
			balls[i] = Make(i == 0 ? "BallBig" : "BallMiddle", 4 * i - 2, -2, typeof(SpriteRenderer), typeof(PolygonCollider2D), typeof(Rigidbody2D),
				typeof(PanGesture), typeof(IsDragDrop), typeof(ScriptCafe), typeof(ObjectTouch));
		// The big ball is a trigger, so the middle ball dragged onto it sets off SnowmanParts.
		balls[0].collider2D.isTrigger = true;
		SnowmanParts parts = balls[0].AddComponent<SnowmanParts>();
		Scene.Set(parts, "ballToCollideWith", balls[1]);
		Scene.Set(parts, "ballBig", balls[0]);
		Scene.Set(parts, "ballMiddle", balls[1]);
		Scene.Set(parts, "snowman", man);
		On(balls[0]);
		On(balls[1]);
		Scene.Drag(balls[1].transform.position, balls[0].transform.position);
		// The snowman shows, and every ball's renderer, collider, ObjectTouch, PanGesture and
		// IsDragDrop are turned off. Each ball's gravityScale is 4.
		Assert.True(man.activeSelf);
		foreach (GameObject b in balls)
		{
			Assert.DoesNotContain(true, new[] { b.renderer.enabled, b.collider2D.enabled, C<ObjectTouch>(b).enabled, C<PanGesture>(b).enabled, C<IsDragDrop>(b).enabled });
			Assert.Equal(4f, b.rigidbody2D.gravityScale);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void CafeTakesAwaitedItems()
	{
		Scene.New();
		GameObject cafe = Toy("Cafe", 0, 0, typeof(InteractWithSpecificItem), typeof(ScriptCafe2), typeof(Animator));
		cafe.collider2D.isTrigger = true;
		// The items are lined up along y 3 at x -3, 0 and 3.
		GameObject[] items = new[] { "Cocoa", "Spoon", "Cake(Clone)" }.Select((n, i) => On(Toy(n, 3 * i - 3, 3, typeof(Rigidbody2D)))).ToArray();
		ScriptCafe2 s = C<ScriptCafe2>(cafe);
		// Only Cocoa and Cake(Clone) are awaited; the Spoon is not.
		s.ItemsToWait = new List<GameObject> { items[0], items[2] };
		s.MustBeHidden = true;
		On(cafe);
		Animator an = C<Animator>(cafe);
		items[0].transform.position = Vector3.zero;
		Host.Step();
		// An awaited item moved into the cafe's trigger sets the Animator bool of that name and is
		// hidden, because MustBeHidden is set.
		Assert.True(an.GetBool("Cocoa"));
		Assert.False(items[0].activeSelf);
		items[1].transform.position = Vector3.zero;
		Host.Step();
		// The Spoon is not awaited, so it sets nothing and stays visible.
		Assert.False(an.GetBool("Spoon"));
		Assert.True(items[1].activeSelf);
		s.MustBeHidden = false;
		s.MustBeDestroyed = true;
		items[2].transform.position = Vector3.zero;
		Host.Step();
		// The bool set is Cake, without the (Clone) part. With MustBeDestroyed set, the item is
		// destroyed, not hidden.
		Assert.True(an.GetBool("Cake"));
		Assert.False(items[2]);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void WidgetsTurnBothWays()
	{
		Scene.New();
		string[] tags = { "EyeLeft", "Mouth", "EyeRight", "Plate", "Fork" };
		// P gives x = -6, -3, 0, 3, 6 for i = 0 to 4, and P(5) wraps back to P(0).
		Func<int, Vector3> P = i => new Vector3(3 * (i % 5) - 6, 0, 0);
		GameObject[] w = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			// The paths are named WidgetLeft, then WidgetLeft2 up to WidgetLeft5, and the same for
			// WidgetRight.
			string n = i == 0 ? "" : "" + (i + 1);
			Path("WidgetLeft" + n, P(i), P(i + 1));
			// WidgetRight's slots in its own order: EyeRight, Mouth, EyeLeft, Fork, Plate
			int k = (7 - i) % 5;
			Path("WidgetRight" + n, P(k), P(k + 4));
			w[i] = Toy("Widget" + i, P(i).x, 0, typeof(WidgetLeft), typeof(WidgetRight));
			w[i].tag = tags[i];
			On(w[i]);
		}
		// Tapping the Mouth moves nothing: w[1] stays at P(1) and keeps its tag.
		Scene.Tap(w[1]);
		Host.RunSeconds(2.5f);
		Near(P(1), w[1].transform.position);
		Assert.Equal("Mouth", w[1].tag);
		// Tapping EyeLeft moves every widget one place to the right. Each widget takes the tag of
		// the place it arrives at, so tags belong to places, not objects.
		Scene.Tap(w[0]);
		Host.RunSeconds(2.5f);
		for (int i = 0; i < 5; i++)
		{
			Near(P(i + 1), w[i].transform.position);
			Assert.Equal(tags[(i + 1) % 5], w[i].tag);
		}
		// w[1] now holds the EyeRight tag, and tapping it turns everything back one place.
		Scene.Tap(w[1]);
		Host.RunSeconds(2.5f);
		for (int i = 0; i < 5; i++)
		{
			Near(P(i), w[i].transform.position);
			Assert.Equal(tags[i], w[i].tag);
		}
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void TurnAndKeepPlace()
	{
		Scene.New();
		GameObject target = On(Make("Target", -3, 1));
		GameObject look = Make("Look", 0, 1, typeof(LookAtTarget2D));
		C<LookAtTarget2D>(look).target = target;
		GameObject leash = Make("Leash", 1, 0, typeof(CheckDistanceLate));
		C<CheckDistanceLate>(leash).center = look;
		C<CheckDistanceLate>(leash).distance = 2;
		GameObject swing = Make("Swing", 0, 0, typeof(RotateBetweenAngle));
		C<RotateBetweenAngle>(swing).max = 20;
		GameObject tyre = Make("Tyre", 0, 0, typeof(TyreRotation));
		C<TyreRotation>(tyre).speed = Mathf.PI;
		C<TyreRotation>(tyre).maxRotation = 30;
		GameObject boat = On(Make("Boat", 0, 0)), wave = Scene.Make("Wave", boat, typeof(KeepFXDirection));
		Scene.Set(C<KeepFXDirection>(wave), "direction", "Forward");
		foreach (GameObject g in new[] { look, leash, swing, tyre, wave })
			On(g);
		Host.RunSeconds(0.5f);
		// The looker at (0, 1) turns to face the target at (-3, 1), straight to the left: 90
		// degrees.
		Assert.Equal(90f, look.transform.eulerAngles.z, 1);
		// The swing turns 5 degrees in 0.5 s, which is 10 degrees a second.
		Assert.Equal(5f, swing.transform.eulerAngles.z, 1);
		// By 0.5 s the tyre has reached 30 degrees, its maxRotation.
		Assert.Equal(30f, tyre.transform.eulerAngles.z, 1);
		boat.transform.rotation = Quaternion.Euler(0, 0, 45);
		leash.transform.position = new Vector3(5, 0, 0);
		Host.Step();
		Assert.Equal(1f, wave.transform.eulerAngles.z, 1);
		// Moved to (5, 0), well past 2 units from the looker, the leash is back at (1, 0) by the
		// next frame.
		Near(new Vector3(1, 0, 0), leash.transform.position);
		// 20 degrees reached at 2 s, then back
		Host.RunSeconds(2.48f);
		// At 0.5 + 2.48 = 2.98 s, the swing is 0.98 s past its 20-degree turn at 10 degrees a
		// second, so it is near 10.
		Assert.InRange(swing.transform.eulerAngles.z, 9f, 11f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void EnableDisableDestroy()
	{
		Scene.New();
		GameObject bomb = Make("Bomb", 0, 0, typeof(SelfDestruction)), timer = Make("Timer", 0, 0, typeof(SelfDestruction)), dud = Make("Dud", 0, 0, typeof(SelfDestruction));
		C<SelfDestruction>(bomb).delay = C<SelfDestruction>(timer).delay = C<SelfDestruction>(dud).delay = 1;
		C<SelfDestruction>(timer).restartTimerOnEnable = true;
		On(bomb);
		On(timer);
		On(dud);
		// At 0.6 s, timer (with restartTimerOnEnable) and dud (without it) are both switched off
		// and on.
		Host.RunSeconds(0.6f);
		timer.SetActive(false);
		dud.SetActive(false);
		On(timer);
		On(dud);
		Host.RunSeconds(0.6f);
		// At 1.2 s the bomb has gone by its 1 s delay, while the other two still stand. By 1.7 s
		// both are gone.
		Assert.False(bomb);
		Assert.True(timer && dud);
		Host.RunSeconds(0.5f);
		Assert.False(timer || dud);

		GameObject lamp = Make("Lamp", 0, 0), radio = On(Make("Radio", 0, 0, typeof(AudioSource), typeof(DisableObject)));
		GameObject mute = Make("Mute", 0, 0, typeof(AudioSource), typeof(DisableObject));
		// Nothing matches no component, so only the AudioSource name has an effect.
		C<DisableObject>(radio).pComponents = C<DisableObject>(mute).pComponents = new[] { "AudioSource", "Nothing" };
		GameObject sender = On(Make("Sender", 0, 0, typeof(SendMessageToObject)));
		C<SendMessageToObject>(sender).target = new[] { radio, mute };
		GameObject holder = Make("Holder", 0, 0, typeof(DisableWithMe));
		C<DisableWithMe>(holder).pObj = new[] { lamp };
		C<DisableWithMe>(holder).pScript = new MonoBehaviour[] { C<SendMessageToObject>(sender) };
		On(holder);
		// DisableWithMe turns the lamp on with the holder. Turning the holder off also turns off
		// the lamp and the sender script.
		Assert.True(lamp.activeSelf);
		holder.SetActive(false);
		Assert.False(lamp.activeSelf || C<SendMessageToObject>(sender).enabled);
		// Even with the sender script turned off, the message turns off the radio's AudioSource.
		// The mute object was never activated, and its AudioSource stays enabled.
		C<SendMessageToObject>(sender).SendMessage("ActionDisable");
		Assert.False(C<AudioSource>(radio).enabled);
		Assert.True(C<AudioSource>(mute).enabled);

		GameObject ghost = On(Make("Ghost", 0, 0, typeof(SpriteRenderer)));
		ghost.renderer.enabled = false;
		GameObject anim = On(Make("Anim", 0, 0, typeof(NewBehaviourScript)));
		C<NewBehaviourScript>(anim).Objet = ghost;
		// The message turns the ghost's hidden renderer back on.
		anim.SendMessage("EnableRenderer");
		Assert.True(ghost.renderer.enabled);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void GesturesAndLayers()
	{
		Scene.New();
		GameObject crate = Toy("Crate", 0, 0, typeof(SimplePanGesture), typeof(Rigidbody2D), typeof(SpriteRenderer), typeof(DragAndDropOnFrontLayer), typeof(KinematicGesture));
		SpriteRenderer lid = C<SpriteRenderer>(On(Scene.Make("Lid", crate, typeof(SpriteRenderer))));
		crate.renderer.sortingLayerName = lid.sortingLayerName = "ObjectOutside";
		On(crate);
		// Three frames of a finger moving across the crate make it a drag.
		for (int i = 0; i < 3; i++)
		{
			Host.Touch(Scene.Screen(new Vector3(i, 0, 0)));
			Host.Step();
		}
		// While dragged, the child lid moves to the UI layer, and the crate turns kinematic and
		// becomes a trigger. After the lift, all of this is undone.
		Assert.Equal("UI", lid.sortingLayerName);
		Assert.True(crate.rigidbody2D.isKinematic && crate.collider2D.isTrigger);
		Host.Lift();
		Host.Run(2);
		Assert.Equal("ObjectOutside", lid.sortingLayerName);
		Assert.False(crate.rigidbody2D.isKinematic || crate.collider2D.isTrigger);

		BoxCollider2D pad = (BoxCollider2D)On(Toy("Pad", 4, 0, typeof(ChangeColliderSizeOnDrag))).collider2D;
		Host.Touch(Scene.Screen(pad.transform.position));
		Host.Step();
		// While touched, the pad's collider grows to 4 by 4 and becomes a trigger. After the lift
		// it is back to 1 by 1 and solid.
		Assert.True(pad.size == Vector2.one * 4 && pad.isTrigger);
		Host.Lift();
		Host.Run(2);
		Assert.True(pad.size == Vector2.one && !pad.isTrigger);

		GameObject sparks = Make("Sparks", 0, 0, typeof(ParticleSystem), typeof(ParticleSystemRenderer), typeof(SetParticleOrder));
		C<SetParticleOrder>(sparks).layerName = "UI";
		C<SetParticleOrder>(sparks).sortingOrder = 7;
		On(sparks);
		Host.Step();
		Assert.True(sparks.renderer.sortingLayerName == "UI" && sparks.renderer.sortingOrder == 7);

		GameObject shelf = On(Make("Shelf", 0, 0)), chair = On(Scene.Make("Chair", shelf, typeof(SpriteRenderer)));
		GameObject leg = On(Scene.Make("Leg", chair, typeof(SpriteRenderer)));
		chair.renderer.sortingOrder = 2;
		// Called with the chair's order at 2, this sets the chair to 5 and its leg to 3, on the
		// CharacterOutside layer.
		ZOrder.Instance.OrderInLayer(chair.transform, 1, "CharacterOutside", 3);
		Assert.Equal(new[] { 5, 3 }, new[] { chair.renderer.sortingOrder, leg.renderer.sortingOrder });
		Assert.Equal("CharacterOutside", leg.renderer.sortingLayerName);
		Assert.Equal(7, shelf.GetSortingLayerIDRecursive());
		// An object with no renderer in its hierarchy gives -1.
		Assert.Equal(-1, On(Make("Empty", 0, 0)).GetSortingLayerIDRecursive());
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void MaterialAndFpsDisplay()
	{
		Scene.New();
		GameObject hole = Make("Hole", 0, 0, typeof(SpriteRenderer), typeof(UpdateHole2));
		C<UpdateHole2>(hole).t = 1;
		On(hole);
		On(Make("Fps", 0, 0, typeof(ShowFps)));
		Host.RunSeconds(0.5f);
		Assert.Equal(0.55f, hole.renderer.material.GetFloat("_Ttime"), 3);
		// Both labels read 50 fps, the host's frame rate.
		Assert.Equal(new[] { "Current: 50 fps", "Min: 50 fps" }, Host.Labels);
		Host.RunSeconds(0.5f);
		Assert.Equal(0.1f, hole.renderer.material.GetFloat("_Ttime"), 3);
		Assert.Empty(Host.Errors);
	}
}
