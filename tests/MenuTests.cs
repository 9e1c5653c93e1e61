/*
 * Works the main menu, scene 0. The first start stores both volumes at 0.5 and a four-digit player
 * number, which messageCarrier also holds. Its buttons open level select, the volume menu and the
 * ranking scene. The volume menu saves its two sliders and returns to the main menu. The exit
 * dialog can be cancelled or confirmed.
 */
using UnityEngine;
using UnityStandIn;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void MainMenuStoresDefaultsAndOpensItsMenus()
	{
		Load(0);
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("musicVolume"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("bgMusicVolume"));
		Assert.InRange(PlayerPrefs.GetInt("playerName"), 1000, 9999);
		Assert.Equal(PlayerPrefs.GetInt("playerName"), messageCarrier.playerName);
		Click(0.5f, 0.58f);
		Assert.NotNull(Find("selectLevel"));
		Load(0);
		Click(0.5f, 0.78f);
		Assert.NotNull(Find("setUpVolumeMenu"));
		Assert.Null(Find("MainMenu"));
		Load(0);
		Click(0.5f, 0.68f);
		Assert.Equal(Scenes.Ranking, Engine.LoadedLevel);
	}

	[Fact]
	public void VolumeMenuStoresTheSlidersAndReturnsToTheMainMenu()
	{
		Load(0);
		Click(0.5f, 0.78f);
		// The sliders span from 0.41 to 0.693 of the screen width. A click a quarter of the way
		// along sets 0.25, and one three quarters along sets 0.75.
		Click(0.41f + 0.283f * 0.25f, 0.49f);
		Click(0.41f + 0.283f * 0.75f, 0.65f);
		// The confirm button saves both values, keeps the effects volume in messageCarrier and
		// reopens the main menu.
		Click(0.68f, 0.33f);
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("bgMusicVolume"), 2);
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("musicVolume"), 2);
		Assert.Equal(0.75f, messageCarrier.musicVolume, 2);
		Assert.NotNull(Find("MainMenu"));
		Assert.Null(Find("setUpVolumeMenu"));
	}

	[Fact]
	public void ExitDialogCancelHidesItAndSureQuits()
	{
		Load(0);
		Click(0.9f, 0.08f);
		Assert.NotNull(Find("Exit"));
		// Cancel closes the dialog without quitting. The sure button at 0.36 requests quit.
		Click(0.62f, 0.6f);
		Assert.Null(Find("Exit"));
		Assert.False(Engine.QuitRequested);
		Click(0.9f, 0.08f);
		Click(0.36f, 0.6f);
		Assert.True(Engine.QuitRequested);
	}
}
