using UnityEngine;
using System.Collections.Generic;

public static class GUtil {

	/// <summary>
	/// Draws count different indices of weights, each with a chance proportional to its weight.
	/// An index of weight 0 or less is never drawn, so fewer than count come back when not enough
	/// indices have a weight.
	/// </summary>
	public static int[] DiceWeight(int count, float[] weights)
	{
		List<int> rest = new List<int>();
		for(int i=0; i<weights.Length; ++i)
		{
			if(weights[i] > 0) rest.Add(i);
		}

		List<int> result = new List<int>();
		while(result.Count < count && rest.Count > 0)
		{
			float total = 0;
			for(int i=0; i<rest.Count; ++i) total += weights[rest[i]];

			float roll = Random.Range(0f, total);
			int pick = rest.Count - 1;
			for(int i=0; i<rest.Count; ++i)
			{
				roll -= weights[rest[i]];
				if(roll < 0)
				{
					pick = i;
					break;
				}
			}

			result.Add(rest[pick]);
			rest.RemoveAt(pick);
		}
		return result.ToArray();
	}
}
