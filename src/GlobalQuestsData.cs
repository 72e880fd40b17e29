/*
 * Asset holding a quest's stage records, its localized name key and its reward, looked up by quest
 * and stage id.
 */
using System.Linq;
using UnityEngine;

[CreateAssetMenu]
public class GlobalQuestsData : ScriptableObject {
    public StageData[] Stages;

    public LocalizationManager.TextItems QuestName;
    
    public QuestReward Reward;

    public StageData GetStageData(int questId, int stageId) {
        // Linear search that needs both ids to match; null comes back when no record fits.
        foreach (var stage in Stages) {
            if (stage.QuestId != questId || stage.Id != stageId)
                continue;

            return stage;
        }

        return null;
    }

    public int GetStagesCount(int questId) {
        // QuestManager adds stages by index 0..count-1, so each quest's stage ids must run without
        // gaps from 0.
        return Stages.Count(d => d.QuestId == questId);
    }
}
