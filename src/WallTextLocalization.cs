/*
 * Shows the Russian wall text when the system language is Russian and the English one otherwise,
 * exactly one at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class WallTextLocalization : MonoBehaviour {
    [SerializeField]
    private GameObject _wallTextEn;
    [SerializeField]
    private GameObject _wallTextRu;

    private void OnEnable() {
        // Checked on each enable, so a language change shows up the next time the object is
        // enabled.
        _wallTextEn.SetActive(Application.systemLanguage != SystemLanguage.Russian);
        _wallTextRu.SetActive(Application.systemLanguage == SystemLanguage.Russian);
    }
}
