/*
 * Shows a message on a tk2dTextMesh in one of three colors. It fades the text in, holds it for
 * waitTime seconds, fades it out and clears it. Timing uses realtimeSinceStartup, so the fades
 * still run when Time.timeScale is 0. Enabling or disabling this component clears the text and
 * stops any fade.
 */
using UnityEngine;
using System.Collections;

public class MessageHelper : MonoBehaviour
{
    [HideInInspector]
    public enum ColorType { Normal, Positive, Negative };
    public tk2dTextMesh m_text;
    public ColorType colorType = ColorType.Normal;
    public Color negativeColor;
    public Color positiveColor;
    public Color normalColor;
    public float fadeTime = 0.1f;
    public float waitTime = 4;

    private void OnEnable()
    {
        if (m_text != null)
        {
            m_text.text = string.Empty;
        }
        StopAllCoroutines();
    }

    private void OnDisable()
    {
        if (m_text != null)
        {
            m_text.text = string.Empty;
        }
        StopAllCoroutines();
    }

    public void SetMessage(string _message, ColorType _color)
    {
        // Messages are dropped when there is no text mesh or it is inactive in the hierarchy.
        if (m_text == null || !m_text.gameObject.activeInHierarchy)
        {
            return;
        }

        StopCoroutine("FadeMessage");
        switch (_color)
        {
            case ColorType.Normal:
                m_text.color = normalColor;
                break;
            case ColorType.Positive:
                m_text.color = positiveColor;
                break;
            case ColorType.Negative:
                m_text.color = negativeColor;
                break;
            default:
                break;
        }
        // Alpha is forced to 0 after the color is chosen, so the alpha set on the color fields is
        // ignored and the text starts invisible.
        Color color = m_text.color;
        color.a = 0;
        m_text.color = color;
        m_text.text = _message;
        m_text.Commit();
        StartCoroutine("FadeMessage", true);
    }

    private IEnumerator FadeMessage(bool fadeIn)
    {
        if (fadeIn)
        {
            // Alpha rises by 0.1 at each step, so about 10 steps; with the default fadeTime of 0.1
            // the fade-in takes about 1 second.
            while (m_text.color.a < 1)
            {
                Color newColor = m_text.color;
                newColor.a += 0.1f;
                m_text.color = newColor;
                yield return WaitSeconds(fadeTime);
            }

            float init = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup - init < waitTime)
            {
                yield return null;
            }

            // The fade-out runs as a new coroutine, and this one then ends.
            StartCoroutine("FadeMessage", false);
        }
        else
        {
            while (m_text.color.a > 0)
            {
                Color newColor = m_text.color;
                newColor.a -= 0.1f;
                m_text.color = newColor;
                yield return WaitSeconds(fadeTime);
            }
            m_text.text = string.Empty;
            m_text.Commit();
            StopCoroutine("FadeMessage");
        }
    }

    /// <summary>
    /// Waits in real time, not scaled time, unlike WaitForSeconds.
    /// </summary>
    IEnumerator WaitSeconds(float _time)
    {
        float init = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - init < _time)
        {
            yield return null;
        }
    }
}
