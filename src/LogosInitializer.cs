/*
 * Shows each logo in turn between screen fades, then goes to the start scene by way of the loading
 * scene. With no logos, or when any key is pressed, it goes there at once. Each logo is visible
 * for 1+waitTimeIn seconds, fades out over 1 second, then leaves a blank screen for waitTimeOut
 * seconds; the defaults give 3+1+2 = 6 seconds per logo.
 */
using UnityEngine;
using System.Collections;

public class LogosInitializer : MonoBehaviour
{
	public ScreenFade fade;
	public GameObject[] logos = new GameObject[0];

	public float waitTimeIn = 2f;
	public float waitTimeOut = 2f;

	void Start ()
	{
		if (logos.Length > 0)
		{
			StartCoroutine("CoStart");
		}
		else
		{
			GoToStartScene();
		}
	}
	
	void Update () 
	{
		// anyKey stays true while a key is held. StopCoroutine by name matches the string form
		// used to start CoStart.
		if(Input.anyKey)
		{
			StopCoroutine("CoStart");
			GoToStartScene();
		}
	}	
	
	private IEnumerator CoStart()
	{
		// All logos are hidden first so that only the current one is visible.
		for (int i = 0; i < logos.Length; i++)
		{
			logos[i].SetActive(false);
		}

		for (int i = 0; i < logos.Length; i++)
		{
			logos[i].SetActive(true);
			fade.FadeScreen(false);
			yield return new WaitForSeconds(1 + waitTimeIn);
			fade.FadeScreen(true);
			yield return new WaitForSeconds(1.0f);									
			logos[i].SetActive(false);
			yield return new WaitForSeconds(waitTimeOut);
		}
		
		fade.FadeScreen(true);
		yield return new WaitForSeconds(1.0f);
		GoToStartScene();
		yield return null;
	}
	
	/// <summary>
	/// The loading scene is loaded first and the start scene is queued as LoadingManager.nextLevel for
	/// that scene to load after its fade.
	/// </summary>
	private void GoToStartScene()
	{
		LoadingManager.nextLevel = MainControl.SCENE_NAMES[(int)MainControl.SceneNamesList.StartScene];
		Application.LoadLevel(MainControl.SCENE_NAMES[(int)MainControl.SceneNamesList.LoadScene]);
	}	
}
