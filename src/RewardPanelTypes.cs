/// <summary>
/// Two kinds of reward panel: Armor and IncreaseReward.
/// </summary>
public enum RewardPanelTypes
{
    Armor,
    IncreaseReward
}
