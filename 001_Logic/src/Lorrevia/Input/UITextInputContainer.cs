using System;
using UnityEngine;

namespace Lorrevia.Input
{
    /// <summary>
    /// Text entry dialog: Show fills its labels, the OK and Cancel buttons answer through callback
    /// with the entered text (null when cancelled).
    /// </summary>
    public class UITextInputContainer : MonoBehaviour
    {
        public UILabel TitleLabel;
        public UILabel TextLabel;
        public UILabel InputLabel;
        public UILabel OkLabel;
        public UILabel CancelLabel;

        public Action<bool, string> callback;

        public void Show(string title, string text, string okText, string cancelText, string defaultText)
        {
            TitleLabel.text = title;
            TextLabel.text = text;
            OkLabel.text = okText;
            CancelLabel.text = cancelText;
            InputLabel.text = defaultText;
        }

        public void OkButtonClick()
        {
            if (callback != null)
            {
                callback(true, InputLabel.text);
            }
        }

        public void CancelButtonClick()
        {
            if (callback != null)
            {
                callback(false, null);
            }
        }
    }
}
