/*
 * Base for audio components that pause and resume their AudioSource on SoundManager's AudioPause
 * and AudioResume events. It subscribes in Start when a SoundManager instance exists and
 * unsubscribes on destroy. Subclasses can override InitVolume, which runs in Start, to set the
 * starting volume.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MAudioSource : MonoBehaviour
{
    protected AudioSource audioSource;
    protected SoundManager SoundManager;
    protected bool isPaused;
    protected bool isSubscribed;

    protected virtual void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    protected virtual void Start()
    {
        // global:: tells the SoundManager type apart from this same-named field.
        SoundManager = global::SoundManager.Instance;
        InitVolume();
        if (SoundManager)
            Subscribe();
    }

    protected virtual void Subscribe()
    {
        isSubscribed = true;
        SoundManager.AudioPause += Pause;
        SoundManager.AudioResume += Resume;
    }

    protected virtual void Unsubscribe()
    {
        isSubscribed = false;
        SoundManager.AudioPause -= Pause;
        SoundManager.AudioResume -= Resume;
    }

    protected virtual void InitVolume()
    {
    }

    protected virtual void SetVolume(float volume)
    {
        audioSource.volume = volume;
    }

	protected virtual void Pause()
	{
        audioSource.Pause();
        isPaused = true;
    }

	protected virtual void Resume()
	{
        // Unpauses only after a Pause from this component.
        if (isPaused)
        {
            isPaused = false;
            audioSource.UnPause();
        }
    }

    protected virtual void OnDestroy()
    {
        // Both checks keep a missing or already destroyed SoundManager from being touched.
        if (isSubscribed && SoundManager)
            Unsubscribe();
    }
}
