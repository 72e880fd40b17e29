/*
 * Binds the sound and music sliders and toggle buttons to SoundManager volumes. A volume of zero
 * counts as off, and the matching group dims to half alpha. Start reads the current volumes into
 * the controls and then adds the listeners, and only when a SoundManager exists. Toggle buttons
 * switch between volume 0 and 1 and move the slider to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour {
    public Button SoundButton;
    public Button MusicButton;

    public Slider SoundSlider;
    public Slider MusicSlider;

    public CanvasGroup SoundGroup;
    public CanvasGroup MusicGroup;

    private bool _isSound;
    private bool _isMusic;

    private void Start() {
        InitInterface();
    }

    private void InitInterface() {
        if (SoundManager.Instance) {
            // Any nonzero saved volume counts as on.
            _isMusic = SoundManager.Instance.MusicVolume != 0 ? true : false;
            _isSound = SoundManager.Instance.SoundVolume != 0 ? true : false;

            SoundGroup.alpha = _isSound ? 1f : 0.5f;
            MusicGroup.alpha = _isMusic ? 1f : 0.5f;

            // Values are assigned before the listeners are added, so setting them does not write
            // volumes back.
            SoundSlider.value = SoundManager.Instance.SoundVolume;
            MusicSlider.value = SoundManager.Instance.MusicVolume;

            SoundSlider.onValueChanged.AddListener(OnSoundSlider);
            MusicSlider.onValueChanged.AddListener(OnMusicSlider);

            SoundButton.onClick.AddListener(OnSound);
            MusicButton.onClick.AddListener(OnMusic);
        }
    }

    void OnMusicSlider(float volume) {
        // Dragging the slider to zero turns the channel off and dims it; any positive value turns
        // it on at that volume.
        if (volume > 0) {
            _isMusic = true;
            SoundManager.Instance.SetMusicVolume(volume);
            MusicGroup.alpha = 1f;
        } else {
            _isMusic = false;
            SoundManager.Instance.SetMusicVolume(0);
            MusicGroup.alpha = 0.5f;
        }
    }

    void OnSoundSlider(float volume) {
        if (volume > 0) {
            _isSound = true;
            SoundManager.Instance.SetSoundVolume(volume);
            SoundGroup.alpha = 1f;
        } else {
            _isSound = false;
            SoundManager.Instance.SetSoundVolume(0);
            SoundGroup.alpha = 0.5f;
        }
    }

    private void OnMusic() {
        if (_isMusic) {
            _isMusic = false;
            SoundManager.Instance.SetMusicVolume(0);
            MusicGroup.alpha = 0.5f;
            // Setting Slider.value raises onValueChanged, so OnMusicSlider also runs with the same
            // value and agrees with this branch.
            MusicSlider.value = 0;
        } else {
            _isMusic = true;
            SoundManager.Instance.SetMusicVolume(1);
            MusicGroup.alpha = 1f;
            MusicSlider.value = 1;
        }
    }

    private void OnSound() {
        if (_isSound) {
            _isSound = false;
            SoundManager.Instance.SetSoundVolume(0);
            SoundGroup.alpha = 0.5f;
            // Setting the slider fires OnSoundSlider with the same value, keeping flag, volume and
            // alpha consistent.
            SoundSlider.value = 0;
        } else {
            _isSound = true;
            SoundManager.Instance.SetSoundVolume(1);
            SoundGroup.alpha = 1f;
            SoundSlider.value = 1;
        }
    }
}
