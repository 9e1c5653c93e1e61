/*
 * Plays battle levels through the Play helpers and checks the outcome. Each test loads a level,
 * clicks HUD buttons at screen fractions, taps scene objects by name and advances game time. It
 * then checks Game fields, which objects exist, recorded sounds and the textures drawn on screen.
 * Covered here: waves leaking until the lose screen, building, refusing and upgrading or selling
 * towers, kills paying wood and score, the laser line, target choice and camera panning and
 * pinching. Statics and prefs start fresh in each test because the Play constructor resets them.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class BattleTests : Play
{
	/// <summary>
	/// Reads a number off the HUD. It skips screen records up to the one whose text is the icon's
	/// name, then joins the texts of the next `digits` records. With base health 20, Hud("health",
	/// 3) gives "020". If the icon isn't drawn, the result is an empty string.
	/// </summary>
	static string Hud(string icon, int digits)
	{
		var s = Engine.Screen.SkipWhile(r => r.Text != icon).Skip(1).Take(digits);
		return string.Concat(s.Select(r => r.Text));
	}

	[Fact]
	public void WavesSpawnOnTheirLinesWalkTheRouteAndLeakingEndsInTheLoseScreen()
	{
		Load(3);
		Assert.Equal(new object[] { 1, 2, 0, 3 }, Game.waveFormation.Cast<object>());
		Assert.Equal(3, Game.enemiesLeft);
		// The first enemy appears after about two seconds, on its own lane at z 1.2. The second
		// appears two seconds later at z -1.2.
		Wait(2.1f);
		Assert.Equal(1.2f, Find("enemy1(Clone)").transform.position.z, 2);
		Wait(2);
		Assert.Equal(-1.2f, Find("enemy2(Clone)").transform.position.z, 2);
		Wait(12);
		Assert.Null(Find("enemy1(Clone)"));
		// One leaked enemy has brought base health to 20 and left two enemies to come.
		Assert.Equal(20, Game.baseHealth);
		Assert.Equal(2, Game.enemiesLeft);
		Assert.Equal("020", Hud("health", 3));
		Assert.Equal("0500", Hud("wood", 4));
		// Five more seconds let the rest leak, so health reaches 0 and the lose screen opens.
		Wait(5);
		Assert.Equal(0, Game.baseHealth);
		Assert.NotNull(Find("loseGUI"));
		Assert.True(Shows("战斗失败"));
	}

	[Fact]
	public void TowerButtonLightsTheStonesAndATapBuildsThatTowerForItsCost()
	{
		Load(4);
		// The first tower button lights the marker under every free stone (child 2), and the
		// button's own picture goes away.
		Click(0.34f, 0.9f);
		Assert.True(Find("stone1").transform.GetChild(2).renderer.enabled);
		Assert.False(Shows("塔1"));
		Engine.Tap("stone1");
		Assert.Equal("tower", Find("tower").tag);
		Assert.Null(Find("stone1"));
		// Building ends the placing mode, so the other stones are no longer lit.
		Assert.False(Find("stone2").transform.GetChild(2).renderer.enabled);
		Build(0.44f, "stone2");
		Build(0.54f, "stone3");
		// The four buttons cost 50, 100, 200 and, below, 400. Three builds from 500 leave 150.
		Assert.Equal(500 - 50 - 100 - 200, Game.playersWood);
		Assert.Equal("tower2", Find("totem").tag);
		Assert.Equal("tower3Lv1", Find("tower3").tag);
		Game.playersWood = 400;
		Build(0.64f, "stone4");
		Assert.Equal("tower4Lv1", GameObject.FindGameObjectWithTag("tower4Lv1").tag);
		Assert.Equal(0, Game.playersWood);
		// a level set to take away stones at start takes that many, any of them
		Engine.Load(4);
		(Game.leastTowerNum, Game.rMinusNum) = (5, 5);
		Engine.Step();
		Assert.Empty(GameObject.FindGameObjectsWithTag("shitou"));
	}

	[Fact]
	public void TooLittleWoodOrALockedTowerBuildsNothing()
	{
		Load(3);
		// 40 wood is below the first tower's 50, so the click plays the warning sound and lights
		// no stone.
		Game.playersWood = 40;
		Click(0.34f, 0.9f);
		Assert.True(Heard("moneyNotEnough"));
		Assert.False(Find("stone1").transform.GetChild(2).renderer.enabled);
		Game.playersWood = 500;
		Wait(1.1f);
		// The fourth tower is locked on level 3: its greyed icon shows even with 500 wood, and a
		// tap after its button builds nothing and costs nothing.
		Assert.True(Shows("塔4_灰"));
		Click(0.64f, 0.9f);
		Engine.Tap("stone1");
		Assert.NotNull(Find("stone1"));
		Assert.Equal(500, Game.playersWood);
	}

	[Fact]
	public void TowersKillEnemiesForWoodAndScoreLeavingWreckAndExplosion()
	{
		Load(3);
		Build(0.34f, "stone1");
		Build(0.44f, "stone2");
		// Keeps the x of the second enemies-left bar, which must move left once an enemy dies.
		var bar = Game.leftEnemiesTexturesRect[1].x;
		while (Game.killedEnemies == 0 && Time.time < 20) Engine.Step();
		Assert.Equal(1, Game.killedEnemies);
		Assert.Equal(100, Game.playerScore);
		// Two towers cost 150 and one kill pays 20 wood. The kill also gives 100 score.
		Assert.Equal(500 - 150 + 20, Game.playersWood);
		Assert.Equal(2, Game.enemiesLeft);
		Assert.True(Heard("towerFire") && Heard("arrowHit") && Heard("death"));
		Assert.NotNull(Find("wreck(Clone)"));
		Assert.NotNull(Find("explosion(Clone)"));
		// The camera is away from its rest point (0, 4.2, 0) after the kill. Three seconds later
		// it is back there, and the wreck and explosion are gone.
		Assert.NotEqual(new Vector3(0, 4.2f, 0), Camera.main.transform.position);
		Assert.True(Game.leftEnemiesTexturesRect[1].x < bar);
		Wait(3);
		Assert.Null(Find("wreck(Clone)"));
		Assert.Null(Find("explosion(Clone)"));
		Assert.Equal(new Vector3(0, 4.2f, 0), Camera.main.transform.position);
	}

	[Fact]
	public void LaserTowerShowsItsLineWhileFiring()
	{
		Load(3);
		Build(0.54f, "stone1");
		var line = Find("tower3").GetComponent<LineRenderer>();
		bool shown = false;
		// Steps at most 300 frames, waiting for the laser tower's line to switch on.
		for (int i = 0; i < 300 && !shown; i++) { Engine.Step(); shown = line.enabled; }
		Assert.True(shown);
		var target = Find("tower3").transform.GetChild(0).GetComponent<Tower_double_fire_point>().target;
		// The line's first point lies on the target of the tower's fire point, within 0.1.
		Assert.InRange(Vector3.Distance(target.position, line.positions[0]), 0, 0.1f);
		Wait(0.5f);
		Assert.False(line.enabled);
		// The hit particle appears within five seconds and is gone 0.4 seconds later.
		WaitFor(() => Find("beHitedParticle(Clone)"), 5);
		Wait(0.4f);
		Assert.Null(Find("beHitedParticle(Clone)"));
	}

	[Fact]
	public void TowerAimsAtTheClosestVisibleEnemyInRangeAndArrowsHitWithinTheirDamage()
	{
		Load(3);
		Build(0.34f, "stone1");
		var tower = Find("tower").transform.GetChild(0).GetComponent<Tower>();
		// After 4.3 seconds both enemies are on the field, so the test can place them by hand.
		Wait(4.3f);
		var (near, far) = (Find("enemy1(Clone)").transform, Find("enemy2(Clone)").transform);
		near.position = new Vector3(-3.5f, 0, 1.2f);
		far.position = new Vector3(-4, 0, -1.5f);
		tower.getClosestEnemy();
		Assert.Equal(near, tower.target.root);
		// Re-tagging the enemy's aim child (child 3) as "hide" makes the tower skip it, even
		// though it is nearer.
		near.GetChild(3).tag = "hide";
		tower.getClosestEnemy();
		Assert.Equal(far, tower.target.root);
		// At z -2.1 the far enemy is out of range, and the near one is still hidden, so the tower
		// ends up with no target.
		far.position = new Vector3(-4, 0, -2.1f);
		tower.getClosestEnemy();
		Assert.Null(tower.target);
		// Creates 50 arrows. Their damage must stay within 15 to 30 and must not all be the same.
		var damages = Enumerable.Range(0, 50).Select(_ => ((GameObject)Object.Instantiate(tower.projPrefab)).GetComponent<ArrowScript>().shangHai).ToList();
		Assert.All(damages, d => Assert.InRange(d, 15, 30));
		Assert.True(damages.Distinct().Count() > 1);
	}

	[Fact]
	public void TappingATowerOffersUpgradeAndSell()
	{
		Load(4);
		Build(0.34f, "stone1");
		Engine.Tap("tower");
		// Tapping a tower shows its upgrade button beside it, here at x -3.1.
		Assert.Equal(-3.1f, Find("updateButton").transform.position.x, 2);
		Assert.Equal("塔一升级按钮", Find("updateButton").renderer.material.mainTexture.name);
		Engine.Tap("updateButton");
		Engine.Step();
		Assert.Null(Find("tower"));
		Assert.NotNull(Find("tower_lv2(Clone)"));
		// The level 1 to level 2 upgrade costs 50. The new tower appears on the frame after the
		// tap.
		Assert.Equal(500 - 50 - 50, Game.playersWood);
		// With 60 wood the level 3 upgrade (100) is out of reach: the button is greyed and the tap
		// changes nothing.
		Game.playersWood = 60;
		Engine.Tap("tower_lv2(Clone)");
		Assert.Equal("塔一升级按钮 灰", Find("updateButton").renderer.material.mainTexture.name);
		Engine.Tap("updateButton");
		Engine.Step();
		Assert.NotNull(Find("tower_lv2(Clone)"));
		Assert.Equal(60, Game.playersWood);
		Game.playersWood = 500;
		Engine.Tap("tower_lv2(Clone)");
		Engine.Tap("updateButton");
		Engine.Step();
		Assert.Equal(400, Game.playersWood);
		Engine.Tap("tower_lv3(Clone)");
		// At level 3 the button shows "max" and a tap leaves the tower as it is.
		Assert.Equal("max", Find("updateButton").renderer.material.mainTexture.name);
		Engine.Tap("updateButton");
		Engine.Step();
		Assert.NotNull(Find("tower_lv3(Clone)"));
		Engine.Tap("tower_lv3(Clone)");
		// Selling gives back 60 wood and puts a new stone where the tower stood, at x -4.
		Engine.Tap("salseButton");
		Engine.Step();
		Assert.Null(Find("tower_lv3(Clone)"));
		Assert.Equal(400 + 60, Game.playersWood);
		Assert.Contains(GameObject.FindGameObjectsWithTag("shitou"), s => s.name == "tafang dibiao_spe(Clone)(Clone)" && s.transform.position.x == -4);
		Build(0.44f, "stone2");
		Engine.Tap("totem");
		Engine.Tap("updateButton");
		Engine.Step();
		// With 150 wood the totem's second upgrade does not happen, so its cost is above 150.
		Game.playersWood = 150;
		Engine.Tap("totem_lv2(Clone)");
		Engine.Tap("updateButton");
		Engine.Step();
		Assert.NotNull(Find("totem_lv2(Clone)"));
		Assert.Equal(150, Game.playersWood);
	}

	[Fact]
	public void CameraPansPinchesBetweenItsBoundsAndDriftsBack()
	{
		Load(5);
		var cam = Camera.main.transform;
		// A drag moves the camera against the finger by 0.018 per pixel: a delta of (-50, 20)
		// gives x 0.9 and z -0.36.
		Engine.Touches(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(-50, 20) });
		Assert.Equal(new Vector3(0.9f, 4.2f, -0.36f), cam.position);
		// Pinching in lifts the camera to about y 7 within a second and sets x to 0. Pinching out
		// brings it back to about 4.1.
		Program.Run(new[] { "pinch", "in" });
		Wait(1);
		Assert.InRange(cam.position.y, 6.9f, 7.1f);
		Assert.Equal(0, cam.position.x);
		Program.Run(new[] { "pinch", "out" });
		Wait(1);
		Assert.InRange(cam.position.y, 4.0f, 4.2f);
		// The camera at x -5 is past the left bound and drifts back to -3 within a second.
		cam.position = new Vector3(-5, cam.position.y, 0);
		Wait(1);
		Assert.Equal(-3, cam.position.x, 2);
		// pinches one after another, the last turning back, zoom once, at its own speed
		float y = cam.position.y;
		Program.Run(new[] { "pinch", "in" });
		Program.Run(new[] { "pinch", "in" });
		// Two pinches in a row move the camera at most 0.61 right away. The zoom then plays out
		// over time, and one second after the third pinch the camera rests near y 7.
		Assert.InRange(cam.position.y, y, y + 0.61f);
		Program.Run(new[] { "pinch", "out" });
		Wait(1);
		Assert.InRange(cam.position.y, 6.9f, 7.1f);
	}
}
