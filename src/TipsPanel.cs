/*
 * Sets the tip text and shows the panel; nothing here hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsPanel : MonoBehaviour
{
	[SerializeField]
	private Text _tipTextField;

	public void ShowTip(string tipText)
	{
		_tipTextField.text = tipText;
		gameObject.SetActive(true);
	}
}
