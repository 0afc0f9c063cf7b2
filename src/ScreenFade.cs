using UnityEngine;
using System.Collections;

/// <summary>
/// A full-screen sprite that fades to black or back to clear over one second of real time, so a
/// paused game still fades. _FadeDone is raised once the fade ends.
/// </summary>
public class ScreenFade : MonoBehaviour
{
	public delegate void FadeDone(bool fadeToBlack);
	public static FadeDone _FadeDone;

	public tk2dBaseSprite m_sprite;

	const float fadeTime = 1f;

	public void FadeScreen(bool fadeToBlack)
	{
		StopCoroutine("CoFade");
		StartCoroutine("CoFade", fadeToBlack);
	}

	public void SetScreenNormal()
	{
		StopCoroutine("CoFade");
		SetAlpha(0f);
	}

	IEnumerator CoFade(bool fadeToBlack)
	{
		float from = m_sprite.color.a;
		float to = fadeToBlack ? 1f : 0f;
		float init = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - init < fadeTime)
		{
			SetAlpha(Mathf.Lerp(from, to, (Time.realtimeSinceStartup - init) / fadeTime));
			yield return null;
		}
		// The end value is set exactly, so a clear screen reads alpha 0.
		SetAlpha(to);

		if (_FadeDone != null)
			_FadeDone(fadeToBlack);
	}

	void SetAlpha(float alpha)
	{
		Color color = m_sprite.color;
		color.a = alpha;
		m_sprite.color = color;
	}
}
