/*
 * One stage of a quest, built from a StageData record. Begin shows the stage dialog if there is
 * one, and the tip and StartAction wait until the dialog closes. The stage then counts matching
 * event names down to zero, hides its tip, raises OnAllEventsOccurred and asks its quest for the
 * next stage.
 */
using System;

using UnityEngine;

using LT = LocalizationManager.TextItems;

public class QuestStage {
    public Action StartAction;
    public Action OnAllEventsOccurred;
    
    private int _eventsLeft;
    private int _altEventsLeft;
	private StageData _data;
	private QuestBase _quest;
	
	public int Id { get { return _data.Id; } }

    public QuestStage(StageData data, QuestBase quest) {
	    _data = data;
		_quest = quest;
	    // The counter starts from EventsCount; a count of zero or less makes OnEventOccurred
	    // ignore every event.
	    _eventsLeft = _data.EventsCount;
    }

    public void Begin() {
		if (ShowDialog())
			return;
		
	    ShowTip();

		if (StartAction != null)
			StartAction();
    }
	
	public bool ShowDialog(bool show = true) {
		if (show) {
            // Strings shorter than two characters mean "no dialog"; other values must be names of
            // a TextItems member for Enum.Parse.
            if (_data.DialogText.Length < 2)
				return false;

            UIManager.Instance.ShowQuestDialog((LT) Enum.Parse(typeof(LT), _data.DialogText));
        } else {
			ShowTip();

			if (StartAction != null)
				StartAction();
		}

		// Returns true also when hiding, so only the show branch signals that no dialog exists.
		return true;
    }
    
    private void ShowTip(bool show = true) {
        if (show) {
            if (_data.TipText.Length < 2)
                return;

            UIManager.Instance.ShowTip((LT) Enum.Parse(typeof(LT), _data.TipText), -1f);
            // The quest lighter for this stage is switched on together with its tip.
            UIManager.Instance.ShowQuestLighter(_quest.Id, Id, true);
        } else {
            UIManager.Instance.HideTip();
            UIManager.Instance.ShowQuestLighter(_quest.Id, Id, false);
        }

    }

    public void OnEventOccurred(string oEventType) {
        if (_eventsLeft <= 0)
            return;

        if (oEventType == _data.EventType) {
            // Other event names leave the count unchanged. Example: with EventsCount 3, the third
            // matching event completes the stage.
            _eventsLeft--;
        }

        if (_eventsLeft <= 0) {
            ShowTip(false);
            
            if (OnAllEventsOccurred != null)
                OnAllEventsOccurred();
			
			_quest.NextStage();
        }
    }
	
	public void OnQuestFailed() {
		ShowTip(false);
	}
}
