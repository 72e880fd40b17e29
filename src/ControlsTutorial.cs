/*
 * Draws one centered IMGUI tutorial message at the top of the screen. It fades in while showMsg is
 * set and fades out otherwise; HintManagement zones set the message and the flag. Update also
 * locks the cursor on a mouse click and makes it visible on Escape.
 */
using UnityEngine;

public class ControlsTutorial : MonoBehaviour
{
	private bool showMsg;

	private Rect textArea;

	private GUIStyle style;

	private Color textColor;

	private string message = string.Empty;

	private int w = 550;

	private int h = 100;

	private void Awake()
	{
		style = new GUIStyle();
		style.alignment = TextAnchor.MiddleCenter;
		style.fontSize = 36;
		style.wordWrap = true;
		textColor = Color.white;
		textColor.a = 0f;
		// A 550x100 box, centered on the screen width as measured in Awake.
		textArea = new Rect((Screen.width - w) / 2, 0f, w, h);
	}

	private void Update()
	{
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
		{
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		}
		if (Input.GetKeyDown("escape"))
		{
			Cursor.lockState = CursorLockMode.None;
			Cursor.visible = true;
		}
	}

	private void OnGUI()
	{
		if (showMsg)
		{
			// Alpha moves 0.5 per second of deltaTime. OnGUI runs at least twice per frame, once
			// for layout and once for repaint, so a full fade takes under two seconds.
			if (textColor.a <= 1f)
			{
				textColor.a += 0.5f * Time.deltaTime;
			}
		}
		else if (textColor.a > 0f)
		{
			textColor.a -= 0.5f * Time.deltaTime;
		}
		style.normal.textColor = textColor;
		GUI.Label(textArea, message, style);
	}

	public void setShowMsg(bool show)
	{
		showMsg = show;
	}

	public void setMessage(string msg)
	{
		message = msg;
	}
}
