/*
 * Drives a clickable sprite button: it swaps between the pressed and normal sprite names, plays a
 * click sound, and invokes a method by name on another component.
 */
using UnityEngine;

public class ButtonHelper : MonoBehaviour {
    
    public tk2dBaseSprite m_sprite;
    public string spriteNameSelected = "Button_Pressed";
    public string spriteNameDefault = "Button_Normal";

    public MonoBehaviour methodInvoker;
    public string methodToInvoke = string.Empty;

    public AudioClip soundFX;
    public AudioSource audioSource_Clicks;
    
    void Start()
    {
        // If no source is assigned, one is added at startup so PlaySound has something to play
        // through.
        if(audioSource_Clicks == null)
        {
            audioSource_Clicks = this.gameObject.AddComponent<AudioSource>();
            audioSource_Clicks.clip = soundFX;
        }
    }

    public void SetSpriteSelected()
    {
        m_sprite.SetSprite(spriteNameSelected);
    }

    public void SetSpriteDefault()
    {
        m_sprite.SetSprite(spriteNameDefault);
    }

    public void CallMethod()
    {
        PlaySound();
        // The click sound plays even when no target or method name is set.
        if (!methodInvoker || string.IsNullOrEmpty(methodToInvoke))
            return;

        methodInvoker.Invoke(methodToInvoke, 0);
    }

    public void PlaySound()
    {
        if(audioSource_Clicks != null)
        {
            audioSource_Clicks.clip = soundFX;
            audioSource_Clicks.loop = false;
            // Volume is read on every play, so SFX setting changes apply to the next click.
            audioSource_Clicks.volume = MainControl.volume_SFX;
            audioSource_Clicks.Play();
        }
    }
}
