// Builds what the game's two scene files held: "Loading" (scene 0) and "Main", with every object,
// component and value the scripts reference, in plain form (placeholder art: named blank
// textures, sprites and clips). Texts come from the language files through their line numbers.
// Components are created in the order the scripts need: TimeCont, Purchaser, Cont, PC, Player,
// then the rest.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Builds the game's two scenes in code: Register hands Host one builder method per scene name, and
/// each builder creates objects through small helpers that make a named object at a local position,
/// with an optional parent, and attach a single component or data record. MainScene first makes the
/// core objects and attaches the main scripts, then fills Cont, Player, PC and the rest field by
/// field, and ends by hiding the objects that start unseen. Many records point at one another by
/// array position (event numbers, action numbers, product answer pairs), so reordering any of these
/// arrays changes what those numbers reach.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Program compares Application.loadedLevelName with the literal "Main", so the name given here
	/// and that string have to stay the same.
	/// </summary>
	public static void Register()
	{
		Host.AddScene("Loading", LoadingScene);
		Host.AddScene("Main", MainScene);
	}

	/// <summary>
	/// The position is set as localPosition after construction, so a child's coordinates are
	/// offsets from its parent. For example, Shown("Curtain", 0, 0, -0.1f, windowObject) puts the
	/// curtain 0.1 back on z from the window's own origin.
	/// </summary>
	static GameObject Make(string name, float x, float y, float z, GameObject parent = null)
	{
		GameObject g = new GameObject(name, parent != null ? parent.transform : null);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	// An object a person sees, showing a blank texture of that name.
	static GameObject Shown(string name, float x, float y, float z, GameObject parent = null)
	{
		GameObject g = Make(name, x, y, z, parent);
		// The texture carries the object's name, and that is the name Program.Screen prints as
		// "texture NAME" for an enabled renderer whose main texture is set.
		g.AddComponent<MeshRenderer>().material.SetTexture("_MainTex", new Texture(name));
		return g;
	}

	static SpriteRenderer Sprite(string name, float x, float y, float z, GameObject parent = null)
	{
		// The sprite carries the object's name too. Callers that later set the sprite to null
		// (figure slots, InHand) make Screen print "sprite none" for that object.
		SpriteRenderer s = Make(name, x, y, z, parent).AddComponent<SpriteRenderer>();
		s.sprite = new Sprite(name);
		return s;
	}

	/// <summary>
	/// This also overwrites the object's tag. PlayerBypass gets a trigger box tagged "Untagged",
	/// and the cat gets a trigger box tagged "Click".
	/// </summary>
	static void Box(GameObject g, float sx, float sy, float sz, string tag, bool trigger = false)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(sx, sy, sz);
		b.isTrigger = trigger;
		g.tag = tag;
	}

	/// <summary>
	/// Consumers read these arrays by position. In c.pillowTex, for example, the four front
	/// textures sit at 0 to 3 and each one's "_back" texture sits four places later.
	/// </summary>
	static Texture[] Textures(params string[] names) { return Array.ConvertAll(names, n => new Texture(n)); }

	static AnimationClip[] Clips(params string[] names) { return Array.ConvertAll(names, n => new AnimationClip(n)); }

	/// <summary>
	/// Returns the Light component, not its object. Fields that need the object, such as
	/// lTurn.lightObj and the lamps' ib, take .gameObject from it.
	/// </summary>
	static Light Lamp(string name, float x, float y, float z, bool on, GameObject parent = null)
	{
		Light l = Make(name, x, y, z, parent).AddComponent<Light>();
		l.enabled = on;
		return l;
	}

	/// <summary>
	/// A non-zero answerNum also sets the answer text to "-", and an answerNum of zero leaves it
	/// empty. Example: Answer(152, "LoanYes", 0, 153, 500) gives nameNum 152, messageNum 0,
	/// answerNum 153, answer "-", money 500 and minusMoodPercent 0.
	/// </summary>
	static ChildEvent Answer(int nameNum, string message, int messageNum = 0, int answerNum = 0, int money = 0, int mood = 0)
	{
		ChildEvent a = new ChildEvent();
		a.nameNum = nameNum;
		a.message = message;
		a.messageNum = messageNum;
		a.answerNum = answerNum;
		a.answer = answerNum != 0 ? "-" : "";
		a.money = money;
		a.minusMoodPercent = mood;
		return a;
	}

	/// <summary>
	/// Stands for Answer(10, "ResetText", 1). It is the closing answer appended to many action
	/// events.
	/// </summary>
	static ChildEvent Close() { return Answer(10, "ResetText", 1); }

	/// <summary>
	/// bigButton comes out true only for three or more answers. The daily events built later have
	/// it forced back to false in a loop.
	/// </summary>
	static T Event<T>(int nameNum, int textNum, params ChildEvent[] answers) where T : MainEvent, new()
	{
		T e = new T();
		e.nameNum = nameNum;
		e.textNum = textNum;
		e.answer = answers;
		e.bigButton = answers.Length > 2;
		return e;
	}

	static ActionEvents Named(MainEvent e)
	{
		ActionEvents a = new ActionEvents();
		a.@event = e;
		return a;
	}

	/// <summary>
	/// textNum is always nameNum + 1 here. Events 13 and 15 get their textNum replaced after
	/// creation (179 becomes 182, 191 becomes 194).
	/// </summary>
	static MainEventWithConditions Daily(int nameNum, bool door, params ChildEvent[] answers)
	{
		MainEventWithConditions e = Event<MainEventWithConditions>(nameNum, nameNum + 1, answers);
		e.door = door;
		return e;
	}

	/// <summary>
	/// messageNum defaults to -1 here, unlike Answer's 0, so menu and action entries that pass no
	/// number carry -1.
	/// </summary>
	static T Entry<T>(int nameNum, string message, GameObject controller, int messageNum = -1) where T : Action, new()
	{
		T a = new T();
		a.nameNum = nameNum;
		a.message = message;
		a.messageNum = messageNum;
		a.controller = controller;
		return a;
	}

	/// <summary>
	/// Entry's -1 messageNum stays in place. disableAction defaults to true, and the calls that
	/// pass false keep it off.
	/// </summary>
	static T Act<T>(int nameNum, int aboutNum, string message, GameObject controller, int num = 0, bool disable = true) where T : ObjectAction, new()
	{
		T a = Entry<T>(nameNum, message, controller);
		a.aboutNum = aboutNum;
		a.num = num;
		a.disableAction = disable;
		return a;
	}

	/// <summary>
	/// A branch has no message and no controller, carries its choices in actions with nextSelect 1,
	/// and never has disableAction set.
	/// </summary>
	static MainActions Branch(int nameNum, params ChildAction[] actions)
	{
		MainActions a = Act<MainActions>(nameNum, 0, "", null, 0, false);
		a.nextSelect = 1;
		a.actions = actions;
		return a;
	}

	/// <summary>
	/// Each call adds a fresh ClickObject. go and actionNum come straight from the caller, and the
	/// other fields are set by the caller afterwards.
	/// </summary>
	static ClickObject Clicks(GameObject g, Cont c, bool go, int actionNum = 0)
	{
		ClickObject co = g.AddComponent<ClickObject>();
		co.c = c;
		co.go = go;
		co.actionNum = actionNum;
		return co;
	}

	/// <summary>
	/// Every setting gets minDist 0.2. Only the bed setting passes a shift of -1, and guiY becomes
	/// guiCurrect's y with x at 0.
	/// </summary>
	static PlayerSetting Setting(string name, GameObject group, Vector3 staticPos, float shift, float guiY, params string[] clips)
	{
		PlayerSetting s = new PlayerSetting();
		s.name = name;
		s.anim = Clips(clips);
		s.spriteGroup = group;
		s.staticPos = staticPos;
		s.minDist = 0.2f;
		s.coofGShift = shift;
		s.guiCurrect = new Vector2(0, guiY);
		return s;
	}

	static ShopItem Item(int nameNum, int aboutNum, int price, string tex)
	{
		ShopItem s = new ShopItem();
		s.nameNum = nameNum;
		s.aboutNum = aboutNum;
		s.price = price;
		s.tex = new Texture(tex);
		return s;
	}

	/// <summary>
	/// leadTime is set per group, not per item; for example, all four pillows share 43200.
	/// </summary>
	static MainItem Group(int nameNum, string tex, float leadTime, params ShopItem[] items)
	{
		MainItem m = new MainItem();
		m.nameNum = nameNum;
		m.tex = new Texture(tex);
		m.leadTime = leadTime;
		m.item = items;
		return m;
	}

	/// <summary>
	/// The camera has the same position as Main's camera. Loading copies Program.server when the
	/// scene is built, and Program reads --server from its arguments before calling Start.
	/// </summary>
	static void LoadingScene()
	{
		// AddComponent returns the Camera, so .gameObject is used to get back to the object and
		// set its tag.
		Make("Main Camera", 0, 1.5f, -12.95f).AddComponent<Camera>().gameObject.tag = "MainCamera";
		Make("Localization", 0, 0, 0).AddComponent<Localization>().folder = "Language";
		Loading l = Make("Loading", 0, 0, 0).AddComponent<Loading>();
		l.lText = Make("LoadingText", 0, 1.5f, -10).AddComponent<TextMesh>();
		l.lText.text = "Loading";
		l.saves = new[] { "pl", "date", "assembly-info" };
		l.server = Program.server;
	}

	static void MainScene()
	{
		// The objects first, then their scripts in the order the scripts need.
		GameObject camera = Make("Main Camera", 0, 1.5f, -12.95f);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject time = Make("Time", 0, 0, 0);
		GameObject control = Make("Controller", 0, 0, 0);
		GameObject room = Make("Room", 0, 0, 0);
		GameObject pcObject = Shown("PC", -3, 0.5f, -4.2f, room);
		Box(pcObject, 1.5f, 1.5f, 1, "Click");
		GameObject playerObject = Make("Player", 0, 0.97f, -5);
		Box(playerObject, 1, 2, 1, "Player");

		// TimeCont is the first script attached and gets a five-element time array, all zeros.
		time.AddComponent<TimeCont>().time = new int[5];
		Purchaser purchaser = control.AddComponent<Purchaser>();
		// Purchaser, Cont and later EventsCont all live on the Controller object, which the action
		// records also pass as their controller.
		Cont c = control.AddComponent<Cont>();
		PC pc = pcObject.AddComponent<PC>();
		// The PC's ClickObject is added right after PC, with go true and actionNum 2. Its menu,
		// labels and GUI offsets are filled in further down, once the actions exist.
		ClickObject pcCo = Clicks(pcObject, c, true, 2);
		Player player = playerObject.AddComponent<Player>();
		EventsCont events = control.AddComponent<EventsCont>();
		CameraCont cameraCont = camera.AddComponent<CameraCont>();

		// Cont
		c.cTime = -1;
		c.server = Program.server;
		c.helpText = new[] { "", "" };
		c.player = player;
		c.pc = pc;
		c.data = new GameData();
		// Three state values line up with the three player needs built further down.
		c.data.states = new float[3];
		c.data.money = 200;
		// Positions in this list are what Cont reads, so a new texture belongs at the end.
		c.guiTex = Textures("bar", "arrow_left", "arrow_right", "fast_drain", "select_right", "select_left", "action", "order", "snow", "knock", "loan", "window_summer", "window_winter", "clouds", "window", "money", "x2");
		c.fonts = new[] { new Font("Main"), new Font("German"), new Font("Japanese") };
		c.skin = new GUISkin();
		c.skinTr = new GUISkin();
		c.orientations = new[] { ScreenOrientation.AutoRotation, ScreenOrientation.Portrait, ScreenOrientation.LandscapeLeft };
		c.a = control.AddComponent<AudioSource>();
		c.whatsNew = "Что нового:{0}- синхронизация сохранений{0}- кофемашина";
		c.defaultOption = new[] { Answer(3, "ResetText", 1) };
		// Reflections and PlainFloor sit at the same spot under the room, one per graphics list.
		c.highLevelGraphics = new[] { Shown("Reflections", 0, -0.99f, -5, room) };
		c.otherLevelGraphics = new[] { Shown("PlainFloor", 0, -0.99f, -5, room) };

		Times day = new Times();
		day.name = "Day";
		// Each Times entry pairs its lights with an intensity range of the same length; both have
		// one element here.
		day.lights = new[] { Lamp("Sun", -2, 4, 0, true) };
		day.intensity = new[] { new Vector2(0.3f, 1.2f) };
		day.hours = new Vector2(9, 16);
		day.dirLight = new Color(0.9f, 0.9f, 0.85f);
		day.objs = new[] { Shown("DaySky", 0, 2, 0, room) };
		day.winMaterial = new Material("window_day");
		day.guiColor = Color.white;
		Times night = new Times();
		night.name = "Night";
		night.lights = new[] { Lamp("Moon", -2, 4, 0, true) };
		night.intensity = new[] { new Vector2(0.1f, 0.3f) };
		night.hours = new Vector2(9, 16);
		night.dirLight = new Color(0.2f, 0.2f, 0.35f);
		night.objs = new[] { Shown("Stars", 0, 2, 0, room) };
		night.winMaterial = new Material("window_night");
		night.guiColor = new Color(0.6f, 0.6f, 0.8f);
		c.times = new[] { day, night };

		// The room
		GameObject floor = Shown("Floor", 0, -1, -5, room);
		Box(floor, 10, 0.1f, 6, "Click");
		// The floor is a 10 by 6 Click box whose ClickObject is marked plane, with go true and no
		// action number.
		Clicks(floor, c, true).plane = true;

		GameObject windowObject = Shown("Window", -1, 1.5f, -2.5f, room);
		Box(windowObject, 1.5f, 1.5f, 0.2f, "Click");
		// The window's script and its ClickObject both refer back to Cont. Its glass and clouds
		// hang off the window at z offsets 0.05 and 0.1, and Cont keeps their renderers.
		window w = windowObject.AddComponent<window>();
		w.curtain = Shown("Curtain", 0, 0, -0.1f, windowObject).transform;
		w.closeWindowColor = new Color(0.45f, 0.45f, 0.5f);
		w.co = Clicks(windowObject, c, false);
		w.c = c;
		c.windowRenderer = Shown("Glass", 0, 0, 0.05f, windowObject).GetComponent<Renderer>();
		c.cloud = Shown("Clouds", 0, 0, 0.1f, windowObject).GetComponent<Renderer>();

		// The door sits at 0 in its frame: a knock shakes it along its local z.
		GameObject doorObject = Shown("Door", 0, 0, 0, Make("DoorFrame", 1.5f, 0.5f, -2.5f, room));
		// The door's own Animation is handed to Door. Its click target (1.5, 0.97, -4) uses the
		// frame's x and the player's standing height 0.97.
		Box(doorObject, 1.2f, 2.5f, 0.2f, "Click");
		c.door = doorObject.AddComponent<Door>();
		c.door.a = doorObject.AddComponent<Animation>();
		Clicks(doorObject, c, true).customTarget = new Vector3(1.5f, 0.97f, -4);

		GameObject lampObject = Shown("Lamp", 0, 3, -5, room);
		Box(lampObject, 0.6f, 0.6f, 0.6f, "Click");
		// The ceiling lamp holds lampTurn with an enabled light child and a glow child. It also
		// has a go-false ClickObject and an AnimLamp driving a second Animation on the same
		// object.
		c.lTurn = lampObject.AddComponent<lampTurn>();
		c.lTurn.lightObj = Lamp("LampLight", 0, -0.3f, 0, true, lampObject).gameObject;
		c.lTurn.lampMesh = Shown("LampGlow", 0, -0.2f, 0, lampObject);
		Clicks(lampObject, c, false);
		lampObject.AddComponent<AnimLamp>().anim = lampObject.AddComponent<Animation>();

		GameObject clockObject = Shown("Clock", 1, 2.2f, -2.5f, room);
		clock k = clockObject.AddComponent<clock>();
		// The three hands stack at z -0.05, -0.06 and -0.07, so each one is drawn just in front of
		// the previous one.
		k.obj = new[] { Shown("HourHand", 0, 0, -0.05f, clockObject), Shown("MinuteHand", 0, 0, -0.06f, clockObject), Shown("SecondHand", 0, 0, -0.07f, clockObject) };
		k.earth = new Texture("earth");

		ClickInfo info = Shown("Bookshelf", 3.5f, 1.8f, -2.6f, room).AddComponent<ClickInfo>();
		// Both texts are looked up once at build time; the fields then keep those strings.
		info.title = Localization.GetText(357);
		info.text = Localization.GetText(358);

		GameObject bypass = Make("PlayerBypass", -1, 1, -3, room);
		// A trigger box 2 by 3 by 2 around (-1, 1, -3) in the room, left untagged.
		Box(bypass, 2, 3, 2, "Untagged", true);
		bypass.AddComponent<PlayerBypass>();

		c.aquarium = Shown("Aquarium", 2.5f, 0.3f, -2.8f, room);
		// The coffee machine is specialObjects[2], and only it gets an eat script with coffee set.
		c.specialObjects = new[] { Shown("Pumpkin", -1.5f, -0.6f, -3, room), Shown("NewYearTree", -3.5f, 0.5f, -3, room), Shown("CoffeeMachine", -2.2f, 0.6f, -3.8f, room) };
		c.specialObjects[2].AddComponent<eat>().coffee = true;

		// Food: one object a food on the desk, and the delivery bag by the PC.
		c.eatPrices = new[] { 50, 100, 150, 300, 600 };
		string[] foods = { "Noodles", "Shawarma", "Rolls", "Pizza", "Steak" };
		c.eatObj = new GameObject[foods.Length];
		for (int i = 0; i < foods.Length; i++)
		{
			// Every food sits at the same desk spot, (-3, 0.6, -4.3), with its own eat script.
			c.eatObj[i] = Sprite(foods[i], -3, 0.6f, -4.3f, room).gameObject;
			c.eatObj[i].AddComponent<eat>();
		}
		c.eatBag = Shown("Bag", -2.3f, -0.7f, -4, room);

		// Posters on the walls and figures on the shelf
		c.posters = new Poster[4];
		for (int i = 0; i < c.posters.Length; i++)
		{
			// x = -3.5 + i * 2.3 gives -3.5, -1.2, 1.1 and 3.4 for the four slots. Each slot's
			// highlight sprite starts disabled.
			GameObject slot = Shown("PosterSlot" + i, -3.5f + i * 2.3f, 1.8f, -2.55f, room);
			c.posters[i] = slot.AddComponent<Poster>();
			c.posters[i].num = i;
			c.posters[i].r = slot.GetComponent<MeshRenderer>();
			c.posters[i].lightObj = Sprite("Highlight" + i, 0, 0, -0.01f, slot);
			c.posters[i].lightObj.enabled = false;
		}
		// Six figure sprites but five slots. The slots sit at x = -4.4 + i * 0.4, from -4.4 to
		// -2.8, and start with no sprite.
		c.figureSprites = Array.ConvertAll(new[] { "robot", "knight", "astronaut", "dragon", "owl", "dinosaur" }, n => new Sprite(n));
		c.figures = new Figure[5];
		for (int i = 0; i < c.figures.Length; i++)
		{
			SpriteRenderer s = Sprite("FigureSlot" + i, -4.4f + i * 0.4f, 1.1f, -3, room);
			s.sprite = null;
			c.figures[i] = s.gameObject.AddComponent<Figure>();
			c.figures[i].r = s;
			c.figures[i].cm = s.gameObject.AddComponent<CameraRotation>();
			c.figures[i].cm.CameraRotate = true;
		}

		// Night vision: the camera effect and its light
		c.nightVision = camera.AddComponent<NightVisionEffect>();
		((Behaviour)c.nightVision).enabled = false;
		// The effect is disabled through Behaviour, and its light starts switched off, so night
		// vision starts fully off.
		c.nightVisionLight = Lamp("NightVisionLight", 0, 0, 0, false, camera);

		// The player: a sprite group for standing, sitting and lying.
		GameObject stand = Sprite("Standing", 0, 0, 0, playerObject).gameObject;
		GameObject sit = Sprite("Sitting", 0, 0, 0, playerObject).gameObject;
		GameObject lie = Sprite("Lying", 0, 0, 0, playerObject).gameObject;
		// Only the standing sprite group starts active, and each of the six player settings below
		// names one of the three groups.
		sit.SetActive(false);
		lie.SetActive(false);
		player.c = c;
		player.a = playerObject.AddComponent<Animation>();
		// The pc setting's staticPos (-2.3, 0.97, -4.8) is near the PC. The bed setting's (3,
		// 0.97, -4.5) has the Bed object's x and z and the player's height.
		player.playerSettings = new[] {
			Setting("idle", stand, Vector3.zero, 1, 0, "idle"),
			Setting("walk", stand, Vector3.zero, 1, 0, "walk"),
			Setting("pc", sit, new Vector3(-2.3f, 0.97f, -4.8f), 1, 0.75f, "sit", "work", "surf", "eat"),
			Setting("bed", lie, new Vector3(3, 0.97f, -4.5f), -1, 2, "lie"),
			Setting("dead", lie, Vector3.zero, 1, 0, "dead"),
			Setting("cat", stand, Vector3.zero, 1, 0, "withcat", "play", "caress", "hold") };
		player.states = new PlayerState[3];
		string[] needs = { "satiety", "vigor", "mood" };
		for (int i = 0; i < 3; i++)
		{
			player.states[i] = new PlayerState();
			player.states[i].nameNum = 14 + i;
			player.states[i].limitDays = 3;
			player.states[i].current = 3 * 86400;
			player.states[i].tex = new Texture(needs[i]);
		}
		player.arm = new[] { Sprite("ArmLeft", -0.3f, 0.2f, 0, stand).gameObject, Sprite("ArmRight", 0.3f, 0.2f, 0, stand).gameObject };
		player.eatSprite = Sprite("InHand", 0.3f, 0.2f, 0, sit);
		player.eatSprite.sprite = null;
		player.spice = new Sprite("spice");
		c.pillowArm = Shown("PillowInArms", 0, 0.2f, -0.1f, playerObject);
		c.pillowArm.SetActive(false);

		// The PC: its menu, the shop and one screen a model.
		pc.c = c;
		pc.co = pcCo;
		pcCo.objNameNum = 31;
		// guiX 1.5 here, while the bed's ClickObject uses -1.5.
		pcCo.guiX = 1.5f;
		pcCo.nootropNum = 2;
		pc.pcLight = Lamp("PCLight", 0, 0.5f, -0.5f, false, pcObject);
		pc.code = Textures("code0", "code1", "code2");
		pc.internet = Textures("page0", "page1", "page2");
		pc.games = Textures("game0", "game1", "game2");
		pc.skin = new GUISkin();
		pc.shop = Textures("shop_screen", "price_tag", "shop_mask", "swipe");
		pc.blank = new Texture("blank");
		pc.win = Textures("desktop0", "desktop1", "desktop2", "desktop3");
		pc.objs = new GameObject[4];
		pc.anim = new Animation[4];
		pc.ss = new slideshow[4];
		// Four computer models, each with a screen that has its own Animation and a disabled
		// slideshow bound to that screen's material.
		for (int i = 0; i < 4; i++)
		{
			pc.objs[i] = Shown("Computer" + i, 0, 0.3f, 0, pcObject);
			GameObject screen = Shown("Screen" + i, 0, 0.2f, -0.1f, pc.objs[i]);
			pc.anim[i] = screen.AddComponent<Animation>();
			pc.ss[i] = screen.AddComponent<slideshow>();
			pc.ss[i].mat = screen.GetComponent<Renderer>().material;
			pc.ss[i].enabled = false;
		}
		// Cheat entries have name 0 and no controller, and each one's name is then copied from its
		// message.
		pc.cheat = Array.ConvertAll(new[] { "MoneyCheat", "PlusDayCheat", "ChangeDay", "Kill", "Coffee" }, n => Entry<Action>(0, n, null));
		foreach (Action a in pc.cheat) a.name = a.message;
		pc.item = new[] {
			Group(113, "shop_pillows", 43200, Item(118, 0, 300, "pillow0"), Item(119, 0, 800, "pillow1"), Item(120, 0, 1500, "pillow2"), Item(121, 0, 3000, "pillow3")),
			Group(114, "shop_posters", 86400, Item(133, 122, 100, "poster0"), Item(134, 122, 150, "poster1"), Item(135, 122, 200, "poster2"), Item(136, 122, 200, "poster3"), Item(137, 122, 250, "poster4"), Item(138, 122, 300, "poster5")),
			Group(115, "shop_computers", 172800, Item(125, 0, 5000, "computer1"), Item(126, 0, 15000, "computer2"), Item(127, 0, 30000, "computer3")),
			Group(116, "shop_figures", 86400, Item(139, 123, 150, "robot"), Item(140, 123, 200, "knight"), Item(141, 123, 250, "astronaut"), Item(142, 123, 300, "dragon"), Item(143, 123, 400, "owl"), Item(144, 123, 500, "dinosaur")),
			Group(117, "shop_aquarium", 259200, Item(230, 128, 10000, "aquarium")) };
		// Item 4 is the aquarium group; its numbers 230 and 128 match actionEvents[2], the
		// BuyAquarium event.
		pc.item[4].price = 10000;
		pc.item[4].eventNum = 2;

		GameObject deskLamp = Shown("DeskLamp", -3.6f, 0.9f, -4, room);
		ChildAction[] menu = new ChildAction[c.eatPrices.Length];
		for (int i = 0; i < menu.Length; i++)
		{
			// i = 0 gives name 42 and about 43, and i = 4 gives 50 and 51. messageNum then
			// replaces Act's -1 with the food's position.
			menu[i] = Act<ChildAction>(42 + i * 2, 43 + i * 2, "EatSelect", control, 0, false);
			menu[i].messageNum = i;
		}
		// Positions matter: 0 is the shop/internet/games branch, 1 is Work, 2 is the eat branch, 3
		// is UseSpice and 4 is the desk LampTurn. The desk lamp's actionNum 4 below points at
		// position 4.
		pcCo.actions = new[] {
			Branch(32,
				Act<ChildAction>(33, 34, "Shop", playerObject),
				Act<ChildAction>(35, 37, "Internet", playerObject, 2),
				Act<ChildAction>(38, 0, "Games", playerObject, 4)),
			Act<MainActions>(39, 0, "Work", playerObject, 1),
			Branch(41, menu),
			Act<MainActions>(52, 53, "UseSpice", control, 0, false),
			Act<MainActions>(54, 55, "LampTurn", deskLamp, 0, false) };
		pcCo.actions[0].actions[0].messageHimself = "Shop";
		pcCo.actions[0].actions[1].messageHimself = "Internet";
		pcCo.actions[0].actions[2].messageHimself = "Games";
		pcCo.actions[1].messageHimself = "Work";
		// The eat branch was built with no controller and messageNum -1, so it is given the
		// Controller object and 0 here.
		pcCo.actions[2].controller = control;
		pcCo.actions[2].messageNum = 0;
		// The desk lamp uses saveNum 1 and the bedside lamp saveNum 0.
		lamp desk = deskLamp.AddComponent<lamp>();
		desk.co = pcCo;
		desk.actionNum = 4;
		desk.saveNum = 1;
		desk.ib = Lamp("DeskLampLight", 0, 0, 0, true, deskLamp).gameObject;

		// The bed, its lamp, the pillows
		GameObject bedObject = Shown("Bed", 3, 0, -4.5f, room);
		Box(bedObject, 2.5f, 1, 2, "Click");
		c.bed = bedObject.AddComponent<bed>();
		ClickObject bedCo = c.bed.co = Clicks(bedObject, c, true, 3);
		bedCo.objNameNum = 56;
		bedCo.guiX = -1.5f;
		GameObject bedLamp = Shown("BedsideLamp", 4.2f, 0.4f, -3.6f, room);
		// In the bed's list, LampTurn sits at position 2, which the bedside lamp's actionNum 2
		// refers to.
		bedCo.actions = new[] {
			Branch(57,
				Act<ChildAction>(58, 59, "PillowRotate", control, 0, false),
				Act<ChildAction>(60, 0, "PillowRemove", control)),
			Act<MainActions>(62, 66, "Sleep", playerObject, 3),
			Act<MainActions>(83, 85, "LampTurn", bedLamp, 0, false) };
		lamp side = bedLamp.AddComponent<lamp>();
		side.co = bedCo;
		side.actionNum = 2;
		side.saveNum = 0;
		side.ib = Lamp("BedsideLampLight", 0, 0, 0, true, bedLamp).gameObject;
		// The four pillow coefficients match the four pillows in the shop group, the four front
		// textures and the four pillow objects.
		c.pillowCoof = new[] { 0.5f, 1, 1.5f, 2 };
		c.pillowTex = Textures("pillow0", "pillow1", "pillow2", "pillow3", "pillow0_back", "pillow1_back", "pillow2_back", "pillow3_back");
		c.pillows = new[] { Shown("BedPillow", 0.8f, 0.6f, 0, bedObject), Shown("SparePillow1", 0, 0, 0), Shown("SparePillow2", 0, 0.2f, 0), Shown("SparePillow3", 0, 0.4f, 0) };
		GameObject shelf = Make("Pillows", 4.3f, 0.2f, -3, room);
		Box(shelf, 1, 1, 1, "Click");
		// The spare pillows are created without a parent and only then moved under the shelf.
		for (int i = 1; i < c.pillows.Length; i++) c.pillows[i].transform.parent = shelf.transform;
		PillowsGroup pillowsGroup = shelf.AddComponent<PillowsGroup>();
		pillowsGroup.co = Clicks(shelf, c, false);
		pillowsGroup.co.objNameNum = 103;
		pillowsGroup.co.enabled = false;
		pillowsGroup.targetGUI = Make("PillowsMenu", -1.5f, 2, 0, shelf).transform;
		// Reset is found by reflection as a non-public instance method. If it is renamed or made
		// public, GetMethod returns null and Invoke throws, which stops the scene build.
		typeof(PillowsGroup).GetMethod("Reset", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pillowsGroup, null);

		// The cat
		GameObject catObject = Make("Cat", 2, -1, -5);
		Box(catObject, 2, 3, 2, "Click", true);
		c.catObject = catObject.AddComponent<cat>();
		c.catObject.a = catObject.AddComponent<Animation>();
		// The cat's movement range runs from (-3, -6) to (3, -4).
		c.catObject.posMin = new Vector2(-3, -6);
		c.catObject.posMax = new Vector2(3, -4);
		c.catObject.allSprite = new[] { Sprite("CatBody", 0, 0.3f, 0, catObject) };
		c.catObject.playerSettings = new[] {
			Setting("walk", null, Vector3.zero, 1, 0, "walk"),
			Setting("sit", null, Vector3.zero, 1, 0, "sit"),
			Setting("lie", null, Vector3.zero, 1, 0, "lie"),
			Setting("play", null, new Vector3(-1, 1.97f, 0), 1, 0, "play"),
			Setting("caress", null, new Vector3(-0.8f, 1.97f, 0.2f), 1, 0, "caress"),
			Setting("held", null, new Vector3(0, 0.5f, 0.1f), 1, 0, "held") };
		// Only the sit and lie settings are marked once.
		c.catObject.playerSettings[1].once = true;
		c.catObject.playerSettings[2].once = true;
		ClickObject catCo = c.catObject.co = Clicks(catObject, c, false);
		catCo.actions = new[] {
			Act<MainActions>(87, 92, "PlayWithPlayer", catObject),
			Act<MainActions>(88, 92, "Caress", catObject),
			Act<MainActions>(89, 92, "PickUp", catObject),
			Act<MainActions>(91, 0, "Cat", control, 0, false) };

		// Tutorial, windows and the daily events
		c.tutorial = new MainEvent[5];
		for (int i = 0; i < 5; i++) c.tutorial[i] = Event<MainEvent>(281 + i * 2, 282 + i * 2, i < 4 ? Answer(5, "Tutorial") : Answer(6, "TutorialEnd"));
		MainEvent about = Event<MainEvent>(246, 0, Answer(248, "OpenSite", 1), Answer(249, "OpenSite", 2), Answer(250, "OpenSite", 3), Answer(251, "OpenSite", 4), Answer(243, "SynchronizationMenu", 0, 359), Close());
		about.text = Localization.GetText(247);
		about.textNewLine = true;
		about.windowSize = 7;
		about.backButton = true;
		// Other records reach these events by position. The menu's eventsNum values 1, 3, 4, 5, 6,
		// 7, 12 and 15 and the EventStart messageNums 3, 4 and 5 match places here; for example,
		// the rename entry 239 has eventsNum 12, and actionEvents[12] is built from 239 and 240.
		c.actionEvents = new[] {
			Named(Event<MainEvent>(0, 0, Answer(2, "EatYes"), Answer(4, "ResetText", 1))),
			Named(about),
			Named(Event<MainEvent>(230, 128, Answer(0, "BuyAquarium"), Close())),
			Named(Event<MainEvent>(177, 212, Answer(0, "BuyProduct", 0), Answer(181, "EventStart", 4), Close())),
			Named(Event<MainEvent>(181, 214, Answer(0, "BuyProduct", 1), Answer(0, "BuyProduct", 2), Answer(0, "UseNootrop"), Close())),
			Named(Event<MainEvent>(215, 235, Answer(0, "ShowAd", 9), Answer(0, "BuyProduct", 9), Answer(0, "BuyProduct", 10), Answer(0, "BuyProduct", 3), Answer(0, "BuyProduct", 4), Close())),
			Named(Event<MainEvent>(261, 262, Answer(12, "Reset"), Answer(4, "ResetText", 1))),
			Named(Event<MainEvent>(183, 0, Answer(0, "Cat"), Close())),
			Named(Event<MainEvent>(210, 0, Answer(13, "Revil"), Answer(12, "Reset"))),
			Named(Event<MainEvent>(206, 207, Answer(0, "BuyProduct", 6), Answer(0, "BuyProduct", 7), Answer(0, "RevilWithNootrop"), Answer(12, "Reset"))),
			Named(Event<MainEvent>(237, 238, Answer(3, "ResetText", 1), Answer(215, "EventStart", 5))),
			Named(Event<MainEvent>(86, 217, Answer(3, "ResetText", 1))),
			Named(Event<MainEvent>(239, 240, Answer(3, "ResetText", 1))),
			Named(Event<MainEvent>(231, 0, Answer(232, "EventStart", 3), Close())),
			Named(Event<MainEvent>(266, 275, Answer(3, "ResetText", 1))),
			Named(Event<MainEvent>(278, 279, Answer(280, "OpenSite", 2), Close())) };
		c.actionEvents[4].@event.answer[2].name = Localization.GetText(82);

		events.loans = new LoanOption[2];
		// Each row holds timer, money, win and coof in that order. Row 0's money of 500 and row
		// 1's of 2000 match the loan answers' money and the two loan events' minMoney.
		int[,] loanTerms = { { 86400, 500, 700, 70 }, { 259200, 2000, 3000, 50 } };
		for (int i = 0; i < 2; i++)
		{
			events.loans[i] = new LoanOption();
			events.loans[i].timer = loanTerms[i, 0];
			events.loans[i].money = loanTerms[i, 1];
			events.loans[i].win = loanTerms[i, 2];
			events.loans[i].coof = loanTerms[i, 3];
		}
		// Every EndEvent answer passes its own event's position as messageNum, from 2 through 17,
		// so inserting an event shifts all of these.
		events.events = new[] {
			Daily(150, true, Answer(152, "LoanYes", 0, 153, 500), Answer(154, "LoanNo", 0, 155)),
			Daily(156, true, Answer(158, "LoanYes", 1, 159, 2000), Answer(154, "LoanNo", 1, 160)),
			Daily(161, true, Answer(11, "EndEvent", 2, 163, 0, -10)),
			Daily(145, false, Answer(147, "OpenWindow"), Answer(7, "EndEvent", 3, 148, 0, 5)),
			Daily(302, false, Answer(304, "EndEvent", 4, 305, 200), Answer(306, "EndEvent", 4, 307, 0, 10)),
			Daily(308, false, Answer(310, "EndEvent", 5, 311, -100)),
			Daily(164, true, Answer(8, "Spice", 0, 166), Answer(9, "EndEvent", 6, 167)),
			Daily(312, false, Answer(314, "EndEvent", 7, 315, -50, 5), Answer(316, "EndEvent", 7, 317)),
			Daily(168, true, Answer(8, "RollGift", 0, 170), Answer(9, "EndEvent", 8, 171)),
			Daily(318, false, Answer(320, "EndEvent", 9, 321, 300, -10), Answer(322, "EndEvent", 9, 323, 0, 5)),
			Daily(324, false, Answer(326, "EndEvent", 10, 327, 0, 10), Answer(328, "EndEvent", 10, 329, 0, -5)),
			Daily(330, false, Answer(332, "EndEvent", 11, 333, -300, 15), Answer(154, "EndEvent", 11, 334)),
			Daily(335, true, Answer(337, "EndEvent", 12, 338, -200), Answer(9, "EndEvent", 12, 339)),
			Daily(179, true, Answer(8, "CoffeeShop", 0, 189), Answer(9, "EndEvent", 13, 190)),
			Daily(340, false, Answer(342, "EndEvent", 14, 343, 150), Answer(344, "EndEvent", 14, 345, 0, 10)),
			Daily(191, true, Answer(8, "Candy", 0, 195, 0, -5), Answer(9, "EndEvent", 15, 196)),
			Daily(346, false, Answer(348, "EndEvent", 16, 349, 200, -10), Answer(350, "EndEvent", 16, 351)),
			Daily(352, false, Answer(354, "EndEvent", 17, 355, 0, -15), Answer(7, "EndEvent", 17, 356)) };
		events.events[0].loan = events.events[1].loan = true;
		events.events[0].minMoney = 500;
		events.events[1].minMoney = 2000;
		events.events[4].minMoney = events.events[16].minMoney = 200;
		events.events[9].minMoney = 300;
		events.events[14].minMoney = 150;
		events.events[2].previousEventCheck = new[] { new Vector3(0, 1, 1) };
		events.events[3].additionCondition = 1;
		events.events[6].additionCondition = 3;
		events.events[8].additionCondition = 2;
		events.events[10].timeLimit = new Vector2(20, 23);
		events.events[13].previousEventCheck = new[] { new Vector3(13, 2, 0) };
		// Loan events (0 and 1) get minAllTime 3600 and all others 600. bigButton is cleared for
		// all of them.
		foreach (MainEventWithConditions e in events.events)
		{
			e.bigButton = false;
			e.minAllTime = e.loan ? 3600 : 600;
		}
		events.events[13].textNum = 182;
		events.events[15].textNum = 194;

		// The menu (title line 80): entries go two levels deep.
		MenuAction2 languages = Entry<MenuAction2>(229, "GetLanguages", null);
		languages.nextSelect = 2;
		MenuAction2 sync = Entry<MenuAction2>(243, "", null);
		sync.nextSelect = 2;
		sync.hide = true;
		sync.submenu = new[] { Entry<Action>(267, "Sync", null, 1), Entry<Action>(268, "Sync", null, 2), Entry<Action>(269, "Sync", null, 3), Entry<Action>(244, "Sync", null, 5) };
		MenuAction2 device = Entry<MenuAction2>(221, "", null);
		device.nextSelect = 2;
		device.submenu = new[] { Entry<Action>(219, "ActivePush", null), Entry<Action>(0, "ChangeGraphics", null), Entry<Action>(0, "ChangeOrientation", null, 1) };
		device.submenu[0].aboutNum = 220;
		MenuAction2 rename = Entry<MenuAction2>(239, "SelectName", null);
		rename.eventsNum = 12;
		MenuAction2 auto = Entry<MenuAction2>(224, "AutoMode", null);
		auto.aboutNum = 226;
		MenuAction settings = Entry<MenuAction>(242, "", null);
		settings.nextSelect = 1;
		// Settings, bonuses and cheats open their submenus with nextSelect 1. The cheat entries
		// reuse the same message names as pc.cheat.
		settings.submenu = new[] { Entry<MenuAction2>(222, "Sound", null), rename, languages, auto, sync, device };
		MenuAction bonuses = Entry<MenuAction>(245, "", null);
		bonuses.nextSelect = 1;
		bonuses.submenu = new[] { Entry<MenuAction2>(180, "", null), Entry<MenuAction2>(181, "GetCNootrop", null), Entry<MenuAction2>(215, "", null), Entry<MenuAction2>(183, "", null), Entry<MenuAction2>(197, "RestorePurchase", null, 1) };
		bonuses.submenu[0].eventsNum = 3;
		bonuses.submenu[1].eventsNum = 4;
		bonuses.submenu[2].eventsNum = 5;
		bonuses.submenu[3].eventsNum = 7;
		MenuAction cheats = Entry<MenuAction>(252, "", null);
		cheats.nextSelect = 1;
		cheats.submenu = new[] { Entry<MenuAction2>(253, "MoneyCheat", null), Entry<MenuAction2>(254, "PlusDayCheat", null), Entry<MenuAction2>(255, "ChangeDay", null), Entry<MenuAction2>(256, "Kill", null), Entry<MenuAction2>(257, "Coffee", null) };
		// Eight top buttons. The eventsNum values set just below pick their events from
		// c.actionEvents by position.
		c.menuButtons = new[] { settings, Entry<MenuAction>(90, "Stat", null), bonuses, Entry<MenuAction>(246, "About", null), cheats, Entry<MenuAction>(12, "", null), Entry<MenuAction>(278, "", null), Entry<MenuAction>(258, "Quit", null) };
		c.menuButtons[3].eventsNum = 1;
		c.menuButtons[5].eventsNum = 6;
		c.menuButtons[6].eventsNum = 15;

		// The store's products; their titles and prices come from the store stand-in's catalogue.
		string[] ids = { "speed_hour", "nootropics_3", "nootropics_10", "money_15000", "money_50000", "cat", "revival", "immortality", "gift_10", "money_2000", "money_5000" };
		string[] prices = { "$0.99", "$1.99", "$4.99", "$9.99", "$19.99", "$2.99", "$0.99", "$9.99", "$0.99", "$1.99", "$4.99" };
		int[] donate = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 };
		// Each pair names an event position in c.actionEvents and an answer position in it.
		// Product 3 gets (5, 3), and actionEvents[5].answer[3] is BuyProduct with messageNum 3.
		Vector2[] answers = { new Vector2(3, 0), new Vector2(4, 0), new Vector2(4, 1), new Vector2(5, 3), new Vector2(5, 4), new Vector2(7, 0), new Vector2(9, 0), new Vector2(9, 1), Vector2.zero, new Vector2(5, 1), new Vector2(5, 2) };
		// -1 means none, and other values are product positions: product 3 points to 10, and 10
		// points to 9.
		int[] previous = { -1, -1, 1, 10, 3, -1, -1, 6, -1, -1, 9 };
		purchaser.products = new Purchaser.ProductClass[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			Purchaser.ProductClass p = purchaser.products[i] = new Purchaser.ProductClass();
			p.id = ids[i];
			// Only products 5 and 7 are non-consumable.
			p.type = i == 5 || i == 7 ? ProductType.NonConsumable : ProductType.Consumable;
			p.donateNum = donate[i];
			p.menuNum = answers[i];
			p.prNum = previous[i];
			Store.catalogue[ids[i]] = new[] { Localization.GetText(291 + i), prices[i] };
		}

		// The rest
		GameObject fpsObject = Make("FPS", 0, 0, 0);
		fpsObject.AddComponent<fps>().fpss = new float[30];
		cameraCont.camLimit = new Vector2(-2, 2);
		// The layers are -1 (all bits set) and 1 << 5 = 32.
		cameraCont.layers = new LayerMask[] { -1, 1 << 5 };
		// These objects are fully set up first and then start hidden, including the cat, the bag,
		// the aquarium and every food.
		c.catObject.gameObject.SetActive(false);
		c.eatBag.SetActive(false);
		c.aquarium.SetActive(false);
		foreach (GameObject f in c.eatObj) f.SetActive(false);
	}
}
