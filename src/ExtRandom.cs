using System.Collections.Generic;

/// <summary>
/// Random helpers over a value type T.
/// </summary>
public static class ExtRandom<T>
{
    /// <summary>
    /// Picks one of values with probability weights[i] / sum(weights); values and weights pair by
    /// position. Example: values {5, 7}, weights {3, 1} give 5 three times in four.
    /// </summary>
    public static T WeightedChoice(IList<T> values, int[] weights)
    {
        int totalWeight = 0;
        foreach (int weight in weights)
        {
            totalWeight += weight;
        }

        // The int Range excludes its maximum, so the roll is 0 to totalWeight - 1 and each value
        // owns exactly its weight's share of the rolls.
        int roll = UnityEngine.Random.Range(0, totalWeight);

        for (int i = 0; i < weights.Length; i++)
        {
            if (roll < weights[i])
            {
                return values[i];
            }

            roll -= weights[i];
        }

        return values[values.Count - 1];
    }
}
