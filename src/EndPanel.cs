/*
 * Fills the end-of-round panel with localized title and body text for the given end type, asks the
 * button holder to show the matching buttons, then activates the panel. HeroDeath, MissionDeath
 * and MissionFailed each map to their own pair of localization keys. Hide only deactivates the
 * object and leaves the texts in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndPanel : MonoBehaviour {
    [SerializeField]
    private Text _titleTextField;
    [SerializeField]
    private Text _mainTextField;

    [SerializeField]
    private EndPanelButtonHolder _buttonHolder;

    public void Show(EndType endType) {
        // Starting from empty strings means any end type not handled below clears both fields
        // instead of keeping old text.
        string titleText = string.Empty;
        string mainText = string.Empty;

        switch (endType) {
            case EndType.HeroDeath:
                titleText = LocalizationManager.GetText(LocalizationManager.TextItems.Wasted);
                mainText = LocalizationManager.GetText(LocalizationManager.TextItems.PlayerKilled);
                break;
            case EndType.MissionDeath:
                titleText = LocalizationManager.GetText(LocalizationManager.TextItems.MissionDeadTitle);
                mainText = LocalizationManager.GetText(LocalizationManager.TextItems.MissionDeadText);
                break;
            case EndType.MissionFailed:
                titleText = LocalizationManager.GetText(LocalizationManager.TextItems.MissionFailedTitle);
                mainText = LocalizationManager.GetText(LocalizationManager.TextItems.MissionFailedText);
                break;
        }
        
        _titleTextField.text = titleText;
        _mainTextField.text = mainText;

        // Buttons are set before the panel activates, so it never appears with the previous
        // round's buttons.
        _buttonHolder.SetButtonsByEndType(endType);
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
}
