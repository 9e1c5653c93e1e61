/*
 * Checks effects that must appear and disappear on time, and enemy behaviour seen on screen. The
 * effects are the tower range ring, muzzle flash, hit effect and base repair frames. The enemy
 * behaviour covers walk pictures chosen by angle, robots stopping and starting, the stealth zone,
 * the hidden tank and the path guide. The last test covers the scene transition back to the menu
 * and the tip menu's way to level select.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class EffectsTests : Play
{
	[Fact]
	public void TowerEffectsComeAndGoOnTime()
	{
		Load(3);
		Click(0.34f, 0.9f);
		Engine.Tap("stone1");
		Engine.Step();
		// The range ring appears on the frame after building and is gone within 3.1 seconds.
		Assert.NotNull(Find("drawHitRange(Clone)"));
		Wait(3.1f);
		Assert.Null(Find("drawHitRange(Clone)"));
		while (!Find("muzzleFlash(Clone)") && Time.time < 20) Engine.Step();
		var flash = Find("muzzleFlash(Clone)").transform;
		Engine.Step();
		// After one frame the flash has a scale between 0.5 and 1.5 and a rotation other than 0.
		Assert.InRange(flash.localScale.x, 0.5f, 1.5f);
		Assert.NotEqual(0, flash.localEulerAngles.z);
		while (!Find("tankHitedEffect(Clone)") && Time.time < 20) Engine.Step();
		Wait(0.2f);
		Assert.Null(Find("muzzleFlash(Clone)"));
		Assert.Null(Find("tankHitedEffect(Clone)"));
		// The base's texture changes within 0.6 seconds, so its repair pictures animate.
		var repair = Find("base").renderer.material;
		var pic = repair.mainTexture.name;
		Wait(0.6f);
		Assert.NotEqual(pic, repair.mainTexture.name);
	}

	[Fact]
	public void WalkPicturesFollowTheAngleAndRobotsStopAndGo()
	{
		Load(5);
		Wait(2.5f);
		var enemy = Find("enemy1(Clone)");
		// Walking straight from the start uses picture set 0. Moving the enemy to x 3 changes its
		// angle, so set 8 is used.
		Assert.StartsWith("enemy1_walk0_", enemy.transform.GetChild(1).renderer.material.mainTexture.name);
		enemy.transform.position = new Vector3(3, 0, 1.2f);
		Wait(0.5f);
		Assert.StartsWith("enemy1_walk8_", enemy.transform.GetChild(1).renderer.material.mainTexture.name);
		Wait(2);
		var robot = Find("enemy5(Clone)").GetComponent<EnemyScript>();
		// Over 30 frames the robot's speed takes both 0 and 1.8, so it stops and moves again.
		var speeds = Enumerable.Range(0, 30).Select(_ => { Engine.Step(); return robot.accel; }).Distinct().ToList();
		Assert.Contains(0f, speeds);
		Assert.Contains(1.8f, speeds);
	}

	[Fact]
	public void StealthZoneHidesEnemiesFromTowersWhileInside()
	{
		Load(3);
		Wait(2.1f);
		var aim = Find("enemy1(Clone)").transform.GetChild(3).gameObject;
		while (aim.transform.position.x < 0.5f) Engine.Step();
		Assert.Equal("hide", aim.tag);
		while (aim.transform.position.x < 2.5f) Engine.Step();
		Assert.Equal("enemyAim", aim.tag);
	}

	[Fact]
	public void HiddenTankShowsAtItsAppearPoint()
	{
		Load(4);
		Wait(4.1f);
		var tank = Find("enemy3(Clone)").GetComponent<EnemyScript>();
		Engine.Step();
		Assert.True(tank.isHide);
		Assert.Equal("hide", tank.thisAim.tag);
		// A hidden tank is drawn at alpha 0.1. After waypoint 6 and half a second it is visible
		// and can be aimed at again.
		Assert.Equal(0.1f, tank.thisTankPlan.renderer.material.color.a, 3);
		while (tank.currentWaypoint < 6) Engine.Step();
		Wait(0.5f);
		Assert.Equal("enemyAim", tank.thisAim.tag);
		Assert.True(tank.thisTankPlan.renderer.material.color.a > 0.9f);
	}

	[Fact]
	public void PathGuideWalksTheRouteAndGoes()
	{
		Load(2);
		var guide = Find("wayTiper");
		Wait(1);
		// The guide has moved right of x -6 within a second. After seven seconds it is gone.
		Assert.True(guide.transform.position.x > -6);
		Wait(6);
		Assert.Null(Find("wayTiper"));
	}

	[Fact]
	public void TransitionReturnsToTheMenuAndTipMenuContinuesToLevelSelect()
	{
		Load(3);
		// An object named "transition" with a one-second clip and playGroundGradualAnimation loads
		// scene 0 once the clip ends.
		var transition = new GameObject("transition");
		transition.AddComponent<Animation>().clip = new AnimationClip { length = 1 };
		transition.AddComponent<playGroundGradualAnimation>();
		Wait(1.2f);
		Assert.Equal(0, Engine.LoadedLevel);
		Get<MainMenu>("MainMenu").loadPayMenu(3);
		Engine.Step();
		// The button on the tip menu opens level select and closes the tip menu.
		Click(0.3f, 0.85f);
		Assert.NotNull(Find("selectLevel"));
		Assert.Null(Find("tipPayMoneyMenu"));
	}
}
