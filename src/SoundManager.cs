/*
 * Plays named sound clips in response to three EventManager events, using the AudioSource
 * components on its own GameObject. Listeners are added in Awake and removed in OnDestroy. Every
 * play first checks GlobalRunningData.soundSwitch and loads the clip through ResourceManager.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    AudioSource[] audioSource;          //0是特效，1是背景

    void Awake()
    {
        // At least two AudioSource components are required, because indexes 0 and 1 are both used.
        this.audioSource = gameObject.GetComponents<AudioSource>();
        EventSingleton<EventManager>.Instance.addEventListener<string>(EventName.PlaySound, PlaySound);
        EventSingleton<EventManager>.Instance.addEventListener<string>(EventName.PlayDisposeSound, PlayDisposeSound);
        EventSingleton<EventManager>.Instance.addEventListener<string>(EventName.PlayOneSound, PlayOneSound);
    }

    void OnDestroy()
    {
        EventSingleton<EventManager>.Instance.removeEventListener<string>(EventName.PlaySound, PlaySound);
        EventSingleton<EventManager>.Instance.removeEventListener<string>(EventName.PlayDisposeSound, PlayDisposeSound);
        EventSingleton<EventManager>.Instance.removeEventListener<string>(EventName.PlayOneSound, PlayOneSound);
    }

    void PlaySound(string soundName)
    {
        // The PlaySound event stops source 1 before playing the effect; the PlayDisposeSound event
        // leaves source 1 playing.
        PlaySound(soundName, true);
    }

    void PlayDisposeSound(string soundName)
    {
        PlaySound(soundName, false);
    }

    void PlaySound(string soundName, bool disposeOther)
    {
        if (GlobalRunningData.soundSwitch == false)
        {
            return;
        }
        AudioClip audioClip = ResourceManager.LoadAudioClip(soundName);
        if (disposeOther)
        {
            audioSource[1].Stop();
        }
        audioSource[0].PlayOneShot(audioClip);
    }

    void PlayOneSound(string soundName)
    {
        if (GlobalRunningData.soundSwitch == false)
        {
            return;
        }
        AudioClip audioClip = ResourceManager.LoadAudioClip(soundName);
        // Plays on source 1, so a later PlaySound event stops this clip.
        audioSource[1].PlayOneShot(audioClip);
    }
}
