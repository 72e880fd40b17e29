/*
 * Fills the Text component on the same object with the localized string for TextItem, once in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextLocalization : MonoBehaviour
{
	public LocalizationManager.TextItems TextItem;

	private Text _textUI;

	private void Start()
	{
		_textUI = GetComponent<Text>();
		_textUI.text = LocalizationManager.GetText(TextItem);
	}
}
