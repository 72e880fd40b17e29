/*
 * Shows a mission's intro text in pages of about _maxTextLength characters, advancing one page per
 * NextClick. After the last page it closes the dialog through UIManager. For every case except
 * quest 1 stage 1, it first shows the armor video offer, whose close callback performs that hide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestDialogWindow : MonoBehaviour, IShowVideo
{
	[SerializeField]
	private Text _missionNameField;

	[SerializeField]
	private Text _dialogField;

	private string _rawDialogText;

	private int _currentPartIndex;

	[SerializeField]
	private RewardedAdPanelScript _videoPanel;

	[SerializeField]
	private int _maxTextLength = 240;

	private List<string> _dialogParts = new List<string>();

	public void InitiateDialog(string missionName, string dialogText)
	{
		_dialogParts.Clear();
		_missionNameField.text = missionName;
		_rawDialogText = dialogText;
		_currentPartIndex = 0;
		if (_rawDialogText.Length <= _maxTextLength)
		{
			_dialogParts.Add(_rawDialogText);
		}
		else
		{
			string text = _rawDialogText;
			while (true)
			{
				// Cuts the text to the maximum length, backs up to the last space, appends "...",
				// and continues after that space. For example, with a maximum of 240 and a last
				// space at 235, the page holds 235 characters plus "...", and the next part starts
				// at 236.
				if (text.Length > _maxTextLength)
				{
					string cut = text.Remove(_maxTextLength);
					// The text needs a space within every stretch of _maxTextLength characters;
					// without one, LastIndexOf returns -1 and Remove throws.
					int lastSpace = cut.LastIndexOf(" ");
					_dialogParts.Add(cut.Remove(lastSpace) + "...");
					text = text.Substring(lastSpace + 1);
					continue;
				}
				_dialogParts.Add(text);
				break;
			}
		}
		SetDialogText();
		gameObject.SetActive(true);
	}

	private void SetDialogText()
	{
		_dialogField.text = _dialogParts[_currentPartIndex];
	}

	public void NextClick()
	{
		if (_currentPartIndex >= _dialogParts.Count - 1)
		{
			// The first stage of quest 1 closes without the video offer.
			if (QuestManager.Instance.CurrentQuest.Id == 1 && QuestManager.Instance.CurrentQuest.CurrentStageId == 1)
			{
				OnRewardedPanelClosed();
			}
			else
			{
				_videoPanel.ShowPanel(RewardPanelTypes.Armor, this, 0);
			}
		}
		else
		{
			_currentPartIndex++;
			SetDialogText();
		}
	}

	public void OnRewardedPanelClosed()
	{
		UIManager.Instance.HideQuestDialog();
	}
}
