/*
 * Follows the game across scenes, keeping progress in prefs. Covered: the prologue unlocking level
 * 2, level select with locked levels and its other buttons, the briefing, the airstrike and its
 * bomb count, pause and speed, and the pause menu's submenus. Also covered: the win score, the
 * lose screen, the tutorial, and the special endings of levels 8, 11 and 12. ShopTests checks the
 * score-for-bomb exchange.
 */
using System.Linq;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class ProgressionTests : Play
{

	[Fact]
	public void PrologueShowsThreePagesThenUnlocksLevelTwoAndOpensLevelSelect()
	{
		Load(1);
		Assert.True(Shows("prologue0"));
		// Each click at the top right turns a prologue page. The third click stores level 2 as
		// unlocked and opens level select.
		Click(0.9f, 0.1f);
		Click(0.9f, 0.1f);
		Assert.True(Shows("prologue2"));
		Assert.Equal(0, PlayerPrefs.GetInt("lastPlayLevel"));
		Click(0.9f, 0.1f);
		Assert.Equal(2, PlayerPrefs.GetInt("lastPlayLevel"));
		Assert.NotNull(Find("selectLevel"));
		Assert.Null(Find("appraise"));
	}

	[Fact]
	public void LevelSelectOpensOnlyUnlockedLevelsAndItsOtherButtons()
	{
		Load(0);
		Click(0.5f, 0.58f);
		// Level 2 is still locked, so its button opens no briefing.
		Click(0.43f, 0.37f);
		Assert.Null(Find("missionMenu"));
		Click(0.5f, 0.82f);
		// The stats panel draws its last 11 records as the four-digit player number followed by
		// seven zeros.
		Assert.Equal(PlayerPrefs.GetInt("playerName").ToString("0000") + "0000000", string.Concat(Engine.Screen.Skip(Engine.Screen.Count - 11).Select(r => r.Text)));
		Click(0.1f, 0.1f);
		Click(0.24f, 0.82f);
		Assert.NotNull(Find("buyMenu"));
		Load(0);
		Click(0.5f, 0.58f);
		Click(0.28f, 0.37f);
		Assert.Equal(1, Engine.LoadedLevel);
		// Three page turns finish the prologue and unlock level 2, so its button now opens the
		// briefing.
		Click(0.9f, 0.1f); Click(0.9f, 0.1f); Click(0.9f, 0.1f);
		Click(0.43f, 0.37f);
		Assert.NotNull(Find("missionMenu"));
		Assert.Equal(2, missionMenu.selectLv);
		PlayerPrefs.SetInt("lastPlayLevel", 12);
		Load(0);
		Click(0.5f, 0.58f);
		// With level 12 unlocked, that button opens the briefing of level 12.
		Click(0.74f, 0.63f);
		Assert.Equal(12, missionMenu.selectLv);
		Load(0);
		Click(0.5f, 0.58f);
		Click(0.77f, 0.82f);
		Assert.Equal(0, Engine.LoadedLevel);
		Assert.Null(Find("selectLevel"));
	}

	[Fact]
	public void BriefingShowsTheLevelAndStartsItOrGoesBack()
	{
		PlayerPrefs.SetInt("lastPlayLevel", 5);
		Load(0);
		Click(0.5f, 0.58f);
		Click(0.25f, 0.5f);
		Assert.True(Shows("task_gut_5") && Shows("task_mission_5") && Shows("task_map_5"));
		Click(0.36f, 0.92f);
		Assert.NotNull(Find("selectLevel"));
		Click(0.25f, 0.5f);
		// The back button returns to level select. The start button loads the chosen level, and
		// Game carries its number.
		Click(0.16f, 0.92f);
		Assert.Equal(5, Engine.LoadedLevel);
		Assert.Equal(5, Game.currentLevel);
	}

	[Fact]
	public void AirstrikeFliesTheChosenLaneAndUsesABomb()
	{
		PlayerPrefs.SetInt("currentTotalBombPlane", 3);
		Load(4);
		Wait(3);
		var enemy = Find("enemy2(Clone)").GetComponent<HealthBarScript>();
		// Without touching a lane, the lanes appear only after a short delay. Tapping the third
		// lane uses one of three bombs and plays the plane sound.
		Click(0.79f, 0.9f);
		Assert.Null(Find("lane1"));
		Wait(1);
		Engine.Tap("lane3");
		Assert.Null(Find("bombLineSelect"));
		Assert.Equal(2, Game.currentTotalBombPlane);
		Assert.Equal(1, Game.bombUseTimes);
		Assert.True(Heard("plane"));
		Wait(0.5f);
		// The plane flies at z -1.8 on the third lane. Its explosions sit at distinct x and have
		// hurt the enemy below 90 health.
		Assert.Equal(-1.8f, Find("bombPlane").transform.position.z);
		Assert.NotNull(Find("tankBoomb(Clone)"));
		var booms = Engine.SceneObjects().Where(g => g.name == "tankBoomb(Clone)").ToList();
		Assert.Equal(booms.Count, booms.Select(g => g.transform.position.x).Distinct().Count());
		Assert.True(enemy.currHealth < 90);
		Wait(2);
		// Two seconds later the bomb has been released and the explosions are gone.
		Assert.True(Game.planeBombReleaseFlag);
		Assert.Null(Find("tankBoomb(Clone)"));
	}

	[Fact]
	public void AirstrikeWithNoBombsDoesNothing()
	{
		Load(4);
		// With no bombs the button shows no lanes and counts no use.
		Click(0.79f, 0.9f);
		Wait(1);
		Assert.Null(Find("lane1"));
		Assert.Equal(0, Game.bombUseTimes);
	}

	[Fact]
	public void PauseAndSpeedButtonsToggleTime()
	{
		Load(4);
		// The first button toggles pause, with time scale 0 while paused. The second switches
		// between double and normal speed.
		Click(0.06f, 0.9f);
		Assert.True(Game.pause);
		Assert.Equal(0, Time.timeScale);
		Click(0.06f, 0.9f);
		Assert.False(Game.pause);
		Click(0.15f, 0.9f);
		Assert.Equal(2, Time.timeScale);
		Click(0.15f, 0.9f);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PauseMenuRestartsHelpsResumesAndQuits()
	{
		Load(4);
		Wait(2.5f);
		// The pause menu stops time. Its help button shows the first help picture, and another
		// click closes it.
		Click(0.93f, 0.75f);
		Assert.NotNull(Find("PauseMenu"));
		Assert.Equal(0, Time.timeScale);
		Click(0.5f, 0.5f);
		Assert.True(Shows("帮助图0"));
		Click(0.5f, 0.5f);
		Assert.False(PauseMenu.helppicFlag);
		Click(0.5f, 0.64f);
		Assert.Null(Find("PauseMenu"));
		Assert.False(Game.pause);
		Assert.Equal(1, Time.timeScale);
		Click(0.93f, 0.75f);
		// Restart asks first. Its second button (0.56) cancels and resumes the game, and its first
		// (0.43) reloads level 4 with no enemies yet.
		Click(0.5f, 0.26f);
		Assert.NotNull(Find("againMenu"));
		Click(0.56f, 0.56f);
		Assert.Null(Find("PauseMenu"));
		Assert.Equal(1, Time.timeScale);
		Click(0.93f, 0.75f);
		Click(0.5f, 0.26f);
		Click(0.43f, 0.56f);
		Assert.Equal(4, Engine.LoadedLevel);
		Assert.Null(Find("enemy1(Clone)"));
		Build(0.34f, "stone1", "stone2", "stone3", "stone4");
		WaitFor(() => Game.killedEnemies > 0);
		Click(0.93f, 0.75f);
		Click(0.5f, 0.76f);
		Assert.NotNull(Find("backMenu"));
		// Opening the leave dialog already saves the kills to prefs. Cancel resumes the game, and
		// confirm loads scene 0.
		Assert.Equal(Game.killedEnemies, PlayerPrefs.GetInt("killedEnemies"));
		Click(0.56f, 0.56f);
		Assert.Null(Find("backMenu"));
		Assert.Equal(1, Time.timeScale);
		Click(0.93f, 0.75f);
		Click(0.5f, 0.76f);
		Click(0.43f, 0.56f);
		Assert.Equal(0, Engine.LoadedLevel);
	}

	[Fact]
	public void VolumeMenuFromThePauseMenuSetsEveryTowersSoundAndReturnsThere()
	{
		Load(4);
		Build(0.34f, "stone1");
		Click(0.93f, 0.75f);
		// The volume menu opened from pause sets the effects volume of every tower's audio source
		// and the warning sound. It sets the music volume on "game" and then returns to the pause
		// menu.
		Click(0.5f, 0.39f);
		Click(0.41f + 0.283f * 0.2f, 0.49f);
		Click(0.41f + 0.283f * 0.8f, 0.65f);
		Click(0.68f, 0.34f);
		Assert.Equal(0.8f, Find("tower").GetComponentInChildren(typeof(AudioSource)).GetComponent<AudioSource>().volume, 2);
		Assert.Equal(0.8f, Game.moneyNotEnough.volume, 2);
		Assert.Equal(0.2f, Find("game").audio.volume, 2);
		Assert.NotNull(Find("PauseMenu"));
	}

	[Fact]
	public void WinningScoresSavesAndUnlocksTheNextLevel()
	{
		PlayerPrefs.SetInt("currentTotalBombPlane", 3);
		PlayerPrefs.SetInt("positionScore", 1000);
		PlayerPrefs.SetInt("lastPlayLevel", 3);
		Load(3);
		Build(0.34f, "stone1");
		Build(0.44f, "stone2");
		Build(0.54f, "stone4");
		Wait(6);
		Click(0.79f, 0.9f);
		Wait(1);
		Engine.Tap("lane2");
		WaitFor(() => Find("winGUI"));
		int wood = Game.playersWood, health = Game.baseHealth, kills = Game.playerScore;
		// The win adds 0.5 × wood + 1.5 × health + score + 2 × 200 to the stored score, truncated.
		// Wood 300, health 20 and score 500 add 1080, giving 2080.
		Assert.Equal(1000 + (int)(0.5f * wood + 1.5f * health + kills + 2 * 200), PlayerPrefs.GetInt("positionScore"));
		Assert.Equal(4, PlayerPrefs.GetInt("lastPlayLevel"));
		Assert.Equal(wood, PlayerPrefs.GetInt("LastLevelPlayerWoods"));
		Assert.Equal(Game.killedEnemies, PlayerPrefs.GetInt("killedEnemies"));
		Assert.Equal(2, PlayerPrefs.GetInt("currentTotalBombPlane"));
		Assert.True(Heard("win"));
		Click(0.6f, 0.76f);
		Assert.NotNull(Find("selectLevel"));
	}

	[Fact]
	public void LoseScreenRetriesOrReturnsToLevelSelect()
	{
		Load(3);
		WaitFor(() => Find("loseGUI"));
		Engine.Step();
		Click(0.7f, 0.58f);
		Assert.NotNull(Find("selectLevel"));
		Load(3);
		WaitFor(() => Find("loseGUI"));
		Engine.Step();
		Click(0.5f, 0.49f);
		Assert.Equal(3, Engine.LoadedLevel);
		Assert.NotNull(Find("game"));
	}

	[Fact]
	public void TutorialLevelEndsWithTheAirstrikeThenTheWinScreen()
	{
		Load(2);
		// The tutorial starts paused until the help screen is clicked away. Later it pauses again
		// with five enemies on the field and one bomb given.
		Assert.True(Game.pause);
		Click(0.5f, 0.5f);
		Assert.False(Game.pause);
		Build(0.34f, "stone1");
		Build(0.34f, "stone2");
		Build(0.44f, "stone3");
		WaitFor(() => Game.pause);
		Assert.Equal(1, Game.currentTotalBombPlane);
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("enemy").Length);
		Click(0.79f, 0.9f);
		// Four clicks page through the airstrike help. The next click on the button shows the
		// lanes.
		for (int page = 0; page < 4; page++) Click(0.5f, 0.5f);
		Click(0.79f, 0.9f);
		Wait(1);
		Engine.Tap("lane1");
		Assert.False(Game.pause);
		WaitFor(() => Find("winGUI"), 10);
		Assert.Empty(GameObject.FindGameObjectsWithTag("enemy"));
		Assert.Equal(3, PlayerPrefs.GetInt("lastPlayLevel"));
		Click(0.75f, 0.76f);
		Assert.Equal(0, Engine.LoadedLevel);
	}

	[Fact]
	public void LevelEightEndsWithAnAirstrikeOfItsOwn()
	{
		Load(8);
		Game.playersWood = 2000;
		Build(0.64f, "stone1", "stone2", "stone3", "stone4");
		// On level 8, the game waits up to 90 seconds for the level's own airstrike and its single
		// bomb.
		WaitFor(() => Game.planeBombFlag && Game.currentTotalBombPlane == 1, 90);
		Click(0.79f, 0.9f);
		Wait(1);
		Engine.Tap("lane1");
		WaitFor(() => Find("winGUI"), 10);
		Assert.Equal(9, PlayerPrefs.GetInt("lastPlayLevel"));
		Click(0.6f, 0.76f);
		Wait(2.5f);
		Assert.Null(Find("winGUI"));
		Assert.NotNull(Find("selectLevel"));
	}

	[Fact]
	public void LevelElevenEndsInTheSpecialScreenThatLeadsToTwelve()
	{
		PlayerPrefs.SetInt("currentTotalBombPlane", 3);
		Load(11);
		Game.playersWood = 2000;
		Build(0.64f, "stone1", "stone2", "stone3", "stone4");
		Click(0.79f, 0.9f);
		Wait(1);
		Engine.Tap("lane1");
		WaitFor(() => Find("winGUI"), 90);
		Engine.Step();
		Assert.True(Shows("特殊失败-第九关"));
		// Winning level 11 shows its special screen and stores one bomb use. The screen's button
		// opens the level 12 briefing.
		Assert.Equal(1, PlayerPrefs.GetInt("Lv9BombPlaneUseTimes"));
		Click(0.45f, 0.59f);
		Assert.Equal(12, missionMenu.selectLv);
		Assert.True(Shows("task_gut_12"));
		Click(0.16f, 0.92f);
		Assert.Equal(12, Engine.LoadedLevel);
		Assert.Equal(2, Game.currentTotalBombPlane);
	}

	[Fact]
	public void LevelTwelveShowsItsEndingTenSecondsAfterWinOrLoss()
	{
		Load(12);
		WaitFor(() => Find("loseGUI"), 90);
		// The ending is not shown 9.5 seconds after the loss, but it is after 10.1.
		Wait(9.5f);
		Assert.Null(Find("lv12failEndMenu"));
		Wait(0.6f);
		Assert.True(Shows("第十章失败结局"));
		Click(0.9f, 0.05f);
		Assert.NotNull(Find("selectLevel"));
		PlayerPrefs.SetInt("currentTotalBombPlane", 3);
		PlayerPrefs.SetInt("Lv9BombPlaneUseTimes", 1);
		Load(12);
		Game.playersWood = 5000;
		Build(0.64f, "stone1", "stone2", "stone3", "stone4", "stone5");
		Click(0.79f, 0.9f);
		Wait(1);
		Engine.Tap("lane1");
		WaitFor(() => Find("winGUI"), 90);
		Assert.Equal(1, PlayerPrefs.GetInt("currentTotalBombPlane"));
		Wait(10.1f);
		Assert.True(Shows("第十章胜利结局"));
		Click(0.9f, 0.05f);
		// After a win, the ending's button leads to the ranking scene instead of level select.
		Assert.Equal(Scenes.Ranking, Engine.LoadedLevel);
	}
}

public class ShopTests : Play
{
	[Fact]
	public void ExchangeTakesTheSquaredPriceForABomb()
	{
		PlayerPrefs.SetInt("positionScore", 1000);
		Load(0);
		Click(0.5f, 0.58f);
		Click(0.24f, 0.82f);
		// The first exchange costs 200 score for a bomb, and the second costs 800 (200 × 2²). That
		// leaves 0 and greys the button, so a third click changes nothing.
		Click(0.3f, 0.66f);
		Assert.Equal(800, PlayerPrefs.GetInt("positionScore"));
		Assert.Equal(1, PlayerPrefs.GetInt("currentTotalBombPlane"));
		Assert.Equal(1, PlayerPrefs.GetInt("exchangeCounter"));
		Click(0.3f, 0.66f);
		Assert.Equal(0, PlayerPrefs.GetInt("positionScore"));
		Assert.True(Shows("商店界面-兑换-灰"));
		Click(0.3f, 0.66f);
		Assert.Equal(0, PlayerPrefs.GetInt("positionScore"));
		Assert.Equal(2, PlayerPrefs.GetInt("currentTotalBombPlane"));
		Click(0.68f, 0.8f);
		Assert.NotNull(Find("selectLevel"));
	}
}
