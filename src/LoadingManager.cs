/*
 * Fades the screen in on Start and loads the scene named in the static nextLevel when ScreenFade
 * raises _FadeDone. The scene that loads this one must set nextLevel first, as LogosInitializer
 * does. The handler ignores fadeToBlack, so any finished fade starts the load, and it listens only
 * while this component is enabled.
 */
using UnityEngine;

public class LoadingManager : MonoBehaviour
{
	public static string nextLevel = string.Empty;

	public ScreenFade fade;

    void OnEnable()
	{
		ScreenFade._FadeDone += LoadGameAfterFade;
	}

	void OnDisable()
	{
		ScreenFade._FadeDone -= LoadGameAfterFade;
	}
	
	void Start () 
	{
		fade.FadeScreen(false);
	}
	
	void LoadGameAfterFade(bool fadeToBlack)
	{
		Application.LoadLevel(nextLevel);
	}
}
