/*
 * Builds every scene from code when the engine loads it by name. Register pairs each scene name
 * with a builder, and each builder creates GameObjects through the small helpers (Obj, Art, Text,
 * Item, Menu) and wires the game's scripts together by setting their public fields. Menu scenes
 * share the Frontend layout. World builds a nine-level select, and Level builds one playable level
 * from its GameLevel value, with vehicle, scoring mode and ring layout chosen from the name's
 * prefix.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's scenes laid out in code, as Unity's scene files would hold them: only the objects,
/// components and field values that the scripts look up or are handed. Art is a blank placeholder.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Must run before a scene is loaded by name, as Boot does. Level scenes are named by their
	/// enum value, and World passes those same names as sceneToLoad, so renaming a GameLevel value
	/// also renames its scene.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("Startup", Startup);
		Engine.AddScene("TitleScreen", TitleScreen);
		Engine.AddScene("CameraSelect", CameraSelect);
		Engine.AddScene("MainMenu", MainMenu);
		Engine.AddScene("Options", Options);
		Engine.AddScene("UnlockScreen", UnlockScreen);
		Engine.AddScene("Credits", Credits);
		Engine.AddScene("SkyCapture", SkyCapture);
		for (int world = 1; world <= 3; world++)
		{
			// The copy gives each lambda its own world number. A for loop has one variable shared
			// by all its passes, so capturing world directly would make every entry call World(4).
			int w = world;
			Engine.AddScene("World" + w, () => World(w));
		}
		// FreeFlight reuses the Micro3C layout with freeFlight set. That makes it score in points
		// and lay out no rings.
		Engine.AddScene("FreeFlight", () => Level(GameManager.GameLevel.Micro3C, true));
		for (int i = 0; i < (int)GameManager.GameLevel.NumLevels; i++)
		{
			GameManager.GameLevel level = (GameManager.GameLevel)i;
			// level is declared inside the loop body, so each lambda captures its own value.
			Engine.AddScene(level.ToString(), () => Level(level, false));
		}
	}

	// Building blocks

	static GameObject Obj(string name, Transform parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		// The parent is set before localPosition, so the position is taken relative to that
		// parent.
		go.transform.parent = parent;
		go.transform.localPosition = position;
		return go;
	}

	static GameObject Art(string name, Transform parent, Vector3 position)
	{
		GameObject go = Obj(name, parent, position);
		// Objects that would carry a model get an empty MeshRenderer and nothing else.
		go.AddComponent<MeshRenderer>();
		return go;
	}

	static TextMesh Text(string name, Transform parent, Vector3 position, string text)
	{
		TextMesh mesh = Obj(name, parent, position).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static AudioSource Playing(GameObject go)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		// Play is called at build time, so the source is already playing when its scripts start.
		// The source is returned so that MakeVehicle can hand the propeller's source to
		// MicroPlane.
		source.Play();
		return source;
	}

	static void Sounds()
	{
		// One object holds five separate AudioSources, one for each SoundEffectManager slot. Every
		// menu and level scene builds its own copy.
		GameObject go = Obj("SoundEffects", null, Vector3.zero);
		SoundEffectManager sounds = go.AddComponent<SoundEffectManager>();
		sounds._Collect = go.AddComponent<AudioSource>();
		sounds._Crash = go.AddComponent<AudioSource>();
		sounds._Select = go.AddComponent<AudioSource>();
		sounds._Back = go.AddComponent<AudioSource>();
		sounds._Accept = go.AddComponent<AudioSource>();
	}

	static Fader MakeFader(Transform parent)
	{
		// Sits 0.3 in front of its parent, which is a camera in every call here.
		return Art("Fader", parent, new Vector3(0, 0, 0.3f)).AddComponent<Fader>();
	}

	static void AddFrontendManager(Fader fader)
	{
		// The fader is passed in rather than made here, so Level can pass the one on its VR
		// camera.
		Obj("Frontend", null, Vector3.zero).AddComponent<FrontendManager>()._fade = fader;
	}

	/// <summary>
	/// What every menu scene holds: camera, fader, frontend manager, sounds and a copy of the music
	/// player, which restarts the kept one.
	/// </summary>
	static void Frontend(string back)
	{
		GameObject cam = Obj("Camera", null, new Vector3(0, 0, -10));
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		AddFrontendManager(MakeFader(cam.transform));
		Sounds();
		Playing(Obj("Music", null, Vector3.zero)).gameObject.AddComponent<MusicPlayer>();
		// Startup and TitleScreen pass null and get no BackButton. Every other menu names the
		// scene that Back returns to.
		if (back != null)
		{
			Obj("Back", null, Vector3.zero).AddComponent<BackButton>().PrevScreen = back;
		}
	}

	static T Item<T>(string label, string scene, int index) where T : MenuItemButton, new()
	{
		// Items are laid out three to a row, 4 apart, with each row 2 lower: index 4 lands at (4,
		// -2, 0). The label is a child, so it moves with the item.
		GameObject go = Art(label, null, new Vector3(4 * (index % 3), -2 * (index / 3), 0));
		Text("Label", go.transform, Vector3.zero, label);
		T item = go.AddComponent<T>();
		item.sceneToLoad = scene;
		return item;
	}

	static MenuItemButton Item(string label, string scene, int index)
	{
		return Item<MenuItemButton>(label, scene, index);
	}

	static MenuSelector Menu(Transform parent, params MenuItemButton[] items)
	{
		MenuSelector menu = Obj("Menu", parent, Vector3.zero).AddComponent<MenuSelector>();
		// The array order is the selection order handed to MenuSelector.
		menu._items = items;
		return menu;
	}

	static GameObject Hidden(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	// Front end

	static void Startup()
	{
		// Only Startup adds LoadSaveData. When another scene is the first one loaded, Boot loads
		// the progress itself.
		Obj("SaveData", null, Vector3.zero).AddComponent<LoadSaveData>();
		Frontend(null);
		Text("Logo", null, Vector3.zero, "Loading");
	}

	static void TitleScreen()
	{
		Frontend(null);
		MenuItemButton play = Item("Play", "MainMenu", 0);
		// Play normally loads MainMenu. With UseAltSceneIfNeeded set, it has CameraSelect as its
		// alternative.
		play.UseAltSceneIfNeeded = true;
		play.AltScene = "CameraSelect";
		Menu(null, play, Item("Options", "Options", 1));
		ShowControllerDialogue prompt = Obj("ControllerCheck", null, Vector3.zero).AddComponent<ShowControllerDialogue>();
		// The dialogue text starts hidden, and ShowControllerDialogue is given both it and the
		// Play object.
		prompt._Dialogue = Hidden(Text("ConnectController", null, Vector3.up, "Please connect a controller").gameObject);
		prompt._Play = play.gameObject;
		Obj("Cheat", null, Vector3.zero).AddComponent<Cheat>();
		Text("Title", null, new Vector3(0, 3, 0), "Flight").gameObject.AddComponent<AutoBounce>().bounceAngle = 10;
		Art("StarFloor", null, new Vector3(0, -5, 0)).AddComponent<MeshFilter>().gameObject.AddComponent<ParticleFloor>();
	}

	static void CameraSelect()
	{
		Frontend("TitleScreen");
		// All three choices lead to MainMenu. SelectCamera is handed the selector itself rather
		// than the items.
		MenuSelector menu = Menu(null, Item("First Person", "MainMenu", 0), Item("Third Person", "MainMenu", 1), Item("Toy Cam", "MainMenu", 2));
		Obj("CameraChoice", null, Vector3.zero).AddComponent<SelectCamera>()._selector = menu;
		Text("CameraName", null, Vector3.up, "").gameObject.AddComponent<ShowDefaultCamera>();
	}

	static void MainMenu()
	{
		Frontend("TitleScreen");
		// Sunny Bay, at index 0, gets no lock. Items 1 to 3 each get hidden lock art and an empty
		// lock text as children.
		MenuItemButton[] worlds = { Item("Sunny Bay", "World1", 0), Item("Snowy Peak", "World2", 1), Item("Rainy Plains", "World3", 2), Item("Free Flight", "FreeFlight", 3) };
		UnlockSystem locks = Obj("Locks", null, Vector3.zero).AddComponent<UnlockSystem>();
		locks._selector = Menu(null, worlds);
		locks.Item1 = worlds[1];
		locks.Item2 = worlds[2];
		locks.Item3 = worlds[3];
		locks.Lock1 = Hidden(Art("Lock", worlds[1].transform, -Vector3.forward));
		locks.Lock2 = Hidden(Art("Lock", worlds[2].transform, -Vector3.forward));
		locks.Lock3 = Hidden(Art("Lock", worlds[3].transform, -Vector3.forward));
		locks.Text1 = Text("LockText", worlds[1].transform, Vector3.down, "");
		locks.Text2 = Text("LockText", worlds[2].transform, Vector3.down, "");
		locks.Text3 = Text("LockText", worlds[3].transform, Vector3.down, "");
		Obj("Unlocks", null, Vector3.zero).AddComponent<EvaluateUnlock>();
		Obj("Save", null, Vector3.zero).AddComponent<SaveOnStart>();
		Obj("Selection", null, Vector3.zero).AddComponent<SelectionStore>();
	}

	/// <summary>
	/// A world's level select: its nine levels in rows of three, each with the wings of its grade.
	/// </summary>
	static void World(int world)
	{
		Frontend("MainMenu");
		MenuItemButton[] items = new MenuItemButton[9];
		for (int i = 0; i < 9; i++)
		{
			// Each world owns nine consecutive enum values: world 2 with i = 4 gives value 13. The
			// label and the scene name are both that value's name.
			GameManager.GameLevel level = (GameManager.GameLevel)((world - 1) * 9 + i);
			items[i] = Item(level.ToString(), level.ToString(), i);
			WingSystem wings = items[i].gameObject.AddComponent<WingSystem>();
			wings._Level = level;
			wings.Wing1 = Hidden(Art("Wing1", items[i].transform, new Vector3(-0.5f, 1, 0)));
			wings.Wing2 = Hidden(Art("Wing2", items[i].transform, new Vector3(0, 1, 0)));
			wings.Wing3 = Hidden(Art("Wing3", items[i].transform, new Vector3(0.5f, 1, 0)));
		}
		MenuSelector menu = Menu(null, items);
		menu.storeSelection = true;
		// A rowBase of 3 matches the three-per-row grid that Item lays out.
		menu.rowBase = 3;
	}

	static void Options()
	{
		Frontend("TitleScreen");
		// The Music item has no scene to load, and its ShowMusicStatus text hangs just below it.
		ToggleMusic music = Item<ToggleMusic>("Music", null, 0);
		Text("MusicStatus", music.transform, Vector3.down, "").gameObject.AddComponent<ShowMusicStatus>();
		Menu(null, music, Item("Camera", "CameraSelect", 1), Item<DeleteSavesButton>("Delete Saves", "TitleScreen", 2));
	}

	static void UnlockScreen()
	{
		Frontend("MainMenu");
		Text("Unlocked", null, Vector3.up, "").gameObject.AddComponent<ShowUnlockedLevel>();
		Obj("Save", null, Vector3.zero).AddComponent<SaveOnStart>();
		Menu(null, Item("Continue", "MainMenu", 0));
	}

	static void Credits()
	{
		Frontend("MainMenu");
		Text("Credits", null, Vector3.up, "Thanks for playing");
		Obj("Save", null, Vector3.zero).AddComponent<SaveOnStart>();
	}

	/// <summary>
	/// The sky capture: a camera that writes its cubemap's faces as PNG files on start.
	/// </summary>
	static void SkyCapture()
	{
		GameObject cam = Obj("SkyCamera", null, new Vector3(0, 50, 0));
		cam.AddComponent<Camera>();
		// The cubemap has 64-pixel faces in RGB24 with no mip maps. Boot creates
		// Application.dataPath/Tex/Skys before any scene loads.
		Cubemap sky = new Cubemap(64, TextureFormat.RGB24, false);
		sky.name = "Sky";
		cam.AddComponent<RenderToCube>().cubemap = sky;
	}

	// Levels

	static Rigidbody Body(GameObject go, float radius)
	{
		// Every body built here goes on the Player layer, the AI plane's included.
		go.layer = LayerMask.NameToLayer("Player");
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.radius = radius;
		return body;
	}

	static void Box(string name, string layer, Vector3 position, Vector3 size)
	{
		GameObject go = Art(name, null, position);
		go.layer = LayerMask.NameToLayer(layer);
		// Only the collider gets the size. The object itself is not scaled.
		go.AddComponent<BoxCollider>().size = size;
	}

	static Animation Clips(GameObject go, params string[] names)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach (string name in names)
		{
			anim.AddClip(name, 2);
		}
		return anim;
	}

	/// <summary>
	/// The vehicle of the level's kind, with its head marker and head model.
	/// </summary>
	static GameObject MakeVehicle(GameManager.GameLevel level, bool parasail)
	{
		// The enum name chooses the vehicle: names starting with Micro get a plane, Chopper a
		// helicopter, and anything else a person. parasail matters only in that last case.
		string kind = level.ToString();
		GameObject go = Art("Player", null, Vector3.zero);
		if (kind.StartsWith("Micro"))
		{
			// The ground's top is at y = 1, since it is a box of height 2 centred at 0. A 0.9
			// radius at 1.9 therefore rests the body on the ground.
			go.transform.position = new Vector3(0, 1.9f, 0);
			Body(go, 0.9f);
			MicroPlane plane = go.AddComponent<MicroPlane>();
			plane._PropSound = Playing(go);
			plane.saleRotPoint = Obj("ControlSurfaces", go.transform, Vector3.zero).transform;
			AutoRotate prop = Art("Propeller", go.transform, new Vector3(0, 0, 1)).AddComponent<AutoRotate>();
			prop.axis = Vector3.forward;
			prop.speed = 720;
			Clips(go, "Idle");
		}
		else if (kind.StartsWith("Chopper"))
		{
			go.transform.position = new Vector3(0, 1.9f, 0);
			Body(go, 0.9f);
			MiniChopper chopper = go.AddComponent<MiniChopper>();
			chopper.RSholder = Obj("RSholder", go.transform, Vector3.right).transform;
			chopper.LSholder = Obj("LSholder", go.transform, -Vector3.right).transform;
			chopper.RStick = Obj("RStick", chopper.RSholder, Vector3.zero).transform;
			chopper.LStick = Obj("LStick", chopper.LSholder, Vector3.zero).transform;
			AutoRotate rotor = Art("Rotor", go.transform, Vector3.up).AddComponent<AutoRotate>();
			rotor.axis = Vector3.up;
			rotor.speed = 1080;
			Clips(go, "ThrottleUD", "PitchUD", "RollLR");
		}
		else if (parasail)
		{
			// This is 50 behind and 19 above the boat's start at (0, 1, 20), at the end of the
			// tow.
			go.transform.position = new Vector3(0, 20, -30);
			Body(go, 0.5f).mass = 0.2f;
			Parasaler sailer = go.AddComponent<Parasaler>();
			// The chute rig starts hidden and carries its own LandChute clip.
			sailer.Rig = Hidden(Art("Chute", go.transform, new Vector3(0, 3, 0)));
			Clips(sailer.Rig, "LandChute");
			Clips(go, "Jump", "FreeFall", "Idle", "Land");
		}
		else
		{
			// The diver starts 300 up, the first corner of the fall line that Level lays rings
			// along.
			go.transform.position = new Vector3(0, 300, 0);
			Body(go, 0.5f);
			Skydiver diver = go.AddComponent<Skydiver>();
			diver.Rig = Hidden(Art("Chute", go.transform, new Vector3(0, 3, 0)));
			Clips(diver.Rig, "LandChute");
			Clips(go, "Jump", "FreeFall", "Idle", "Land");
		}
		// The head marker sits 0.2 ahead of the head model, at the same height.
		Obj("HeadPos", go.transform, new Vector3(0, 0.6f, 0.2f)).AddComponent<HeadPosMarker>();
		Art("Head", go.transform, new Vector3(0, 0.6f, 0)).AddComponent<HeadModelSwapper>();
		return go;
	}

	/// <summary>
	/// The camera rig: follow camera, VR camera with the HUD, pause menu, fader and the pre-game,
	/// results and crash screens.
	/// </summary>
	static GameObject CameraRig(bool points, out GameObject hud, out Fader fader)
	{
		// Returns the rig and hands out the HUD and the fader through out parameters. Level gives
		// the HUD to GameManager and the fader to the frontend manager.
		GameObject rig = Obj("CameraRig", null, Vector3.zero);
		FollowCam follow = rig.AddComponent<FollowCam>();
		GameObject cam = Obj("VRCamera", rig.transform, Vector3.zero);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<VRCamera>();
		cam.AddComponent<EarlyDepthCamera>().Mat = new Material();
		Playing(cam);
		cam.AddComponent<CameraWindSound>();
		// The fader hangs on the VR camera, so it covers that view.
		fader = MakeFader(cam.transform);

		hud = Obj("HUD", cam.transform, new Vector3(0, 0, 1));
		// points chooses PointsDisplay or TimeDisplay for both the HUD and the results screen.
		// Only the results copy has PostGame set.
		Score(hud.transform, points, false);
		GameObject bounds = Obj("Bounds", hud.transform, Vector3.up);
		bounds.AddComponent<BoundsControl>();
		Hidden(Text("Warning", bounds.transform, Vector3.zero, "Out of bounds! Turn back").gameObject);
		Art("Arrow", cam.transform, Vector3.forward).AddComponent<HUDArrow>();

		// The pre-game, results and crash screens all start hidden, 2 in front of the camera, and
		// FollowCam holds each one.
		GameObject pre = Hidden(Obj("PreGame", cam.transform, new Vector3(0, 0, 2)));
		follow._preGameScreen = pre.AddComponent<PreGameScreen>();
		Text("Prompt", pre.transform, Vector3.zero, "Release Fire1 to start").gameObject.AddComponent<FaceCamera>();

		GameObject post = Hidden(Obj("Results", cam.transform, new Vector3(0, 0, 2)));
		follow._postGameScreen = post.AddComponent<PostGameScreen>();
		Score(post.transform, points, true);

		GameObject crash = Hidden(Obj("Crash", cam.transform, new Vector3(0, 0, 2)));
		follow._crashScreen = crash.AddComponent<CrashScreen>();
		Text("Crashed", crash.transform, Vector3.up, "Crashed!");
		// On the crash screen, Retry restarts the current scene and Quit goes back to the previous
		// one (see Retry).
		Retry(crash.transform, Item("Retry", null, 0), Item("Quit", null, 1));

		// The pause menu hangs under the rig, not the camera, and its screen starts hidden.
		GameObject pauseMenu = Obj("Pause", rig.transform, Vector3.zero);
		PauseMenu pause = pauseMenu.AddComponent<PauseMenu>();
		pause._screen = Hidden(Obj("PauseScreen", pauseMenu.transform, new Vector3(0, 0, 2)));
		Text("Paused", pause._screen.transform, Vector3.up, "Paused");
		// Resume comes first, so Retry is the second-to-last item and restarts the level.
		Retry(pause._screen.transform, Item<MenuItemResume>("Resume", null, 0), Item("Retry", null, 1), Item("Quit", null, 2));

		Obj("Volume", null, Vector3.zero).AddComponent<OVRVolumeControl>();
		Obj("PlatformMenu", null, Vector3.zero).AddComponent<OVRPlatformMenu>();
		return rig;
	}

	static void Score(Transform parent, bool points, bool postGame)
	{
		GameObject go = Text("Score", parent, Vector3.zero, "").gameObject;
		if (points)
		{
			go.AddComponent<PointsDisplay>().PostGame = postGame;
		}
		else
		{
			go.AddComponent<TimeDisplay>().PostGame = postGame;
		}
	}

	/// <summary>
	/// A screen's menu: items after the first retry the level and quit to where it was started.
	/// </summary>
	static void Retry(Transform screen, params MenuItemButton[] items)
	{
		foreach (MenuItemButton item in items)
		{
			// Each item is moved under the screen and shifted one unit down, below the screen's
			// title text.
			item.transform.parent = screen;
			item.transform.localPosition += new Vector3(0, -1, 0);
		}
		// At least two items are needed. The second-to-last item restarts the current scene,
		// unless it is a MenuItemResume, which gets useCurrentScene false. The last item returns
		// to the previous scene.
		items[items.Length - 2].useCurrentScene = !(items[items.Length - 2] is MenuItemResume);
		items[items.Length - 1].usePrevScene = true;
		Menu(screen, items);
	}

	/// <summary>
	/// The boat's start and the nodes of its looping path.
	/// </summary>
	static readonly Vector3[] BoatPath = { new Vector3(0, 1, 20), new Vector3(0, 1, 400), new Vector3(200, 1, 500), new Vector3(200, 1, -50), new Vector3(0, 1, 0) };

	/// <summary>
	/// count points spread evenly along a line through the given corners, raised by lift: each in
	/// the middle of its share of the line.
	/// </summary>
	static Vector3[] Along(int count, Vector3 lift, params Vector3[] corners)
	{
		// Sums the leg lengths. A single corner gives 0.
		float length = 0;
		for (int i = 1; i < corners.Length; i++)
		{
			length += (corners[i] - corners[i - 1]).magnitude;
		}
		// A count of 0 gives an empty array, since the loop never runs.
		Vector3[] points = new Vector3[count];
		int leg = 1;
		// The first point starts half a share in. With corners (0,0,0), (10,0,0), (10,10,0) and a
		// count of 4, the line is 20 long, each share is 5, and the points fall at 2.5, 7.5, 12.5
		// and 17.5 along it.
		float along = length * 0.5f / count;
		for (int i = 0; i < count; i++)
		{
			float legLength;
			// Walks forward to the leg holding the distance and keeps the remainder. 12.5 passes
			// the first leg of 10 and becomes 2.5 on the second, giving (10, 2.5, 0); the next
			// point is then 7.5 on that leg. Zero-length legs are skipped.
			while (along > (legLength = (corners[leg] - corners[leg - 1]).magnitude))
			{
				along -= legLength;
				leg++;
			}
			points[i] = Vector3.Lerp(corners[leg - 1], corners[leg], along / legLength) + lift;
			along += length / count;
		}
		return points;
	}

	static void Rings(RingManager manager, Vector3[] positions)
	{
		foreach (Vector3 position in positions)
		{
			// Rings are made as children of the manager, and OrientRings runs only once all of
			// them exist.
			Art("Ring", manager.transform, position).AddComponent<Ring>();
		}
		manager.OrientRings();
	}

	/// <summary>
	/// A level: ground, landing zone, a hill beyond it, vehicle, camera rig, rings, sounds and the
	/// managers. Micro and chopper levels fly a ring course in order against the clock; skydive
	/// levels collect free rings on the way down, as many as the level's target; Skydive1B is the
	/// parasail behind the boat, with its rings along the tow; Micro1B has an AI plane chasing the
	/// player.
	/// </summary>
	static void Level(GameManager.GameLevel level, bool freeFlight)
	{
		string kind = level.ToString();
		// Only Skydive1B is the parasail level.
		bool parasail = level == GameManager.GameLevel.Skydive1B;
		// Skydive levels and free flight score points. Micro and chopper levels race the clock.
		bool points = kind.StartsWith("Skydive") || freeFlight;

		// The ground is a 20000-wide slab on the Water layer under the parasail and on Default
		// elsewhere.
		Box("Ground", parasail ? "Water" : "Default", Vector3.zero, new Vector3(20000, 2, 20000));
		// The landing zone lies down +z: 200 for the parasail, 350 for the other skydives and 800
		// for the course levels.
		Vector3 zone = new Vector3(0, 0, parasail ? 200 : (kind.StartsWith("Skydive") ? 350 : 800));
		// The landing pad is centred 0.1 higher, so its top at 1.1 stands just above the ground's
		// top at 1.
		Box("LandingZone", "LandingZone", zone + new Vector3(0, 0.1f, 0), new Vector3(60, 2, 60));
		// Seen from the landing the hill hides the sun; from the start the sun shows above it.
		Box("Hill", "Default", zone + new Vector3(0, 0, 400), new Vector3(200, 240, 100));
		LandingZone landing = Obj("Landing", null, zone).AddComponent<LandingZone>();
		GameObject player = MakeVehicle(level, parasail);

		GameObject rig = CameraRig(points, out GameObject hud, out Fader fader);
		GameObject finish = Obj("FinishView", null, zone + new Vector3(30, 20, -60));
		// The finish camera sits at an offset of (30, 20, -60) from the zone and looks at its
		// centre.
		finish.transform.rotation = Quaternion.LookRotation(zone - finish.transform.position);
		finish.AddComponent<FinishCamLocation>();

		GameManager manager = Obj("GameManager", null, Vector3.zero).AddComponent<GameManager>();
		// _Level is assigned before GetMaxPoints is called below for the ring count.
		manager._Level = level;
		manager.HUD = hud;
		AddFrontendManager(fader);
		Sounds();

		RingManager rings = Obj("Rings", null, Vector3.zero).AddComponent<RingManager>();
		rings._LandingZone = landing;
		rings._type = points ? RingManager.ScoreType.Points : RingManager.ScoreType.Time;
		if (parasail)
		{
			// Parasail rings follow the whole boat path, raised 31.
			Rings(rings, Along(manager.GetMaxPoints(), new Vector3(0, 31, 0), BoatPath));
		}
		else if (points && !freeFlight)
		{
			// The diver's fall line: the door, the chute opening after 4 s of free fall, the glide.
			Rings(rings, Along(manager.GetMaxPoints(), Vector3.zero, new Vector3(0, 300, 0), new Vector3(0, 220, 12), new Vector3(0, 170, 40), new Vector3(0, 150, 90), zone));
		}
		else if (!freeFlight)
		{
			// Course levels need every ring. They get four fixed rings, a marker that looks at the
			// rig, and a LandHere sign hidden 10 above the zone.
			rings.MustGetAll = true;
			Rings(rings, new[] { new Vector3(0, 10, 150), new Vector3(0, 20, 300), new Vector3(20, 20, 450), new Vector3(0, 10, 600) });
			Obj("Marker", null, Vector3.zero).AddComponent<RingMarker>().gameObject.AddComponent<LookAtCam>()._target = rig.transform;
			rings._LandingIndicator = Hidden(Art("LandHere", null, zone + new Vector3(0, 10, 0)));
			rings._LandingIndicator.AddComponent<FaceCamera>().RTUpdate = true;
		}

		if (parasail)
		{
			// Boat runs after MakeVehicle because it reads the player's Parasaler, which exists
			// only on the parasail level.
			Boat(player);
		}
		if (level == GameManager.GameLevel.Micro1B)
		{
			// The AI plane starts 40 to the side and 60 behind the plane's spawn, at the same
			// height.
			GameObject ai = Art("AIPlane", null, new Vector3(40, 1.9f, -60));
			Body(ai, 0.9f);
			ai.AddComponent<AirPlane>();
			ai.AddComponent<PlaneAI>()._Target = player.transform;
		}

		// The shadow sits at 1.05, just above the ground's top, and follows the player.
		Art("Shadow", null, new Vector3(0, 1.05f, 0)).AddComponent<CopyXZ>()._parent = player.transform;
		GameObject sun = Obj("Sun", null, new Vector3(0, 600, 3000));
		// The sun is turned to face the origin, and its flare is a child.
		sun.transform.rotation = Quaternion.LookRotation(-sun.transform.position);
		GameObject flare = Art("Flare", sun.transform, Vector3.zero);
		flare.AddComponent<CamFlare>();
		flare.AddComponent<MatchCameraOri>();
	}

	/// <summary>
	/// The tow boat on its looping path, and the rope drawn from its pivot to the sailer.
	/// </summary>
	static void Boat(GameObject player)
	{
		// The boat starts at BoatPath[0]. Nodes are made from index 1 on, so the start is not
		// repeated as a node.
		GameObject boat = Art("Boat", null, BoatPath[0]);
		GameObject pivot = Obj("RopePivot", boat.transform, new Vector3(0, 1, -2));
		pivot.AddComponent<RopePivot>();
		SplineFollower path = Obj("BoatPath", null, Vector3.zero).AddComponent<SplineFollower>();
		path.ObjectToMove = boat.transform;
		path.speed = 0.3f;
		path.EndLevelOnSplineLoop = true;
		for (int i = 1; i < BoatPath.Length; i++)
		{
			Obj("Node", path.transform, BoatPath[i]);
		}
		// The player must carry a Parasaler, or sailer is null here.
		Parasaler sailer = player.GetComponent<Parasaler>();
		sailer._SplineSystem = path;
		sailer.boat = pivot.transform;

		GameObject rope = Obj("Rope", null, Vector3.zero);
		RopeSystem ropeSystem = rope.AddComponent<RopeSystem>();
		ropeSystem._renderer = rope.AddComponent<SkinnedMeshRenderer>();
		ropeSystem.Obj1 = pivot.transform;
		ropeSystem.Obj2 = player.transform;
		// The five rope nodes all start at the rope's origin.
		ropeSystem.Node = new Transform[5];
		for (int i = 0; i < 5; i++)
		{
			ropeSystem.Node[i] = Obj("RopeNode", rope.transform, Vector3.zero).transform;
		}
	}
}
