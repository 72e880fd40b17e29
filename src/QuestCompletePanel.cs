/*
 * Shows a mission's reward, offers a rewarded video that multiplies it, then adds the reward to
 * PlayerStats and animates the level and experience bar. Show opens the video offer and fills in
 * both the plain and the multiplied figures. OnRewardedPanelClosed, the IShowVideo callback,
 * multiplies the reward before calling ShowResultPanel, which can also be called with false to
 * skip the bonus. AnimResults fills the slider over _animTime seconds. If Hide is called while the
 * animation runs, it only jumps to the final values; a later call closes the panel and ends the
 * quest as a success.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class QuestCompletePanel : MonoBehaviour, IShowVideo
{
	[SerializeField]
	private RewardedAdPanelScript _videoAdPanel;

	[SerializeField]
	private GameObject _resultPanel;

	private QuestReward _reward;

	/// <summary>
	/// Video bonus multiplier. For example, 3 turns 100 EXP and $50 into 300 EXP and $150.
	/// </summary>
	[SerializeField]
	private int _rewardRate = 3;

	[SerializeField]
	private Text _expTextField;

	[SerializeField]
	private Text _moneyTextField;

	[SerializeField]
	private Text _rewardRateTextField;

	[SerializeField]
	private Text _rewardExpTextField;

	[SerializeField]
	private Text _rewardMoneyTextField;

	[SerializeField]
	private Text _levelTextField;

	[SerializeField]
	private Image _expHaloImage;

	[SerializeField]
	private CustomSlider _expSlider;

	[SerializeField]
	private Text _resultExpTextField;

	[SerializeField]
	private Text _resultMoneyTextField;

	[SerializeField]
	private float _animTime = 3f;

	private bool _isAnim;

	private int _startLevel;

	private float _startValue;

	public void Show(QuestReward reward)
	{
		_videoAdPanel.ShowPanel(RewardPanelTypes.IncreaseReward, this, 0);
		_reward = reward;
		_expTextField.text = "EXP: " + _reward.Exp;
		_moneyTextField.text = "$" + _reward.Gold;
		_rewardRateTextField.text = "x" + _rewardRate;
		_rewardExpTextField.text = "EXP: " + _reward.Exp * _rewardRate;
		_rewardMoneyTextField.text = "$" + _reward.Gold * _rewardRate;
		gameObject.SetActive(true);
	}

	public void OnRewardedPanelClosed()
	{
		// Multiplied before ShowResultPanel runs, so the multiplied amounts are what gets added to
		// PlayerStats.
		_reward.Exp *= _rewardRate;
		_reward.Gold *= _rewardRate;
		ShowResultPanel(reward: true);
	}

	public void ShowResultPanel(bool reward)
	{
		_videoAdPanel.gameObject.SetActive(false);
		_startLevel = PlayerStats.Level;
		// The fill fraction of the current level, read before the reward is added. For example,
		// Exp 30 with 70 still needed gives 0.3.
		_startValue = PlayerStats.Exp / (PlayerStats.Exp + PlayerStats.ExpToNextLevel);
		_levelTextField.text = _startLevel.ToString();
		_expHaloImage.enabled = reward;
		_expSlider.SetValue(_startValue);
		// The stats change at once; the animation that follows only displays the change.
		PlayerStats.Exp += _reward.Exp;
		PlayerStats.Money += _reward.Gold;
		UIManager.Instance.SetExp();
		UIManager.Instance.SetMoney();
		_resultPanel.SetActive(true);
		StartCoroutine(AnimResults());
	}

	private IEnumerator AnimResults()
	{
		_isAnim = true;
		_resultExpTextField.text = "EXP: " + "0";
		_resultMoneyTextField.text = "$" + "0";
		// Total bar travel in levels: whole levels gained plus the change in fill. For example,
		// starting at level 2 with 0.3 and ending at level 3 with 0.5 gives 1 + 0.2 = 1.2, so with
		// _animTime 3 the bar moves 0.4 per second.
		float barTravel = PlayerStats.Level - _startLevel + (PlayerStats.Exp / (PlayerStats.Exp + PlayerStats.ExpToNextLevel) - _startValue);
		float barSpeed = barTravel / _animTime;
		float timeLeft = _animTime;
		while (timeLeft > 0f)
		{
			// While animating, the numbers flicker randomly from 100 to 998, because the integer
			// Random.Range excludes its maximum.
			_resultExpTextField.text = "EXP: " + Random.Range(100, 999);
			_resultMoneyTextField.text = "$" + Random.Range(100, 999);
			_startValue += barSpeed * Time.deltaTime;
			// Passing 1 wraps the bar and increments the displayed level, at most once per frame.
			if (_startValue >= 1f)
			{
				_startLevel++;
				_levelTextField.text = _startLevel.ToString();
				_startValue -= 1f;
			}
			_expSlider.SetValue(_startValue);
			timeLeft -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		// Per-frame steps can drift, so FinalizeResults snaps every field to the exact final
		// values.
		FinalizeResults();
	}

	private void FinalizeResults()
	{
		_isAnim = false;
		_resultExpTextField.text = "EXP: " + _reward.Exp;
		_resultMoneyTextField.text = "$" + _reward.Gold;
		_levelTextField.text = PlayerStats.Level.ToString();
		_expSlider.SetValue(PlayerStats.Exp / (PlayerStats.Exp + PlayerStats.ExpToNextLevel));
	}

	public void Hide()
	{
		// A press during the animation only skips to the end; the panel stays open until the next
		// call.
		if (_isAnim)
		{
			StopAllCoroutines();
			FinalizeResults();
			return;
		}
		_resultPanel.SetActive(false);
		gameObject.SetActive(false);
		QuestManager.Instance.OnQuestEnded(win: true);
	}
}
