using System;
using UnityEngine;

/// <summary>
/// Message box and yes/no dialog: Show fills its labels, title and text given as localization keys
/// or as texts (a message box hides the No button); the buttons answer through callback, true for
/// Yes/OK and false for No.
/// </summary>
public class UIMessageBoxContainer : MonoBehaviour
{
	public UILabel TitleLabel;
	public UILabel TextLabel;
	public UILabel YesLabel;
	public UILabel NoLabel;
	public GameObject NoButton;

	public Action<bool> callback;

	public void Show(string title, string text, string okText)
	{
		Show(title, text, okText, null);
	}

	public void Show(string title, string text, string yesText, string noText)
	{
		TitleLabel.text = Localization.Get(title);
		TextLabel.text = Localization.Get(text);
		YesLabel.text = yesText;
		NoLabel.text = noText;
		NoButton.SetActive(noText != null);
	}

	public void YesButtonClick()
	{
		if (callback != null) callback(true);
	}

	public void NoButtonClick()
	{
		if (callback != null) callback(false);
	}
}
