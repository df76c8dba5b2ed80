/*
 * Pure easing curves that map progress t in 0..1 to an eased value. Each one maps 0 to 0 and 1 to
 * 1, up to float rounding; the back curves leave 0..1 in between.
 */
namespace ClientFramework
{
	/// <summary>
	/// Функции плавности: t от 0 до 1
	/// </summary>
	public static class TweenUtils
	{
		private const float Back = 1.70158f;

		public static float Linear(float t)
		{
			return t;
		}

		public static float EaseInBack(float t)
		{
			// Dips below 0 before rising: t = 0.5 gives 0.25 × (1.35079 − 1.70158) ≈ −0.088.
			return t * t * ((Back + 1f) * t - Back);
		}

		public static float EaseOutBack(float t)
		{
			t -= 1f;
			return t * t * ((Back + 1f) * t + Back) + 1f;
		}

		public static float EaseInExpo(float t)
		{
			// 2^(10(t−1)) is still about 0.001 at t = 0, so t ≤ 0 is pinned to exactly 0.
			return t <= 0f ? 0f : System.MathF.Pow(2f, 10f * (t - 1f));
		}

		public static float EaseInOutQuad(float t)
		{
			return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
		}

		public static float EaseOutCubic(float t)
		{
			t -= 1f;
			return t * t * t + 1f;
		}

		public static float EaseOutBounce(float t)
		{
			// Four arcs split at 1/2.75, 2/2.75 and 2.5/2.75, each centred on its own segment; at
			// t = 1 the last arc gives 0.015625 + 0.984375 = 1.
			if (t < 1f / 2.75f)
			{
				return 7.5625f * t * t;
			}
			if (t < 2f / 2.75f)
			{
				t -= 1.5f / 2.75f;
				return 7.5625f * t * t + 0.75f;
			}
			if (t < 2.5f / 2.75f)
			{
				t -= 2.25f / 2.75f;
				return 7.5625f * t * t + 0.9375f;
			}
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
