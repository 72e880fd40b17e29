/*
 * Runs one quest as an ordered list of stages. QuestManager calls Init and AddStage, then
 * ShowQuestMarker spawns a start marker. When the player touches it, Begin starts stage 0, arms
 * the zone border, marks the mission active and removes the marker. Events are forwarded to the
 * current stage, which calls NextStage once it is done. Each stage switches its child object named
 * "Stage N" on or off, and the last stage ends the quest. End shows the reward or reports failure,
 * destroys spawned temporary objects and hides the border.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestBase : MonoBehaviour {
    [SerializeField]
    private Transform _markerPosition;
    [SerializeField]
    private QuestZoneBorder _questZoneBorder;
    private QuestReward _reward;

    public Vector3 StartPosition {
        // Both the marker spawn and the start position read this serialized transform.
        get { return _markerPosition.position; }
    }
	
	[SerializeField]
	protected int QuestId;
	public int Id { get { return QuestId; } }
    
    private GameObject _questMarkerObj;

    protected List<QuestStage> Stages = new List<QuestStage>();
    
    protected QuestStage CurrentStage;
    public int CurrentStageId {
	    get { return CurrentStage.Id; }
    }
    
    [SerializeField]
    private List<GameObject> _tempStuff = new List<GameObject>();

    public void ShowQuestMarker() {
        // At most one marker exists at a time, so repeated notices don't stack markers.
        if (_questMarkerObj)
            return;

        _questMarkerObj = Instantiate(QuestManager.Instance.QuestStartMarkerPref);
        _questMarkerObj.transform.position = _markerPosition.position;
        _questMarkerObj.GetComponent<QuestMarker>().LinkQuest(this);
    }

    public void Init(QuestReward reward) {
        _reward = reward;
    }

    public void Begin() {
        // A quest with no stages can't start, and its marker stays.
        if (!Stages.Any())
            return;

        BeginStage(Stages[0]);
        
        _questZoneBorder.Init(this, PlayerControl.Instance.transform);
        
        Mayor.Instance.OnMisson(true);
        QuestManager.Instance.OnQuestStart();

        if (_questMarkerObj) {
            Destroy(_questMarkerObj);
        }
    }

    public void BeginStage(QuestStage stage) {
	    // Stage N's objects live under a child named "Stage N+1", for example Id 0 maps to "Stage
	    // 1".
	    ActivateStageObjects(stage.Id);
        CurrentStage = stage;
        CurrentStage.Begin();
    }
	
	private void ActivateStageObjects(int stageId, bool activate = true) {
		Transform stageObj = transform.Find(string.Format("Stage {0}", stageId + 1));
		if (stageObj) {
			stageObj.gameObject.SetActive(activate);
		}
	}

    public virtual void AddStage(StageData stageData) {
        var stage = new QuestStage(stageData, this);
        Stages.Add(stage);
    }
	
	public void OnDialogEnded() {
		if (CurrentStage != null) {
			CurrentStage.ShowDialog(false);
		}
	}

    public void OnEventOccurred(string eventType) {
        if (CurrentStage != null) {
            CurrentStage.OnEventOccurred(eventType);
        }
    }
	
	public void NextStage() {
		// The list index is used as the stage id; QuestManager adds stage data with Id i at
		// position i, so both agree.
		int curStageId = Stages.IndexOf(CurrentStage);

        ActivateStageObjects(curStageId, false);
		
		//quest ended
		if (curStageId >= Stages.Count - 1) {
			// A coroutine is used because End waits before showing the result.
			StartCoroutine(End(win: true));
			return;
		}
		
		BeginStage(Stages[curStageId + 1]);
	}

    public virtual IEnumerator End(bool win, GameObject warningObj = null) {
	    // Failure cleanup runs at once so the stage objects and tip disappear before the
	    // two-second wait.
	    if (!win) {
		    int curStageId = Stages.IndexOf(CurrentStage);
		    ActivateStageObjects(curStageId, false);
		    CurrentStage.OnQuestFailed();
		    UIManager.Instance.OnMissionFailed(EndType.MissionFailed);
	    }
	    
	    yield return new WaitForSeconds(2f);
	    
	    if (win) {
		    UIManager.Instance.ShowQuestCompletePanel(_reward);
	    } else {
		    // Only failure is reported to QuestManager from here; on a win the complete panel is
		    // shown instead.
		    QuestManager.Instance.OnQuestEnded(false);
	    }
		
	    ClearTempStuff();
        _questZoneBorder.gameObject.SetActive(false);

        if (warningObj) {
            warningObj.SetActive(false);
        }
    }

    public void AddTempStuff(GameObject tempObj) {
        // Duplicates are ignored so each object is destroyed only once.
        if (_tempStuff.Contains(tempObj))
            return;
        
        _tempStuff.Add(tempObj);
    }

    private void ClearTempStuff() {
        foreach (var obj in _tempStuff) {
            Destroy(obj);
        }
        _tempStuff.Clear();
    }
}
