// Clock, room light, season change, weather; and the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using TouchScript.Behaviors;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using O = UnityEngine.Object;

/// <summary>
/// The tests share GSeason.Instance. RoomLight puts IsNight back, and the season tests start from
/// whatever season is current.
/// </summary>
public class LightSeasonWeatherTests
{
	static GSeason G { get { return GSeason.Instance; } }

	// The hour is moved through the time zone, the one input of DateTime.Now a test can set.
	[Fact]
	public void NightFromHour()
	{
		// The current singleton is kept so that the finally block can write it back into the
		// private instance field after the instances made below.
		object g = G;
		try
		{
			foreach (int h in new[] { 7, 8, 19, 20 })
			{
				// The zone offset o that makes the local hour h, first in 0..23. For example, UTC
				// 10 and h 7 give ((-3) % 24 + 24) % 24 = 21.
				int o = ((h - DateTime.UtcNow.Hour) % 24 + 24) % 24;
				// Offsets above 14 are moved to -9..-1, so 21 becomes -3.
				if (o > 14) o -= 24;
				// Etc/GMT names invert the sign: o = -3 gives "Etc/GMT+3", which is UTC-3, so UTC
				// 10 reads 7.
				Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (o > 0 ? "-" : "+") + Math.Abs(o));
				// Clears the cached local zone so that DateTime.Now reads the new TZ.
				TimeZoneInfo.ClearCachedData();
				Assert.Equal(h, DateTime.Now.Hour);
				// The constructor is non-public. Hours 7 and 20 are expected to count as night,
				// and 8 and 19 as day.
				Assert.Equal(h == 7 || h == 20, ((GSeason)Activator.CreateInstance(typeof(GSeason), true)).IsNight);
			}
		}
		finally
		{
			Environment.SetEnvironmentVariable("TZ", null);
			TimeZoneInfo.ClearCachedData();
			Scene.Set(g, "instance", g);
		}
	}

	[Fact]
	public void SevenColoursOfEachSeason()
	{
		Scene.New();
		Launcher();
		// Each season holds seven Colors entries in the order of f, so season s starts at entry 7
		// * s.
		var x = XDocument.Load(Path.Combine(Host.ResourcesFolder, "SkyColors.xml")).Descendants("Colors")
			.Select(e => new Color((float)e.Element("r"), (float)e.Element("g"), (float)e.Element("b"), (float)e.Element("a")).ToString()).ToList();
		string[] f = { "SkyboxDay", "SkyboxNight", "LightByDay", "LightOutsideByNight", "objectWithoutLight", "characterWithoutLight", "HouseWithoutLight" };
		int s0 = (int)G.CurrentSeason;
		// k runs from 1 to 4, so every season is checked once and the last step, (s0 + 4) % 4,
		// comes back to s0.
		for (int k = 1; k <= 4; k++)
		{
			int s = (s0 + k) % 4;
			G.CurrentSeason = (GSeason.ESeason)s;
			for (int i = 0; i < 7; i++)
				Assert.Equal(x[7 * s + i], Scene.Get<Color>(G, f[i]).ToString());
		}
	}

	[Fact]
	public void TimeSwitchTogglesNight()
	{
		Camera cam = Scene.New();
		Launcher();
		var ground = new List<GameObject>();
		var lamps = new List<ChangeLight>();
		// Two blocks, each with a ground sprite and a house holding ten lamps.
		for (int b = 0; b < 2; b++)
		{
			GameObject block = Scene.Make("Block", null, typeof(NightByBlocks)), house = Kid("House", block);
			ground.Add(Kid("Ground", block, typeof(SpriteRenderer), typeof(blockTest)));
			for (int i = 0; i < 10; i++)
				lamps.Add(Lamp(house));
			block.SetActive(true);
		}
		for (int k = 0; k < 2; k++)
		{
			bool night = !G.IsNight;
			// A touch at a fixed screen point, which is expected to flip IsNight.
			Host.Touch(new Vector2(70, 695));
			Host.Step();
			Host.Lift();
			Host.RunSeconds(1.1f);
			Assert.Equal(night, G.IsNight);
			Assert.Equal((night ? G.SkyboxNight : G.SkyboxDay).ToString(), cam.backgroundColor.ToString());
			foreach (GameObject g in ground)
				Is(night ? G.LightOutsideByNight : G.LightByDay, g);
			foreach (ChangeLight l in lamps)
				Assert.Equal(l.LightSt == ChangeLight.EMouvement.TurnOn, l.LampLight.activeSelf);
			int on = lamps.Count(l => l.LampLight.activeSelf);
			// At night some but not all of the 20 lamps are expected on. By day none are.
			Assert.True(night ? on > 0 && on < lamps.Count : on == 0);
		}
	}

	[Fact]
	public void RoomLight()
	{
		Scene.New();
		Launcher();
		bool n0 = G.IsNight;
		// Night is forced for the test and set back to n0 at the end.
		G.IsNight = true;
		GameObject house = Scene.Make("House", null, typeof(inside_outsideDetector)), wall = Kid("Wall", house, typeof(SpriteRenderer));
		GameObject fridge = Kid("Fridge", wall, typeof(SpriteRenderer));
		Trigger(house, 6);
		Trigger(Kid("Room", house, typeof(LightDetector)), 6);
		ChangeLight sw = Lamp(house);
		At(sw.gameObject, 5, 0);
		// The switch stays in OffToOn for this 0.5 s before reaching TurnOn.
		sw.smoothTime = 0.5f;
		sw.roomsObjects.Add(wall);
		sw.rangementAlwaysWithLight.Add(fridge);
		house.SetActive(true);
		GameObject cup = Scene.Box("Cup", Vector3.right, 0.5f, typeof(ObjectAttach), typeof(Rigidbody2D), typeof(SpriteRenderer));
		GameObject pango = Scene.Box("Pango", Vector3.left, 1, typeof(ObjectAttach), typeof(Rigidbody2D), typeof(SpriteRenderer));
		GameObject hat = Kid("Hat", pango, typeof(SpriteRenderer));
		cup.layer = 14;
		pango.tag = "Player";
		Host.Run(3);
		// In the dark house, the cup is expected to get objectWithoutLight, and the Player-tagged
		// Pango and its Hat child characterWithoutLight.
		Is(G.objectWithoutLight, cup);
		Is(G.characterWithoutLight, pango);
		Is(G.characterWithoutLight, hat);

		Scene.Tap(sw.gameObject);
		Assert.Equal(ChangeLight.EMouvement.OffToOn, sw.LightSt);
		// Halfway through the change, the wall is expected to show neither end colour.
		Assert.DoesNotContain(wall.renderer.sharedMaterial.color.ToString(), new[] { G.LightByDay.ToString(), G.HouseWithoutLight.ToString() });
		Host.RunSeconds(0.5f);
		Assert.Equal(ChangeLight.EMouvement.TurnOn, sw.LightSt);
		Assert.True(sw.LampLight.activeSelf);
		Is(G.LightByDay, wall);
		Is(G.LightByDay, cup);

		Scene.Tap(sw.gameObject);
		Host.RunSeconds(0.5f);
		Assert.Equal(ChangeLight.EMouvement.TurnOff, sw.LightSt);
		Assert.False(sw.LampLight.activeSelf);
		Is(G.HouseWithoutLight, wall);
		// The fridge is listed in rangementAlwaysWithLight, so it keeps LightByDay with the lamp
		// off.
		Is(G.LightByDay, fridge);
		Is(G.objectWithoutLight, cup);

		// The cup is moved out of the house, where it is expected to take the day light.
		At(cup, 10, 0);
		Host.Run(2);
		Is(G.LightByDay, cup);
		G.IsNight = n0;
	}

	[Fact]
	public void SeasonChange()
	{
		Scene.New();
		Launcher();
		GameObject tr = Scene.Make("Transition", Camera.main.gameObject, typeof(MeshRenderer), typeof(SeasonSwitchTransition));
		tr.SetActive(true);
		int s0 = (int)G.CurrentSeason;
		GameObject block = Scene.Make("Block", null, typeof(NightByBlocks)), tree = Kid("Tree", block);
		GameObject man = Kid("Snowman", block, typeof(SpriteRenderer), typeof(AudioSource));
		SeasonSwitch st = tree.AddComponent<SeasonSwitch>(), sm = man.AddComponent<SeasonSwitch>();
		st.seasonEffect = new EffectBySeason[4];
		sm.seasonEffect = new EffectBySeason[4];
		var pics = new Sprite[4];
		for (int i = 0; i < 4; i++)
		{
			pics[i] = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
			// The tree has one child per season. Only the one for the current season is expected
			// to be active.
			st.seasonEffect[i] = new EffectBySeason { switchGameObject = Kid("Tree" + i, tree) };
			// The snowman changes colour, sprite and sound each season and is disabled in season
			// s0 + 1, so it is inactive only for k = 1.
			sm.seasonEffect[i] = new EffectBySeason { pNewGameObject = true, isEnable = i != (s0 + 1) % 4, switchColor = true, pNewColor = new Color(i / 4f, 1, 1), switchSprite = true, pNewSprite = pics[i], pNewSound = true, switchAudio = AudioClip.Create("S", 1, 1, 44100, false, false) };
		}
		// The bench sits on the tree child of the current season. After each switch, neither seat
		// is expected to hold a character, and both characters are expected to be back under
		// block.
		CharacterInteraction bench = Bench(st.seasonEffect[s0].switchGameObject, 0);
		CharacterInteraction sofa = Bench(man, 3);
		CharacterAnimationManager pango = Char("Pango", block, 0), lapin = Char("Lapin", block, 3);
		block.SetActive(true);
		GameObject ui = Scene.Make("SeasonButton", null, typeof(Button));
		SeasonSwitchImage img = ui.AddComponent<SeasonSwitchImage>();
		img._sprite = pics;
		img.pDest = new[] { Kid("A", ui, typeof(Image)).GetComponent<Image>(), Kid("B", ui, typeof(Image)).GetComponent<Image>() };
		ui.SetActive(true);
		Host.RunSeconds(1);
		Assert.True(bench.IsContainingChar && sofa.IsContainingChar);

		for (int k = 1; k <= 4; k++)
		{
			// After 0.3 s the season has moved on, the button is disabled and the images show the
			// new sprite. 0.5 s later the button is enabled again.
			tr.GetComponent<SeasonSwitchTransition>().PrepareTransition();
			img.SwitchImage();
			Host.RunSeconds(0.3f);
			int s = (s0 + k) % 4;
			Assert.Equal(s, (int)G.CurrentSeason);
			Assert.False(ui.GetComponent<Button>().enabled);
			Assert.All(img.pDest, d => Assert.Same(pics[s], d.sprite));
			Host.RunSeconds(0.5f);
			Assert.True(ui.GetComponent<Button>().enabled);
			for (int i = 0; i < 4; i++)
				Assert.Equal(i == s, st.seasonEffect[i].switchGameObject.activeSelf);
			Assert.Equal(k != 1, man.activeSelf);
			SpriteRenderer r = man.GetComponent<SpriteRenderer>();
			Assert.Equal(sm.seasonEffect[s].pNewColor, r.color);
			Assert.Same(pics[s], r.sprite);
			Assert.Same(sm.seasonEffect[s].switchAudio, man.audio.clip);
			Assert.False(bench.IsContainingChar || sofa.IsContainingChar);
			Assert.Same(block.transform, pango.transform.parent);
			Assert.Same(block.transform, lapin.transform.parent);
		}
	}

	[Fact]
	public void Weather()
	{
		Scene.New();
		Launcher();
		GameObject block = Scene.Make("Block", null, typeof(NightByBlocks));
		CharacterAnimationManager pango = Char("Pango", block, -4), lapin = Char("Lapin", block, 4);
		// A bench at x 4 seats Lapin, which snow is later expected to leave sitting.
		Bench(block, 4);
		GameObject stick = At(Kid("Stick", block, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ObjectAttach), typeof(blockTest)), -4, 2);
		GameObject veg = Host.MakePrefab("Carrot");
		foreach (Type t in new[] { typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ObjectAttach), typeof(OrderMe), typeof(Transformer2D), typeof(AudioSource), typeof(PanGesture) })
			veg.AddComponent(t);
		veg.tag = "RangeableSmall";
		GameObject seed = At(Kid("Seed", block, typeof(SpriteRenderer), typeof(AudioSource), typeof(AudioBank), typeof(VegetablePoper)), -7, -3);
		Trigger(seed, 1);
		seed.tag = "Furniture";
		VegetablePoper poper = seed.GetComponent<VegetablePoper>();
		// Private fields are set by name. The 100 s growth delays show that rain makes the
		// vegetable at once.
		Set(poper, "vegetableFinal", veg, "disableAfterPop", new GameObject[0], "vegetableLayer", "ObjectOutside", "delayFromNothingToSeed", 0.5f,
			"delayFromSeedToVegetableWithoutWater", 100f, "delayFromSeedToVegetableWithWater", 100f);
		block.SetActive(true);
		// A snow drop moved to (0, -4) is expected to leave a Deposit within 1 unit of this roof.
		GameObject roof = Scene.Box("Roof", new Vector3(0, -4, 0), 1);
		WeatherEffectEmitter snow = Emitter(typeof(WeatherEffectSnow), 0);
		Emitter(typeof(WeatherEffectRain), -7);
		Host.Run(2);
		pango.EquipStuff(stick);

		// Delay, then drops at the frequency from a ring of reserveQuantity drops.
		Host.RunSeconds(0.85f);
		var seen = new HashSet<WeatherEffectSnow>();
		// No drop before the 1 s delay. Then 100 frames at a frequency of 10 give between 10 and
		// 40 drops.
		Assert.Equal(0, Catch(seen, 1));
		Assert.InRange(Catch(seen, 100), 10, 40);
		// Only four distinct drops appear, because the reserve of four is reused.
		Assert.Equal(4, seen.Count);
		// A touch stops it, the next starts it again.
		GameObject shape = snow.transform.Find("Shape").gameObject;
		Scene.Tap(shape);
		Assert.False(snow.transform.Find("Fx").particleSystem.enableEmission);
		Assert.Equal(0, Catch(seen, 50));
		Scene.Tap(shape);
		Assert.True(snow.transform.Find("Fx").particleSystem.enableEmission);
		Assert.InRange(Catch(seen, 50), 3, 20);

		// Snow: a deposit where it lands, a character frozen unless it is in an interaction.
		Hit<WeatherEffectSnow>(0, -4);
		// Instantiate names the copy of the Deposit prefab with "(Clone)".
		GameObject dep = GameObject.Find("Deposit(Clone)");
		Assert.True(Vector3.Distance(dep.transform.position, roof.transform.position) < 1);
		// Snow on Pango is expected to play Iced_Cold and drop the stick back under block.
		Hit<WeatherEffectSnow>(-4, 0);
		Assert.True(pango.animator.GetCurrentAnimatorStateInfo(0).IsName("Iced_Cold"));
		Assert.Equal("", pango.GetEquipementName());
		Assert.Same(block.transform, stick.transform.parent);
		Hit<WeatherEffectSnow>(4, 0);
		Assert.True(lapin.animator.GetCurrentAnimatorStateInfo(0).IsName("Sit"));

		// Rain on a seed: the vegetable comes at once.
		poper.Release(poper.GetObject(0));
		Host.RunSeconds(0.6f);
		Assert.Null(poper.GetObject(0));
		Hit<WeatherEffectRain>(-7, -3);
		Assert.NotNull(poper.GetObject(0));
		// Any other trigger uses up the drop too.
		Scene.Box("Pond", new Vector3(7, 3, 0), 1).collider2D.isTrigger = true;
		// A drop that lands in any trigger is deactivated.
		Assert.False(Hit<WeatherEffectRain>(7, 3).gameObject.activeSelf);
	}

	static void Launcher()
	{
		// CoroutineLauncher and TimeSwitch, which the light and season tests need.
		Scene.Make("Launcher", null, typeof(CoroutineLauncher), typeof(TimeSwitch)).SetActive(true);
	}

	static GameObject Kid(string n, GameObject p, params Type[] t)
	{
		GameObject g = Scene.Make(n, p, t);
		g.SetActive(true);
		return g;
	}

	static GameObject At(GameObject g, float x, float y)
	{
		g.transform.position = new Vector3(x, y, 0);
		return g;
	}

	static void Trigger(GameObject g, float s)
	{
		BoxCollider2D c = g.AddComponent<BoxCollider2D>();
		c.size = new Vector2(s, s);
		c.isTrigger = true;
	}

	static void Set(object o, params object[] kv)
	{
		// Takes name and value pairs. An odd count throws at kv[i + 1].
		for (int i = 0; i < kv.Length; i += 2)
			Scene.Set(o, (string)kv[i], kv[i + 1]);
	}

	static void Is(Color c, GameObject g)
	{
		Assert.Equal(c.ToString(), g.renderer.sharedMaterial.color.ToString());
	}

	static ChangeLight Lamp(GameObject house)
	{
		// The BoxCollider2D lets Scene.Tap hit the switch. The Lamp child is what the tests check
		// with activeSelf.
		ChangeLight l = Kid("Switch", house, typeof(BoxCollider2D)).AddComponent<ChangeLight>();
		l.LampLight = Kid("Lamp", l.gameObject);
		l.roomsObjects = new List<GameObject>();
		l.rangementAlwaysWithLight = new List<GameObject>();
		return l;
	}

	static CharacterInteraction Bench(GameObject p, float x)
	{
		GameObject b = At(Kid("Bench", p, typeof(BoxCollider2D)), x, 0);
		b.tag = "Furniture";
		CharacterInteraction ci = b.AddComponent<CharacterInteraction>();
		ci.positionOfEvent = b.transform;
		ci.animationName = "Sit";
		ci.stuffNeeded = "";
		return ci;
	}

	// A character as its prefab is made: RefHat, RefCarry (child 1), the furniture trigger.
	static CharacterAnimationManager Char(string n, GameObject block, float x)
	{
		GameObject c = Scene.Make(n, block, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(PressGesture), typeof(ReleaseGesture),
			typeof(PanGesture), typeof(ObjectAttach), typeof(OrderMe), typeof(blockTest), typeof(CharacterAnimationManager));
		CharacterAnimationManager m = c.GetComponent<CharacterAnimationManager>();
		m.RefHat = Kid("Hat", c, typeof(SpriteRenderer));
		m.RefCarry = Kid("Carry", c, typeof(SpriteRenderer));
		// The Heart trigger is size 1.
		Trigger(Kid("Heart", c, typeof(TriggerBackFromPlayer)), 1);
		c.tag = "Player";
		c.layer = 8;
		At(c, x, 0).SetActive(true);
		return m;
	}

	// A cloud (Sky > Cloud > emitter) touched on its Shape, with its particle Fx.
	static WeatherEffectEmitter Emitter(Type drop, float x)
	{
		// Each call makes its own prefabs, so snow and rain never share a drop model.
		GameObject model = Host.MakePrefab("Drop"), flore = Host.MakePrefab("Deposit");
		model.AddComponent(drop);
		model.AddComponent<Rigidbody2D>();
		model.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
		flore.AddComponent<SpriteRenderer>();
		GameObject sky = Scene.Make("Sky", null), e = Kid("Emitter", Kid("Cloud", sky), typeof(WeatherEffectEmitter));
		At(Kid("Shape", e, typeof(BoxCollider2D)), 0, 0.8f);
		WeatherEffectEmitter w = e.GetComponent<WeatherEffectEmitter>();
		Set(w, "frequencie", 10f, "reserveQuantity", 4, "model", model, "modelFlore", flore, "delay", 1f, "FxEmmiter", Kid("Fx", e, typeof(ParticleSystem)));
		At(sky, x, 4).SetActive(true);
		return w;
	}

	// Drops that appeared in these frames, taken away as if they had landed.
	static int Catch(HashSet<WeatherEffectSnow> seen, int frames)
	{
		int n = 0;
		for (int i = 0; i < frames; i++)
		{
			Host.Step();
			foreach (WeatherEffectSnow f in O.FindObjectsOfType<WeatherEffectSnow>())
			{
				// Each drop found is counted and deactivated. A drop is counted again only once
				// the emitter sends it out again.
				n++;
				seen.Add(f);
				f.gameObject.SetActive(false);
			}
		}
		return n;
	}

	// The next drop falls on that point.
	static T Hit<T>(float x, float y) where T : WeatherEffect
	{
		T d;
		// Steps frames until a drop of type T exists.
		while ((d = O.FindObjectOfType<T>()) == null)
			Host.Step();
		At(d.gameObject, x, y);
		// One frame at the new point, so that the drop's collision happens there.
		Host.Step();
		return d;
	}
}
