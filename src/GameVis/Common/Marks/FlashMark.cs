/*
 * A CellMark that fades its colour from zero alpha up to the given colour and back over the given
 * number of seconds, then completes and disposes itself. Start hooks Update into the application's
 * per-frame actions, and Dispose unhooks it.
 */
using ClientFramework;
using ClientFramework.App;
using Games.Common.Data;
using UnityEngine;

namespace GameVis.Common.Marks
{
    public class FlashMark : CellMark
    {
	    private float _time;
	    private float _maxTime;
	    private Color _fromColor;
	    private Color _toColor;

	    public FlashMark(Vector3 pos, Color color, float time) : base(pos, new Color(color.r, color.g, color.b, 0f))
	    {
		    _time = 0f;
		    _maxTime = time;
		    _fromColor = new Color(color.r, color.g, color.b, 0f);
		    _toColor = color;
	    }

	    public override void Start()
	    {
		    base.Start();
		    ClientApplication.instance.AddAction(Update, ActionType.Update);
	    }

        private void Update()
        {
	        _time += Time.deltaTime;
	        // Clamping makes the final frame land exactly on _maxTime, so the equality check below
	        // fires.
	        if (_time > _maxTime)
	        {
		        _time = _maxTime;
	        }

	        // The first half eases in and the second half eases out, with the peak at half time.
	        // With time = 1, at 0.25 s the factor is EaseOutCubic(0.5), and at 0.75 s it is 1 −
	        // EaseOutCubic(0.5).
	        _material.color = Color.Lerp(_fromColor, _toColor,
		        _time < _maxTime * 0.5f ? TweenUtils.EaseOutCubic(_time / (_maxTime * 0.5f)) : 1f - TweenUtils.EaseOutCubic((_time - _maxTime * 0.5f) / (_maxTime * 0.5f)));

	        if (_time == _maxTime)
	        {
		        Complete();
		        Dispose();
	        }
        }

        public override void Dispose()
	    {
		    if (isDisposed)
		    {
			    return;
		    }

		    ClientApplication.instance.RemoveAction(Update, ActionType.Update);

			base.Dispose();
	    }
    }
}
