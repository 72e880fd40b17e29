/*
 * Chooses which end-panel buttons are visible for an end type, hiding all four first so none
 * linger from an earlier showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndPanelButtonHolder : MonoBehaviour {
    [SerializeField]
    private GameObject _reviveBtn;
    [SerializeField]
    private GameObject _restartBtn;
    [SerializeField]
    private GameObject _resumeBtn;
    [SerializeField]
    private GameObject _menuBtn;

    public void SetButtonsByEndType(EndType endType) {
        DisableButtons();
        
        switch (endType) {
            // Hero death offers revive and menu; mission death adds restart; a failed mission
            // offers restart, resume and menu with no revive.
            case EndType.HeroDeath:
                _reviveBtn.SetActive(true);
                _menuBtn.SetActive(true);
                break;
            case EndType.MissionDeath:
                _reviveBtn.SetActive(true);
                _restartBtn.SetActive(true);
                _menuBtn.SetActive(true);
                break;
            case EndType.MissionFailed:
                _restartBtn.SetActive(true);
                _resumeBtn.SetActive(true);
                _menuBtn.SetActive(true);
                break;
        }
    }

    private void DisableButtons() {
        _reviveBtn.SetActive(false);
        _restartBtn.SetActive(false);
        _resumeBtn.SetActive(false);
        _menuBtn.SetActive(false);
    }
}
