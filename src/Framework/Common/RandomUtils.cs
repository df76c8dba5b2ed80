/*
 * Random helpers sharing one System.Random: a uniformly chosen dictionary value and a weighted key
 * choice.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Framework.Common
{
	public static class RandomUtils
	{
		public static Random SharedRandom { get; private set; } = new Random();

		public static TValue RandomDictElement<TKey, TValue>(this Dictionary<TKey, TValue> dict)
		{
			return dict.Values.ElementAt(SharedRandom.Next(dict.Count));
		}

		// ключ выбирается с вероятностью вес / сумма весов
		public static TKey ChanceRoulette<TKey>(Dictionary<TKey, int> chances)
		{
			// With {a: 1, b: 3} the sum is 4; roll 0 gives a, while roll 2 passes a (2 − 1 = 1)
			// and lands in b.
			int roll = SharedRandom.Next(chances.Values.Sum());
			foreach (var chance in chances)
			{
				if (roll < chance.Value)
				{
					return chance.Key;
				}
				roll -= chance.Value;
			}
			// Reached when the dictionary is empty or every weight is zero.
			throw new InvalidOperationException("No chances");
		}
	}
}
