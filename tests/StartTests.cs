/*
 * Checks the opening scene flow on a fresh Play: the two logos, the loading scene and the start
 * menu. It also checks that a key press skips the logos and that LoadingManager loads its next
 * level once the fade ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void LogosLeadThroughLoadingToTheStartMenuWithFiveEmptyProfiles()
	{
		Play play = new Play();
		Assert.Equal("Logos", Application.loadedLevelName);
		play.Do("frames 1");
		Assert.True(Play.Shown("Logo01"));
		Assert.False(Play.Shown("Logo02"));
		play.Do("wait 6");
		Assert.False(Play.Shown("Logo01"));
		Assert.True(Play.Shown("Logo02"));
		play.Do("wait 7.1");
		Assert.Equal("LoadScene", Application.loadedLevelName);
		play.Do("wait 1.5");
		Assert.Equal("StartScene", Application.loadedLevelName);
		string screen = play.Screen();
		Assert.Contains("open: ProfilesPanel", screen);
		Assert.Equal(5, screen.Split('\n').Count(l => l.Contains("Click to create a profile and play")));
		Play.NoErrors();
	}

	[Fact]
	public void AnyKeySkipsTheLogos()
	{
		Play play = new Play();
		play.Do("press Space");
		Assert.Equal("LoadScene", Application.loadedLevelName);
	}

	[Fact]
	public void LoadingManagerLoadsNextLevelOnceItsFadeEnds_AndTheOldOneHearsNoMoreFades()
	{
		Play play = new Play();
		LoadingManager.nextLevel = "StartScene";
		Engine.LoadScene("LoadScene");
		play.Do("wait 0.9");
		Assert.Equal("LoadScene", Application.loadedLevelName);
		play.Do("wait 0.2");
		Assert.Equal("StartScene", Application.loadedLevelName);
		// A late fade-done signal naming LoadScene must not reload anything, because the
		// LoadingManager of the scene already left no longer hears fades.
		LoadingManager.nextLevel = "LoadScene";
		ScreenFade._FadeDone(true);
		play.Do("frames 1");
		Assert.Equal("StartScene", Application.loadedLevelName);
	}
}
