/*
 * Gold and experience granted for a quest, handed to QuestBase and shown on completion.
 */
using System;

[Serializable]
public class QuestReward {
    public int Gold;
    public int Exp;
}
