// The scenes and prefabs of the game, built in code as the Unity editor would have saved them
// (scenes aren't written as Unity files). Art is missing: textures and sounds are blank.
using System;
using System.Linq;
using UnityEngine;
using UnityStandIn;

public static class Scenes
{
	/// <summary>
	/// Scene index of the ranking scene ("positon"), registered in Register right after the battle
	/// scenes 2..12.
	/// </summary>
	public const int Ranking = 13;
	// EnemyScript.initLvData's lastWayPoint of levels 2..12
	static readonly int[] LastWayPoint = { 11, 25, 23, 28, 11, 13, 9, 12, 18, 16, 13 };
	// the level's waves: Game.tankSetupString ("0" is a pause)
	public static readonly string[][] Waves =
	{
		new[] { "1,1,2" }, new[] { "1,2,0,3" }, new[] { "2,3,4" }, new[] { "1,5,0,6" }, new[] { "5,6,7" }, new[] { "4,7,0,1" },
		new[] { "2,5,10" }, new[] { "3,6,0,8" }, new[] { "7,4,9" }, new[] { "5,1,2" }, new[] { "6,0,8,10" },
	};

	/// <summary>
	/// Prefab templates, set only inside the callback that Prefabs hands to Engine.Prefab; Battle,
	/// Enemy and Tower read them, so that callback must run before any of those copy them.
	/// </summary>
	static GameObject arrow, arrowLaser, muzzleFlash, healthBar, wreck, explosion, hitEffect, hitParticle, bigBang;
	/// <summary>
	/// enemies holds ten templates in the order Battle assigns them to Game (tank1..tank4,
	/// enemy_5..enemy_7, then three bosses); towers holds twelve, three levels for each of four
	/// kinds.
	/// </summary>
	static GameObject[] enemies, towers;

	/// <summary>
	/// Maps scene indices to builder lambdas: 0 is the main menu, 1 the prologue, 2..12 the
	/// battles, 13 the ranking. No scene object is made here; Prefabs runs last.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(0, "MainMenu", () => { Common(); BuildMenus(true); });
		// The prologue reuses the level select, briefing and shop without the main menu, then adds
		// the appraise screen that leads into the level select.
		Engine.RegisterScene(1, "prologue", () => { Common(); var m = BuildMenus(false); Appraise(m.levelSelect); });
		// l is copied per pass so that each lambda captures its own level; a for loop shares one
		// variable, so capturing level itself would leave every battle seeing 13 once the loop
		// ends.
		for (int level = 2; level <= 12; level++) { int l = level; Engine.RegisterScene(l, "level" + l, () => Battle(l)); }
		Engine.RegisterScene(Ranking, "positon", () => { Common(); Add<getPosition>(new GameObject("getPosition"), p =>
		{
			// Texs("rank", 11) gives eleven blank textures named rank0..rank10.
			p.militaryRankT = Texs("rank", 11);
			(p.refrashStyle.normal.background, p.quitStyle.normal.background) = (Tex("refresh"), Tex("quit"));
		}); });
		Prefabs();
	}

	/// <summary>
	/// Every texture and clip is a blank object that carries only a name, so the art can be told
	/// apart by name.
	/// </summary>
	static Texture2D Tex(string name) { return new Texture2D { name = name }; }
	/// <summary>
	/// Names run from name0 to name(n-1): Texs("bigBang", 18) gives bigBang0..bigBang17.
	/// </summary>
	static Texture[] Texs(string name, int n) { return Enumerable.Range(0, n).Select(i => (Texture)Tex(name + i)).ToArray(); }
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	/// <summary>
	/// A null from Resources.Load passes through the cast as null; a loaded object that is not a
	/// Texture throws InvalidCastException.
	/// </summary>
	static Texture Load(string path) { return (Texture)Resources.Load(path); }

	/// <summary>
	/// Runs the optional setter right after AddComponent and returns the component, so a caller can
	/// wire fields and still use the result, as payMenu does with the GUITexture.
	/// </summary>
	static T Add<T>(GameObject g, Action<T> set = null) where T : Component
	{
		var c = g.AddComponent<T>();
		set?.Invoke(c);
		return c;
	}

	/// <summary>
	/// Parenting comes before localPosition, so local is measured from the parent; the default zero
	/// puts the child on the parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, Vector3 local = default)
	{
		var g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = local;
		return g;
	}

	/// <summary>
	/// SetActive runs last, so objects created inactive still get their tag and position.
	/// </summary>
	static GameObject Obj(string name, Vector3 position = default, string tag = "Untagged", bool active = true)
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.position = position;
		g.SetActive(active);
		return g;
	}

	static AudioSource Sound(GameObject g, string clip)
	{
		// A null clip leaves the AudioSource with no clip, as the game object's own source has;
		// playOnAwake starts false and callers such as the win dialog switch it back on.
		return Add<AudioSource>(g, a => { a.clip = clip == null ? null : Clip(clip); a.playOnAwake = false; });
	}

	static BoxCollider Box(GameObject g, Vector3 size) { return Add<BoxCollider>(g, c => c.size = size); }

	static void Common()
	{
		// Placed 4.2 up and turned 90° about x so that its forward (0,0,1) points to (0,-1,0),
		// straight down at the play area; Battle looks it up by the name Main Camera.
		var cam = Obj("Main Camera", new Vector3(0, 4.2f, 0), "MainCamera");
		cam.transform.rotation = Quaternion.Euler(90, 0, 0);
		Add<Camera>(cam);
		Add<messageCarrier>(Obj("messageCarrier"));
	}

	/// <summary>
	/// Holder for the menu roots so callers can wire more objects to them; volume stays null unless
	/// the main menu or Battle sets it.
	/// </summary>
	public class Menus { public GameObject levelSelect, briefing, shop, volume; }

	// Level select, briefing and shop, as scenes 0, 1 and the battles hold them; scene 0 adds the main menu.
	static Menus BuildMenus(bool mainMenu)
	{
		var m = new Menus();
		// The three menu roots are created inactive.
		m.levelSelect = Obj("selectLevel", active: false);
		m.briefing = Obj("missionMenu", active: false);
		m.shop = Obj("buyMenu", active: false);
		// The GUITexture goes on before anything reads it: tipPayMoneyMenu and AnswerSucces fetch
		// it with GetComponent.
		Add<GUITexture>(m.levelSelect);
		// Level select links forward to the briefing and the shop; both of those link back to the
		// level select.
		Add<SelectLevel>(m.levelSelect, s => { s.missionMenuObj = m.briefing; s.buyMenuObj = m.shop; });
		Add<missionMenu>(m.briefing, s => s.selectLvMenuObj = m.levelSelect);
		Add<buyMenu>(m.shop, s => s.parentMenu = m.levelSelect);
		Add<OnlineShop>(m.shop, s => s.parentMenu = m.levelSelect);
		var message = Obj("Message");
		Add<Message>(message);
		Add<Message1>(message);
		// The prologue and battles stop here, so their Menus has no volume menu.
		if (!mainMenu) return m;
		var menu = Obj("MainMenu");
		m.volume = Obj("setUpVolumeMenu", active: false);
		var exit = Obj("Exit", active: false);
		var tip = Obj("tipPayMoneyMenu", active: false);
		Add<Renderer>(menu);
		Add<Animation>(menu, a => a.clip = new AnimationClip { name = "start", length = 1.5f });
		Add<MainMenu>(menu, s =>
		{
			// payMenu receives the GUITexture that Add puts on the tip object.
			s.selectLevelMenu = m.levelSelect; s.setUpVolumeMenu = m.volume; s.exitMenu = exit; s.payMenu = Add<GUITexture>(tip);
			(s.startButtonStyle.normal.background, s.netPosStyle.normal.background, s.musicVolumeStyle.normal.background, s.quitStyle.normal.background) =
				(Tex("start"), Tex("ranking"), Tex("sound"), Tex("quit"));
		});
		// From the main menu the volume menu returns to the menu object; in battles it returns to
		// the pause menu.
		Add<setUpVolumeMenu>(m.volume, s => s.MainMenuObj = menu);
		Add<Exit>(exit, e => (e.sureStyle.normal.background, e.cnlStyle.normal.background) = (Tex("sure"), Tex("cancel")));
		Add<tipPayMoneyMenu>(tip, s => s.selectLevel = m.levelSelect.GetComponent<GUITexture>());
		return m;
	}

	static void Appraise(GameObject levelSelect)
	{
		// Three prologue backgrounds, prologue0..prologue2; commonBg comes from Resources by path
		// and is null if nothing is registered there.
		Add<appraise>(Obj("appraise"), a => { a.bgs = Texs("prologue", 3); a.commonBg = Load("textures/UI/通用背景"); a.selectLevelObj = levelSelect; });
	}

	// A battle scene (levels 2..12): Game with its prefabs, the route, stones, menus and dialogs.
	static void Battle(int level)
	{
		// Common runs first, so the camera that Find looks up by name already exists.
		Common();
		var cam = GameObject.Find("Main Camera");
		Add<gestureZoomCtrl>(cam);
		Add<cameraShakeCtrl>(cam);
		var m = BuildMenus(false);
		// Each line gets LastWayPoint + 1 points: for level 2 that is 11 + 1 = 12.
		int n = LastWayPoint[level - 2] + 1;
		for (int line = 1; line <= 2; line++)
			for (int k = 0; k < n; k++)
				Box(Obj($"waypoint{line}_{k + 1}", new Vector3(-5 + 11f * k / (n - 1), 0, line == 1 ? 1.2f : -1.2f)), Vector3.one * 0.3f);
		// The start points sit left of the first waypoint at x = -6.5: two on the waypoint lines
		// and one on the centre line.
		Obj("startPos1", new Vector3(-6.5f, 0, 1.2f));
		Obj("startPos2", new Vector3(-6.5f, 0, -1.2f));
		Obj("startPos3", new Vector3(-6.5f, 0, 0));
		// Five stones at x = -4, -2, 0, 2 and 4 on the centre line.
		for (int k = 0; k < 5; k++) Stone($"stone{k + 1}", new Vector3(-4 + 2 * k, 0, 0));
		// The base sits at x = 6.3, just past the last waypoint at x = 6.
		var repair = Obj("base", new Vector3(6.3f, 0, 0));
		Add<Renderer>(repair);
		Add<ShuilongFix>(repair);
		foreach (var name in new[] { "salseButton", "updateButton" })
		{
			// Both buttons start far outside the play area.
			var b = Obj(name, new Vector3(-100, -100, -100));
			Box(b, new Vector3(0.6f, 0.2f, 0.6f));
			Add<Renderer>(b);
			Add<USButtonCtrl>(b);
		}
		var plane = Obj("bombPlane", new Vector3(-6, 1, 0));
		Add<bombPlane>(plane);
		Sound(plane, "plane");
		var lanes = Obj("bombLineSelect", new Vector3(0, 0.5f, 0));
		for (int k = 0; k < 3; k++)
		{
			// The three lanes lie at z = 1.8, 0 and -1.8; each reaches 0.8 either side of its
			// centre, which matches the box depth of 1.6.
			float z = 1.8f - 1.8f * k;
			var lane = Child(lanes, "lane" + (k + 1), new Vector3(0, 0, z));
			Box(lane, new Vector3(13, 0.1f, 1.6f));
			Add<Renderer>(lane, r => r.material.mainTexture = Tex("arrow"));
			Add<bombLineSelect>(lane, s => { s.lineCenter = z; s.lineOffsetTop = z + 0.8f; s.lineOffsetBottom = z - 0.8f; });
		}
		if (level == 3) Add<hideEnemyCtrl>(Obj("stealthZone", new Vector3(1, 0, 1.2f)), z => Box(z.gameObject, new Vector3(2, 1, 1)));
		// Only level 2 gets this guide; it starts at startPos1 and has a turn child, as the enemy
		// prefabs do.
		if (level == 2)
		{
			var guide = Obj("wayTiper", new Vector3(-6.5f, 0, 1.2f));
			Box(guide, Vector3.one * 0.3f);
			Add<wayTiper>(guide, w => w.accel = 3);
			Child(guide, "turn");
		}

		// Every dialog root starts inactive; BlackScreen below is the only active GUI object here.
		var win = Obj("winGUI", active: false);
		var lose = Obj("loseGUI", active: false);
		var pause = Obj("PauseMenu", active: false);
		var again = Obj("againMenu", active: false);
		var back = Obj("backMenu", active: false);
		var winEnd = Obj("lv12winEndMenu", active: false);
		var failEnd = Obj("lv12failEndMenu", active: false);
		Add<GUITexture>(Obj("BlackScreen"));
		// BuildMenus(false) left volume null, so the battle makes its own volume menu and points
		// it back at the pause menu.
		m.volume = Obj("setUpVolumeMenu", active: false);
		Add<setUpVolumeMenu>(m.volume, s => s.MainMenuObj = pause);
		Add<AnswerSucces>(win, s => { s.selectLevelTexture = m.levelSelect.GetComponent<GUITexture>(); s.missionMenuObj = m.briefing; s.selectLevelMenuObj = m.levelSelect; s.winEndMenu = winEnd; });
		// The win dialog's sound plays on awake, unlike every other Sound source.
		Sound(win, "win").playOnAwake = true;
		Add<GUITexture>(lose);
		Add<AnswerOver>(lose, s => { s.selectLevelObj = m.levelSelect; s.lv12endMenu = failEnd; });
		Sound(lose, "shibaiyinxiao");
		// The again and back dialogs need their GUITexture before PauseMenu below fetches it with
		// GetComponent, so that line must stay after these.
		Add<GUITexture>(again, t => t.texture = Tex("againDialog"));
		Add<againMenu>(again);
		Add<GUITexture>(back, t => t.texture = Tex("backDialog"));
		Add<backMenu>(back, s => s.PauseMenuObj = pause);
		Add<PauseMenu>(pause, s => { s.agMenu = again.GetComponent<GUITexture>(); s.bkMenu = back.GetComponent<GUITexture>(); s.volumeSetupObj = m.volume; });
		Add<lv12winEndMenu>(winEnd);
		Add<lv12failEndMenu>(failEnd, s => s.selectLevelMenuObj = m.levelSelect);

		var game = Obj("game");
		Sound(game, null);
		Add<Game>(game, g =>
		{
			g.currentLevel = level;
			// Waves is indexed from level 2: level 2 gets {"1,1,2"}.
			g.tankSetupString = Waves[level - 2];
			// Towers 1 and 2 are always open, tower 3 from level 3 and tower 4 from level 4.
			g.tower1Switch = g.tower2Switch = true;
			g.tower3Switch = level >= 3;
			g.tower4Switch = level >= 4;
			g.playersWood = 500;
			g.baseHealth = 30;
			g.bossProductTime = 3;
			// Only level 4 sets hideSign[1].
			if (level == 4) g.hideSign[1] = 6;
			(g.tank1, g.tank2, g.tank3, g.tank4, g.enemy_5, g.enemy_6, g.enemy_7, g.bossPrefab, g.bossPrefab2, g.bossPrefab3) =
				(enemies[0], enemies[1], enemies[2], enemies[3], enemies[4], enemies[5], enemies[6], enemies[7], enemies[8], enemies[9]);
			(g.towerObj, g.towerObjLv2, g.towerObjLv3, g.totemObj, g.totemObjLv2, g.totemObjLv3) = (towers[0], towers[1], towers[2], towers[3], towers[4], towers[5]);
			(g.tower3Lv1, g.tower3Lv2, g.tower3Lv3, g.tower4Lv1, g.tower4Lv2, g.tower4Lv3) = (towers[6], towers[7], towers[8], towers[9], towers[10], towers[11]);
			// The tuples above depend on the order of enemies and towers in Prefabs; changing
			// either array's order swaps the prefabs Game uses.
			g.missionMenuObj = m.briefing;
			(g.agMenu, g.bkMenu, g.loseGUI, g.pauseMenu, g.winGUI) = (again, back, lose, pause, win);
			// Each sound gets its own child object and so its own AudioSource.
			g.win_music = Sound(Child(game, "win_music"), "win");
			g.fail_music = Sound(Child(game, "fail_music"), "fail");
			g.build = Sound(Child(game, "build"), "build");
			g.select_tower1_music = Sound(Child(game, "select_tower"), "selectTower");
			g.moneyNotEnough = Sound(Child(game, "moneyNotEnough"), "moneyNotEnough");
			// The digit textures load by path from textures/UI/0 through textures/UI/9.
			for (int i = 0; i < 10; i++) g.numsPic[i] = Load("textures/UI/" + i);
			g.health = Tex("health");
			g.jiangZhang = Tex("wood");
			g.leftEnemiesTexture = new Texture[] { Tex("enemiesLeftBar"), Tex("enemiesLeftMark") };
			// The chained assignment puts the same pause texture on pauseStyle and pauseStyles[0];
			// pauseStyles[1] shows resume.
			g.pauseStyle.normal.background = g.pauseStyles[0].normal.background = Tex("pause");
			g.mainMenuStyle.normal.background = Tex("menu");
			g.pauseStyles[1].normal.background = Tex("resume");
			g.mainMenuStyles[1].normal.background = Tex("menuOpen");
			g.openButtonBarStyle.normal.background = Tex("buttonBar");
		});
	}

	static GameObject Stone(string name, Vector3 position)
	{
		// Stones carry the tag shitou, a box collider and three rendered children, the tip hidden;
		// the prefab at the origin reuses this builder.
		var s = Obj(name, position, "shitou");
		Box(s, new Vector3(0.8f, 0.2f, 0.8f));
		Add<Renderer>(Child(s, "rock"));
		Add<Renderer>(Child(s, "shadow"));
		Add<Renderer>(Child(s, "tip"), r => { r.enabled = false; r.material.mainTexture = Tex("buildHere"); });
		return s;
	}

	// The prefabs: assets that Instantiate copies, in fields or reached through Resources.Load.
	static void Prefabs()
	{
		// All prefabs are built in one callback that returns null. The order matters: effects come
		// before the projectiles that take them, and healthBar, wreck, explosion and the
		// projectiles come before the enemies and towers that store them.
		Engine.Prefab(() =>
		{
			hitEffect = Effect<tankHitedEffect>("tankHitedEffect");
			hitParticle = Effect<beHitedParticleCtrl>("beHitedParticle");
			bigBang = Effect<BigBang>("bigBang", b => b.boombPic = Texs("bigBang", 18));
			muzzleFlash = Effect<MuzzleFlashAnimate>("muzzleFlash");
			// The muzzle flash gets a 0.1-second timeout.
			Add<TimedObjectDestructor>(muzzleFlash, t => t.timeOut = 0.1f);
			explosion = Effect<explodeCtrl>("explosion");
			wreck = Effect<trash>("wreck");
			Add<Animation>(wreck, a => a.clip = new AnimationClip { name = "wreck", length = 2 });
			healthBar = new GameObject("healthBar") { tag = "healthbar" };
			Add<GUITexture>(healthBar, t => t.texture = Load("textures/UI/healthGreen"));
			// Arrows deal 30 damage with hit probability 0.5 and lasers 45 with 0.7; the plane
			// bombs below deal 120 and 50000 and start falling at (0, -1, 0).
			arrow = Projectile("arrow", 30, 0.5f, hitEffect, new Vector3(0.3f, 0.3f, 0.3f), Vector3.zero);
			arrowLaser = Projectile("laser", 45, 0.7f, hitParticle, new Vector3(0.3f, 0.3f, 0.3f), Vector3.zero);
			Engine.RegisterPrefab("Prefabs/planeBomb", Projectile("planeBomb", 120, 0.8f, bigBang, new Vector3(1.5f, 1, 1.6f), new Vector3(0, -1, 0)));
			Engine.RegisterPrefab("Prefabs/planeBomb_lv2", Projectile("planeBomb_lv2", 50000, 1, bigBang, new Vector3(1.5f, 1, 1.6f), new Vector3(0, -1, 0)));
			// These are registered under Resources paths, not stored in fields.
			Engine.RegisterPrefab("Prefabs/_tanks/tankBoomb", Effect<tankBoomb>("tankBoomb", b => b.boombPic = Texs("tankBoomb", 18)));
			Engine.RegisterPrefab("Prefabs/explodePlan", Effect<explodeCtrl>("explodePlan"));
			Engine.RegisterPrefab("Prefabs/drawHitRange", Effect<drawHitRangeContrl>("drawHitRange"));
			Engine.RegisterPrefab("Prefabs/LoadingTip", Effect<Renderer>("LoadingTip"));
			Engine.RegisterPrefab("Prefabs/tafang dibiao_spe", Stone("tafang dibiao_spe", Vector3.zero));
			var click = new GameObject("buttonClick");
			Sound(click, "buttonClick");
			Engine.RegisterPrefab("_soundObj/buttonClick", click);
			// Arguments are name, lane, speed, health and robot; the lanes alternate 0 and 1. All
			// three bosses share the name bossInstanceObj and so share texture and sound names.
			enemies = new[]
			{
				Enemy("enemy1", 0, 1.0f, 60, false), Enemy("enemy2", 1, 0.8f, 90, false), Enemy("enemy3", 0, 1.5f, 50, false),
				Enemy("enemy4", 1, 1.0f, 80, false), Enemy("enemy5", 0, 1.2f, 60, true), Enemy("enemy6", 1, 1.0f, 100, false),
				Enemy("enemy7", 0, 1.0f, 120, true), Enemy("bossInstanceObj", 1, 0.6f, 400, false), Enemy("bossInstanceObj", 0, 0.6f, 500, false),
				Enemy("bossInstanceObj", 1, 0.6f, 600, false),
			};
			// Three tags per kind: index i gives kind i / 3 and level i % 3, so i = 7 (tower3Lv2)
			// is kind 2, level 1. The fourth tag, tower2, is the first totem level.
			string[] tags = { "tower", "tower_lv2", "tower_lv3", "tower2", "totem_lv2", "totem_lv3", "tower3Lv1", "tower3Lv2", "tower3Lv3", "tower4Lv1", "tower4Lv2", "tower4Lv3" };
			towers = tags.Select((t, i) => Tower(t, i / 3, i % 3)).ToArray();
			return null;
		});
	}

	static GameObject Effect<T>(string name, Action<T> set = null) where T : Component
	{
		var g = new GameObject(name);
		Add<Renderer>(g, r => r.material.mainTexture = Tex(name));
		// With T = Renderer the only component is the renderer added above, and set is not used.
		if (typeof(T) != typeof(Renderer)) Add(g, set);
		return g;
	}

	static GameObject Projectile(string name, int damage, float hitPropably, GameObject effect, Vector3 size, Vector3 velocity)
	{
		var g = new GameObject(name);
		// The hit sound's AudioSource sits on the projectile itself and is stored in
		// be_shooted_obj.
		Add<Rigidbody>(g, r => r.velocity = velocity);
		Box(g, size);
		var hitSound = Sound(g, name + "Hit");
		Add<ArrowScript>(g, a => { a.shangHai = damage; a.hitPropably = hitPropably; a.ps = effect; a.be_shooted_obj = hitSound; });
		return g;
	}

	static GameObject Enemy(string name, int line, float speed, float health, bool robot)
	{
		var g = new GameObject(name) { tag = "enemy" };
		Child(g, "turn");
		var pic = Child(g, "pic");
		Add<Renderer>(pic);
		Add<changeWalkPic>(pic, w =>
		{
			w.isRobot = robot;
			// Sixteen arrays of four frames each: for enemy1, walkPic3 holds
			// enemy1_walk3_0..enemy1_walk3_3.
			w.walkPic0 = Texs(name + "_walk0_", 4); w.walkPic1 = Texs(name + "_walk1_", 4); w.walkPic2 = Texs(name + "_walk2_", 4); w.walkPic3 = Texs(name + "_walk3_", 4);
			w.walkPic4 = Texs(name + "_walk4_", 4); w.walkPic5 = Texs(name + "_walk5_", 4); w.walkPic6 = Texs(name + "_walk6_", 4); w.walkPic7 = Texs(name + "_walk7_", 4);
			w.walkPic8 = Texs(name + "_walk8_", 4); w.walkPic9 = Texs(name + "_walk9_", 4); w.walkPic10 = Texs(name + "_walk10_", 4); w.walkPic11 = Texs(name + "_walk11_", 4);
			w.walkPic12 = Texs(name + "_walk12_", 4); w.walkPic13 = Texs(name + "_walk13_", 4); w.walkPic14 = Texs(name + "_walk14_", 4); w.walkPic15 = Texs(name + "_walk15_", 4);
		});
		Child(g, "reference").transform.rotation = Quaternion.Euler(0, 90, 0);
		var aim = Child(g, "aim");
		// Only the aim child carries the enemyAim tag and a collider, a 0.6 cube.
		aim.tag = "enemyAim";
		Box(aim, new Vector3(0.6f, 0.6f, 0.6f));
		Sound(g, name + "Engine");
		var death = Sound(Child(g, "death_music"), "death");
		var lose = Sound(Child(g, "lose_score"), "loseScore");
		Add<HealthBarScript>(g, h =>
		{
			h.healthBarPrefab = healthBar;
			// Every level's health field, from 2 to 12, gets the same value.
			h.healthLv2 = h.healthLv3 = h.healthLv4 = h.healthLv5 = h.healthLv6 = h.healthLv7 = health;
			h.healthLv8 = h.healthLv9 = h.healthLv10 = h.healthLv11 = h.healthLv12 = health;
		});
		Add<EnemyScript>(g, e =>
		{
			e.lineSelectNum = line;
			// Kill rewards, base damage and drop probabilities are the same for every enemy.
			e.obtainziYuan = 20;
			e.obtainScore = 100;
			e.base_shangHai = 10;
			e.obtainProbably1 = e.obtainProbably2 = 1;
			// Every accel field, from 1 to 11, gets the same speed.
			e.accelLv1 = e.accelLv2 = e.accelLv3 = e.accelLv4 = e.accelLv5 = e.accelLv6 = speed;
			e.accelLv7 = e.accelLv8 = e.accelLv9 = e.accelLv10 = e.accelLv11 = speed;
			e.trashObj = wreck;
			e.boombPrab = explosion;
			e.thisAim = aim;
			e.thisTankPlan = pic;
			e.death_music = death;
			e.lose_score = lose;
		});
		return g;
	}

	// kind 0..3 (tower, totem, tower3, tower4), level 0..2
	static GameObject Tower(string tag, int kind, int level)
	{
		var g = new GameObject(tag) { tag = tag };
		Box(g, new Vector3(0.8f, 0.6f, 0.8f));
		var turret = Child(g, "turret");
		var pic = Child(g, "pic");
		Add<Renderer>(pic, r => r.material.mainTexture = Tex(tag + "_2"));
		var relative = Child(g, "relativeDir");
		relative.transform.rotation = Quaternion.Euler(0, 90, 0);
		// Eight children, fp0..fp7, are passed to the tower as fps.
		var fps = Enumerable.Range(0, 8).Select(i => Child(g, "fp" + i).transform).ToArray();
		var fire = Clip(tag + "Fire");
		Add<AudioSource>(turret, a => { a.clip = fire; a.playOnAwake = false; });
		// Level 0 gives range 4 and rate 1.2, level 1 gives 6 and 1.0, level 2 gives 8 and 0.8.
		float range = 4 + level * 2, rate = 1.2f - 0.2f * level;
		// Kinds 0 and 1 fire arrows through Tower; kinds 2 and 3 fire lasers through
		// Tower_double_fire_point, with a disabled LineRenderer. isLaserOrThunder is true only for
		// kind 2.
		if (kind < 2)
			Add<Tower>(turret, t =>
			{
				t.hitDistance = range; t.shootTimeSeconds = rate; t.hitRange = 2; t.projPrefab = arrow; t.fire = fire; t.explodeObj = muzzleFlash;
				t.towerPics = Texs(tag + "_", 8); t.childPlaneForShowPic = pic.transform; t.fps = fps; t.relativeDir = relative.transform;
			});
		else
		{
			Add<Tower_double_fire_point>(turret, t =>
			{
				t.hitDistance = range; t.shootTimeSeconds = rate; t.hitRange = 2; t.projPrefab = arrowLaser; t.fire = fire; t.explodeObj = muzzleFlash;
				t.towerPics = Texs(tag + "_", 8); t.childPlaneForShowPic = pic.transform; t.fps = fps; t.relativeDir = relative.transform;
			});
			Add<LineRenderer>(g, l => l.enabled = false);
			Add<bulletLineRenderCtrl>(g, b => { b.isLaserOrThunder = kind == 2; b.randomOffset = 0.1f; });
		}
		return g;
	}
}
