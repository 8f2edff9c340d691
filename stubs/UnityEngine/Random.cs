// Stand-in for Unity's engine (UnityEngine): random numbers, repeatable when the setting UNITY_RANDOM_SEED is set.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random generator;
		static int m_Seed;

		static System.Random Generator
		{
			get
			{
				if (generator == null)
				{
					int seed;
					if (!int.TryParse(Environment.GetEnvironmentVariable("UNITY_RANDOM_SEED"), out seed))
					{
						seed = Environment.TickCount;
					}
					InitState(seed);
				}
				return generator;
			}
		}

		/// <summary>The next number drawn seeds again from the setting (or the clock).</summary>
		internal static void Reseed()
		{
			generator = null;
		}

		public static int seed
		{
			get
			{
				System.Random current = Generator;
				return m_Seed;
			}
			set { InitState(value); }
		}

		public static void InitState(int seed)
		{
			m_Seed = seed;
			generator = new System.Random(seed);
		}

		/// <summary>An int from min (inclusive) to max (exclusive); min when max is not above it.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return Generator.Next(min, max);
		}

		/// <summary>A float from min to max, both inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)Generator.NextDouble() * (max - min);
		}

		/// <summary>A float from 0 to 1.</summary>
		public static float value
		{
			get { return (float)Generator.NextDouble(); }
		}
	}
}
