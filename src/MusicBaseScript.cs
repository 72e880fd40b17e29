/*
 * Music player built on MAudioSource. It takes its volume from the SoundManager music setting and
 * follows MusicVolumeChange. On PlayMusic it switches to the clip whose array slot matches the
 * requested MusicName.
 */
using UnityEngine;

public class MusicBaseScript : MAudioSource
{
    [SerializeField] private AudioClip[] _musicClips;

    protected override void InitVolume()
    {
        base.InitVolume();
        if (SoundManager)
        {
            audioSource.volume = SoundManager.MusicVolume;
        }
    }

    protected override void Subscribe()
    {
        base.Subscribe();
        SoundManager.MusicVolumeChange += SetVolume;
        SoundManager.PlayMusic += PlayMusicClip;
    }

    /// <summary>
    /// Must remove exactly the handlers added in Subscribe.
    /// </summary>
    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        SoundManager.MusicVolumeChange -= SetVolume;
        SoundManager.PlayMusic -= PlayMusicClip;
    }

    protected virtual void PlayMusicClip(SoundManager.MusicName musicClipName)
    {
        // The enum's numeric value is the array index, so _musicClips must follow MusicName order.
        // For example, Game (1) needs at least two clips; otherwise the request is ignored and the
        // current clip keeps playing.
        int index = (int) musicClipName;
        if (index >= _musicClips.Length)
        {
            return;
        }
        audioSource.clip = _musicClips[index];
        audioSource.Play();
    }
}
