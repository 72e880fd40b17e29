/*
 * A modal message window. ShowText pauses the game through UIManager and fills the title and body;
 * Hide unpauses and also forces Time.timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextWindow : MonoBehaviour
{
	[SerializeField]
	private Text _titleTextField;

	[SerializeField]
	private Text _mainTextField;

	public void ShowText(string titleText, string mainText)
	{
		UIManager.Instance.Pause(true);
		gameObject.SetActive(true);
		_titleTextField.text = titleText;
		_mainTextField.text = mainText;
	}

	public void Hide()
	{
		UIManager.Instance.Pause(false);
		Time.timeScale = 1f;
		gameObject.SetActive(false);
	}
}
