/*
 * Sound-effect player built on MAudioSource. It reacts only to Play and Stop broadcasts that carry
 * its own SoundName. Its volume is taken from the SoundManager sound setting and kept in step with
 * it.
 */
using UnityEngine;

public class SoundBase : MAudioSource
{
    /// <summary>
    /// Chosen per component in the inspector; this is the only name the component answers to.
    /// </summary>
    [SerializeField] protected SoundManager.SoundName SoundName;

    protected override void InitVolume()
    {
        base.InitVolume();
        if (SoundManager)
        {
            audioSource.volume = SoundManager.SoundVolume;
        }
    }

    protected override void Subscribe()
    {
        base.Subscribe();
        SoundManager.SoundVolumeChange += SetVolume;
        SoundManager.Play += OnPlayEvent;
        SoundManager.Stop += StopEvent;
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        SoundManager.SoundVolumeChange -= SetVolume;
        SoundManager.Play -= OnPlayEvent;
        SoundManager.Stop -= StopEvent;
    }

    protected virtual void OnPlayEvent(SoundManager.SoundName sName)
    {
        // A matching request while the clip is already playing is ignored, so repeated calls do
        // not restart it.
        if (SoundName != sName || audioSource.isPlaying)
        {
            return;
        }
        
        audioSource.Play();
    }
    
    protected virtual void StopEvent(SoundManager.SoundName sName)
    {
        // Stop only acts when the matching sound is actually playing.
        if (SoundName != sName || !audioSource.isPlaying)
        {
            return;
        }
        
        audioSource.Stop();
    }
}
