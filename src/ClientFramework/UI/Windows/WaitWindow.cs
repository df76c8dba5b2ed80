/*
 * Builds a modal wait window from the UI/WaitWindow prefab, fills its title and message texts, and
 * holds the cancel callback until the button is clicked or the window is disposed.
 */
using System;
using UnityEngine.UI;

namespace ClientFramework.UI.Windows
{
	/// <summary>
	/// Модальное окно ожидания; кнопка отмены есть, только если передан onCancel
	/// </summary>
	public class WaitWindow : UIElement
	{
		private Action _onCancel;

		public static WaitWindow Create(string title, string message, Action onCancel = null)
		{
			var window = Create<WaitWindow>("UI/WaitWindow");
			window.rectTransform.Find("Title").GetComponent<Text>().text = title;
			window.rectTransform.Find("Message").GetComponent<Text>().text = message;
			var cancelButton = window.rectTransform.Find("CancelButton");
			cancelButton.gameObject.SetActive(onCancel != null);
			// The listener is added even when the button is hidden, and a hidden button gets no
			// clicks.
			cancelButton.GetComponent<Button>().onClick.AddListener(window.OnCancelButtonClick);
			window._onCancel = onCancel;
			return window;
		}

		private void OnCancelButtonClick()
		{
			// Read before Dispose, which clears _onCancel; the window is closed before the
			// callback runs.
			var onCancel = _onCancel;
			Dispose();
			onCancel();
		}

		public override void Dispose()
		{
			// Repeat calls return here, so base.Dispose runs once.
			if (isDisposed)
			{
				return;
			}

			_onCancel = null;

			base.Dispose();
		}
	}
}
