/*
 * Panel offering a rewarded ad for a bonus. ShowPanel records the reward type and the object to
 * notify, and fills texts for the Armor type. A click checks connectivity and asks AdsManager to
 * play a video. AdsManager calls OnVideoFinished, which grants the reward and closes the panel,
 * and ClosePanel tells the requester.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardedAdPanelScript : MonoBehaviour {
    public Text PanelTitle;
    public Text PanelText;

    public GameObject NoInternetPanel;
	
	protected RewardPanelTypes _rewardType;
	protected IShowVideo _requester;
	protected int _rewardPoints;

    public virtual void ShowPanel(RewardPanelTypes type, IShowVideo requester, int rewardPoints = 0) {
		_requester = requester;
		_rewardType = type;
		_rewardPoints = rewardPoints;

		switch (_rewardType) {
            case RewardPanelTypes.Armor: {
                    PanelTitle.text = LocalizationManager.GetText(LocalizationManager.TextItems.Bonus);
                    PanelText.text = LocalizationManager.GetText(LocalizationManager.TextItems.ArmorPanelText);
                }
				break;
		}
		
		gameObject.SetActive(true);
    }

    public void OnAdClick() {
        // With no connection, the no-internet notice shows for two seconds and no ad is requested.
        if (Application.internetReachability == NetworkReachability.NotReachable) {
            NoInternetPanel.SetActive(true);
            Invoke("HideNoInternetPanel", 2f);
            return;
        }
		
        if (AdsManager.Instance) {
			// AdsManager keeps this panel and calls OnVideoFinished on it when the video
			// completes.
			AdsManager.Instance.ShowRewardedVideo(this);
		}
    }

    void HideNoInternetPanel() {
        NoInternetPanel.SetActive(false);
    }

    public void OnVideoFinished() {
        switch (_rewardType) {
            case RewardPanelTypes.Armor: {
                    // The armor reward refills current armor to its maximum and flags the bonus
                    // for display.
                    PlayerStats.CurrentArmor = PlayerStats.Armor;
                    PlayerStats.ShowArmorBonus = true;
                }
                break;
        }

        ClosePanel();
    }

    public void ClosePanel() {
        gameObject.SetActive(false);
        // Closing, by a finished video or directly, always notifies the requester given to
        // ShowPanel.
        _requester.OnRewardedPanelClosed();
    }
}
