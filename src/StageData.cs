/*
 * Serializable record for one quest stage: owner and stage ids, optional dialog and tip keys, and
 * the event name with its required count.
 */
using System;

[Serializable]
public class StageData {
    public int QuestId;
	public int Id;
	public string DialogText;
	public string TipText;
	public string EventType;
	public int EventsCount;
}
