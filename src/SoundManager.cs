/*
 * Keeps one persistent audio hub and exposes the player's sound and music volumes, which are
 * stored in PlayerPrefs. Its methods do no playback themselves. Each one raises an event that
 * audio components such as SoundBase and MusicBaseScript subscribe to, so a PlaySound or
 * SwitchMusic call reaches every listener matching the name. Callers check Instance first, since
 * it stays null in a scene where no SoundManager has woken.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Названия звуков
    /// </summary>
    public enum SoundName
    {
        /// <summary>
        /// Unity serializes enum fields such as SoundBase.SoundName by number, so inserting a name
        /// in the middle shifts what already-configured components refer to.
        /// </summary>
        Click,
        EntityDie,
        Punch1,
        Punch2,
        Punch3,
        EnemyDamaged1,
        EnemyDamaged2,
        EnemyDamaged3,
        Rope,
        Wings,
        PlayerHit,
        None,
        Aid,
        HiddenObject,
        LevelUp,
        Cash,
        ArmorBonus
    }

    public enum MusicName
    {
        /// <summary>
        /// MusicBaseScript uses these values as indices into its clip array, so this order must
        /// match that array.
        /// </summary>
        MainMenu,
        Game
    }

    /// <summary>
    /// Set by the first instance to wake. Later duplicates destroy themselves in Awake.
    /// </summary>
    public static SoundManager Instance;

    public float MusicVolume
    {
        // Read from PlayerPrefs on every access, defaulting to 1 (full volume) when nothing has
        // been saved. The private setter means only SetMusicVolume changes it.
        get { return PlayerPrefs.GetFloat("MusicVolume", 1.0f);}
        private set
        {
            // Saved immediately, so the setting survives a quit.
            PlayerPrefs.SetFloat("MusicVolume", value);
            PlayerPrefs.Save();
        }
    }

    public float SoundVolume
    {
        get { return PlayerPrefs.GetFloat("SoundVolume", 1.0f); }
        private set
        {
            PlayerPrefs.SetFloat("SoundVolume", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Empty; Unity creates the component, and Awake does the setup.
    /// </summary>
    public SoundManager()
    {
    } // конструктор

    void Awake()
    {
        // The first instance survives scene loads. Any other instance that wakes later is
        // destroyed, so only one hub keeps raising events.
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            return;
        }
        if (Instance != this)
        {
            Destroy(gameObject);
        }
    } // awake

    #region PlayerControl

    public void SwitchMusic(MusicName mName)
    {
        // With no subscribers the event is null, and each raising method then does nothing.
        if (PlayMusic == null)
        {
            return;
        }

        PlayMusic(mName);
    }

    /// <summary>
    /// Проиграть звук
    /// </summary>
    /// <param name="sName">имя проигрываемого звука</param>
    public void PlaySound(SoundName sName)
    {
        if (Play == null)
        {
            return;
        }

        Play(sName);
    } // PlaySound

    public void StopSound(SoundName sName)
    {
        if (Stop == null)
        {
            return;
        }
        Stop(sName);
    }

    /// <summary>
    /// Снять все аудио с паузы
    /// </summary>
    public void ResumePauseAudio()
    {
        if (AudioResume == null)
        {
            return;
        }
        AudioResume();
    } // ResumePauseAudio

    /// <summary>
    /// Поставить все аудио на паузу
    /// </summary>
    public void PasueAllAudio()
    {
        if (AudioPause == null)
        {
            return;
        }

        AudioPause();
    }

    /// <summary>
    /// Установить громкость звуков
    /// </summary>
    public void SetSoundVolume(float volume)
    {
        // The value is stored before broadcasting, so a listener that reads SoundVolume sees the
        // new value.
        SoundVolume = volume;
        if (SoundVolumeChange == null)
        {
            return;
        }
        SoundVolumeChange(volume);
    } // SetSoundVolume

    /// <summary>
    /// Установить громкость музыки
    /// </summary>
    public void SetMusicVolume(float volume)
    {
        MusicVolume = volume;
        if (MusicVolumeChange == null)
        {
            return;
        }
        MusicVolumeChange(volume);
    } // SetMusicVolume

    /// <summary>
    /// MusicBaseScript and SoundBase add and remove their handlers on these events in Subscribe and
    /// Unsubscribe.
    /// </summary>
    public delegate void VolumeMethodContainer(float volume);
    public event VolumeMethodContainer SoundVolumeChange; //контейнер изменения громкости звуков
    public event VolumeMethodContainer MusicVolumeChange; //контейнер изменения громкости музыки


    public delegate void MethodContainer();
    public event MethodContainer AudioPause; //пауза аудио
    public event MethodContainer AudioResume; //снятие с паузы аудио

    public delegate void PlayContainer(SoundName sName);

    public event PlayContainer Play; //контейнер проигрывания звуков
    public event PlayContainer Stop; //контейнер остановки звуков

    public delegate void PlayMusicContainer(MusicName mName);

    public event PlayMusicContainer PlayMusic;

    #endregion
}
