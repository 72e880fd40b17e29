/// <summary>
/// Implemented by objects that must be told when the rewarded panel closes.
/// </summary>
public interface IShowVideo
{
    void OnRewardedPanelClosed();
}
