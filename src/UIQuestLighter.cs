/*
 * A highlight tagged with a quest id and a stage id; Enable shows or hides its object.
 */
using UnityEngine;

public class UIQuestLighter : MonoBehaviour
{
	public int QuestId;

	public int StageId;

	public void Enable(bool enable)
	{
		gameObject.SetActive(enable);
	}
}
