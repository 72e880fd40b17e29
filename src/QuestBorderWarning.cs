/*
 * Counts down once the player leaves the quest zone and fails the quest when time runs out. Show
 * reacts only to changes in active state, so the per-frame calls from QuestZoneBorder do not
 * restart the timer. Each fresh show resets the timer and links the quest.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestBorderWarning : MonoBehaviour {
    [SerializeField]
    private GameObject _ui;
    [SerializeField]
    private float _warningTime = 15f;
    [SerializeField]
    private Text _timerTextField;

    private QuestBase _linkedQuest;
    private float _timer;

    private bool _disabled;

    public void Show(bool show, QuestBase quest = null) {
        if (gameObject.activeSelf && !show) {
            gameObject.SetActive(false);
        } else if (!gameObject.activeSelf && show) {
            _ui.SetActive(true);
            _disabled = false;
            _linkedQuest = quest;
            _timer = _warningTime;
            gameObject.SetActive(true);
        }
    }

    private void LateUpdate() {
        if (_disabled)
            return;
        
        // The time is shown rounded to one decimal, for example 14.96 shows as "15s", and it is
        // drawn before this frame's decrement.
        _timerTextField.text = string.Format("{0}s", System.Math.Round(_timer, 1));
        _timer -= Time.deltaTime;
        if (_timer <= 0) {
            _ui.SetActive(false);
            _disabled = true;
            // The disabled flag keeps End from starting again on later frames; passing this object
            // lets End hide it after its delay.
            StartCoroutine(_linkedQuest.End(false, gameObject));
        }
    }
}
