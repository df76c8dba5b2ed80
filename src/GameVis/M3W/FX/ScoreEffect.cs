/*
 * UI popup that shows a text at a screen position and animates it for 0.7 seconds: the scale
 * bounces in from zero while text and outline fade in and back out, then it disposes itself. The
 * public Initialize stores text and position before calling the overridden Initialize, which
 * applies them to the child "Text" element.
 */
using ClientFramework;
using ClientFramework.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameVis.M3W.FX
{
	public class ScoreEffect : UIElement
	{
		private Text _text;
		private Outline _textOutline;
		private Vector2 _pos;
		private string _textStr;

		private float _time;
		private float _maxTime;
		private Color _fromColor;
		private Color _toColor;
		private Color _fromOutlineColor;
		private Color _toOutlineColor;

		public ScoreEffect() { }

		public void Initialize(string text, Vector2 pos)
		{
			_textStr = text;
			_pos = pos;

			_time = 0.0f;
			_maxTime = 0.7f;

			_fromColor = new Color(1f, 1f, 1f, 0f);
			_toColor = new Color(1f, 1f, 1f, 1f);

			_fromOutlineColor = new Color(0f, 0f, 0f, 0f);
			_toOutlineColor = new Color(0f, 0f, 0f, 1f);

			Initialize();
		}

		protected override bool Initialize()
		{
			if (!base.Initialize()) { return false; }

			rectTransform.position = _pos;

			_text = rectTransform.Find("Text").GetComponent<Text>();
			_textOutline = _text.GetComponent<Outline>();

			_text.color = _fromColor;
			_textOutline.effectColor = _fromOutlineColor;
			_text.text = _textStr;

			rectTransform.localScale = Vector3.zero;

			return true;
		}

		protected override void Update()
		{
			if (!isInitialized) { return; }

			_time += Time.deltaTime;
			if (_time > _maxTime) { _time = _maxTime; }

			var perc = _time / _maxTime;
			// The sine of an eased 0..1 value gives an alpha curve of 0, then 1, then 0; at perc
			// 0.5 it is sin(π/2) = 1, full opacity.
			var p2 = Mathf.Sin(TweenUtils.EaseInOutQuad(perc) * Mathf.PI);
			_text.color = Color.Lerp(_fromColor, _toColor, p2);
			_textOutline.effectColor = Color.Lerp(_fromOutlineColor, _toOutlineColor, p2);
			rectTransform.localScale = Vector3.one * TweenUtils.EaseOutBounce(perc);

			// Exact equality holds because _time was clamped to _maxTime above.
			if (_time == _maxTime)
			{
				Dispose();
			}
		}

		public override void Dispose()
		{
			if (isDisposed) { return; }

			_text = null;

			base.Dispose();
		}
	}
}
