// Stand-in for Unity's engine (UnityEngine.UI): the UI components the game looks up. Nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		private Color _color = new Color(1f, 1f, 1f, 1f);

		public virtual Color color
		{
			get { return _color; }
			set { _color = value; }
		}
	}

	public class Text : Graphic
	{
		private string _text = "";

		public virtual string text
		{
			get { return _text; }
			set { _text = value; }
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }

		public float fillAmount { get; set; } = 1f;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Button : Selectable
	{
		// Listeners added at run time belong to this button only: a copy starts with none.
		[NonSerialized]
		private ButtonClickedEvent _onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get { return _onClick; }
		}

		public class ButtonClickedEvent : UnityEvent
		{
		}
	}

	public class Shadow : MonoBehaviour
	{
		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
	}

	public class Outline : Shadow
	{
	}
}
