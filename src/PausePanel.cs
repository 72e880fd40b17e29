/*
 * Refreshes the pause screen's statistics from PlayerStats and QuestManager each time the panel is
 * enabled. The values are current when the panel opens but do not update while it stays open.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : MonoBehaviour
{
	[SerializeField]
	private Text _expText;

	[SerializeField]
	private Text _levelText;

	[SerializeField]
	private Text _moneyText;

	[SerializeField]
	private Text _missionsText;

	[SerializeField]
	private Text _hidObjText;

	[SerializeField]
	private Text _enemiesText;

	[SerializeField]
	private Text _civilianText;

	[SerializeField]
	private Text _statusText;

	private void OnEnable()
	{
		// The int cast truncates, so 12.9 is shown as 12.
		_expText.text = ((int)PlayerStats.Exp).ToString();
		_levelText.text = PlayerStats.Level.ToString();
		_moneyText.text = PlayerStats.Money.ToString();
		// Shows QuestNumber minus one, so a QuestNumber of 3 displays 2.
		_missionsText.text = (QuestManager.QuestNumber - 1).ToString();
		// Out of PlayerStats.TotalHidObjCount, giving output such as "7/20".
		_hidObjText.text = PlayerStats.HiddenObjectsCollected + "/" + PlayerStats.TotalHidObjCount;
		_enemiesText.text = PlayerStats.EnemiesKilled.ToString();
		_civilianText.text = PlayerStats.CivilianKilled.ToString();
		// A Status of 50 or above shows the localized Good, and anything below shows Evil.
		_statusText.text = LocalizationManager.GetText((PlayerStats.Status >= 50) ? LocalizationManager.TextItems.Good : LocalizationManager.TextItems.Evil);
	}
}
