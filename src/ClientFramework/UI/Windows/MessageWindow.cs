using System;
using UnityEngine.UI;

namespace ClientFramework.UI.Windows
{
	/// <summary>
	/// Модальное окно с сообщением и кнопкой OK
	/// </summary>
	public class MessageWindow : UIElement
	{
		private Action _onOk;

		public static MessageWindow Create(string title, string message, Action onOk = null)
		{
			var window = Create<MessageWindow>("UI/MessageWindow");
			window.rectTransform.Find("Title").GetComponent<Text>().text = title;
			window.rectTransform.Find("Message").GetComponent<Text>().text = message;
			window.rectTransform.Find("OkButton").GetComponent<Button>().onClick.AddListener(window.OnOkButtonClick);
			window._onOk = onOk;
			return window;
		}

		// окно закрывается до вызова onOk: тот может сам освободить окно
		private void OnOkButtonClick()
		{
			var onOk = _onOk;
			Dispose();

			if (onOk != null)
			{
				onOk();
			}
		}

		public override void Dispose()
		{
			if (isDisposed)
			{
				return;
			}

			_onOk = null;

			base.Dispose();
		}
	}
}
