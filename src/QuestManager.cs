/*
 * Owns the campaign of quests, which are found among its child objects. Awake collects each
 * child's QuestBase and fills it with reward and stage data from the matching GlobalQuestsData. It
 * does the lookup by the quest's Id, while the current quest is picked by list position from a
 * saved PlayerPrefs index. After a delay it shows a new-mission notice and the quest marker.
 * Events and dialog endings go to the current quest, and a win moves the saved index forward.
 */
using System.Collections.Generic;
using UnityEngine;

using LT = LocalizationManager.TextItems;

public class QuestManager : MonoBehaviour {
	public static QuestManager Instance;
	[SerializeField]
	private GlobalQuestsData[] _qData;

	public GameObject QuestStartMarkerPref;
	
	private bool _isQuestActive;
	public bool IsQuestActive { get { return _isQuestActive; } }

	private List<QuestBase> _questsList = new List<QuestBase>();

	/// <summary>
	/// One-based number for display, for example saved index 0 shows as quest 1.
	/// </summary>
	public static int QuestNumber { get { return CurrentQuestId + 1; } }

	private static int CurrentQuestId {
		// Stored under "CurQuest" and saved at once on each write, so progress survives restarts.
		get { return PlayerPrefs.GetInt("CurQuest", 0); }
		set {
			PlayerPrefs.SetInt("CurQuest", value);
			PlayerPrefs.Save();
		}
	}

	[SerializeField]
	private float _newQuestNoticeDelay = 10f;

	public QuestBase CurrentQuest {
		// Indexes by list position, which follows child order, not by quest Id.
		get { return _questsList[CurrentQuestId]; }
	}

	private void Awake() {
		Instance = this;

		int childCount = transform.childCount;
		for (int i = 0; i < childCount; i++) {
			Transform child = transform.GetChild(i);
			var quest = child.GetComponent<QuestBase>();
			if (quest && !_questsList.Contains(quest))
				_questsList.Add(quest);
		}

		if (_qData.Length != _questsList.Count) {
			// A count mismatch is only logged; loading continues.
			Debug.Log("Quest data count is not match.");
		}

		foreach (var quest in _questsList) {
			GlobalQuestsData qData = _qData[quest.Id];

			quest.Init(qData.Reward);
			
			for (int i = 0; i < qData.GetStagesCount(quest.Id); i++) {
				quest.AddStage(qData.GetStageData(quest.Id, i));
			}
		}
	}

	private void Start() {
		// No notice is scheduled when every quest is done, one is running or a restart was
		// requested.
		if (CurrentQuestId >= _questsList.Count || _isQuestActive || UIManager.RestartQuest)
			return;

		Invoke("ShowNewQuestsNotice", _newQuestNoticeDelay);
	}
	
	private void ShowNewQuestsNotice() {
		UIManager.Instance.ShowTextWindow(LT.NewMissionNoticeTitle, LT.NewMissionsNotice);
        CurrentQuest.ShowQuestMarker();

		// The joystick tip is shown for five seconds, and only before the first quest.
		if (CurrentQuestId != 0)
			return;

		UIManager.Instance.ShowTip(LT.TipJoystick, 5f);
	}

	public void OnQuestStart() {
		_isQuestActive = true;
		FightManager.Instance.DisableFightButton();
	}

    public void OnDialogEnded() {
		if (CurrentQuestId >= _questsList.Count)
			return;
	    
        CurrentQuest.OnDialogEnded();
    }

    public void OnEventOccurred(string eventType) {
        // Events outside an active quest, such as stray trigger hits, are dropped.
        if (CurrentQuestId >= _questsList.Count || !IsQuestActive)
            return;
		
        CurrentQuest.OnEventOccurred(eventType);
    }

    public void OnQuestEnded(bool win) {
		Mayor.Instance.OnMisson(false);
		_isQuestActive = false;

		if (win) {
			// Only a win advances, for example index 2 of 3 becomes 3 and no further notice
			// follows; after a loss the same quest is offered again.
			CurrentQuestId++;
		}
		
		if (CurrentQuestId < _questsList.Count) {
            Invoke("ShowNewQuestsNotice", _newQuestNoticeDelay);
        }
    }
	
    public LT GetCurrentQuestName() {
        return _qData[CurrentQuestId].QuestName;
    }
}
