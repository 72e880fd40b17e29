/*
 * Handles the on-screen fight button, which has two modes. When activated, its animator runs, and
 * a press reports a "FightButton" quest event, starts a fight through FightManager and then
 * deactivates itself. When inactive, a press sends the player into fight mode through
 * PlayerControl instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class FightButton : MonoBehaviour, IPointerDownHandler {
    private bool _isActive;
    
    private Animator _anim;

    private void Awake() {
        _anim = GetComponent<Animator>();
    }

    public void Activate(bool activate) {
        // Repeated calls with the same state do nothing, so the animator is not toggled again.
        if (_isActive == activate)
            return;

        _isActive = activate;
        _anim.enabled = activate;
    }

    public void OnPointerDown(PointerEventData eventData) {
        if (_isActive) {
            QuestManager.Instance.OnEventOccurred("FightButton");
            if (FightManager.Instance)
                FightManager.Instance.StartFight(true);
            
            _anim.enabled = false;
            _isActive = false;
        } else {
            if (PlayerControl.Instance)
                PlayerControl.Instance.SetFight();
        }
    }
}
