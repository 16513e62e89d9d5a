/*
 * Picks a key at random, with a chance in proportion to its integer weight; From wraps a
 * dictionary so a draw reads WeightedRandomizer.From(weights).TakeOne().
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class WeightedRandomizer
{
    public static WeightedRandomizer<R> From<R>(Dictionary<R, int> spawnRate)
    {
        return new WeightedRandomizer<R>(spawnRate);
    }
}

public class WeightedRandomizer<T>
{
    private Dictionary<T, int> _weights;

    public WeightedRandomizer(Dictionary<T, int> weights)
    {
        // The dictionary is kept by reference, so later changes to it affect the next draws.
        _weights = weights;
    }

    public T TakeOne()
    {
        List<KeyValuePair<T, int>> sortedWeights = Sort(_weights);

        int weightsSum = 0;
        foreach (KeyValuePair<T, int> keyValuePair in _weights)
            weightsSum += keyValuePair.Value;

        // Range with int arguments excludes the upper bound, giving 0 to sum-1; with weights {A:2,
        // B:5}, a roll of 4 skips A, drops to 2 and lands on B.
        int randomWeight = UnityEngine.Random.Range(0, weightsSum);

        // The largest weight is the fallback when no pair catches the number, as when all weights
        // are 0; an empty dictionary makes this index -1 and throws.
        T resultKey = sortedWeights[sortedWeights.Count - 1].Key;

        foreach (KeyValuePair<T, int> keyValuePair in sortedWeights)
        {
            if (randomWeight < keyValuePair.Value)
            {
                resultKey = keyValuePair.Key;
                break;
            }

            randomWeight -= keyValuePair.Value;
        }

        return resultKey;
    }

    private List<KeyValuePair<T, int>> Sort(Dictionary<T, int> weights)
    {
        List<KeyValuePair<T, int>> keyValuePairs = new List<KeyValuePair<T, int>>(weights);

        keyValuePairs.Sort(
            delegate (KeyValuePair<T, int> firstPair,
            KeyValuePair<T, int> nextPair)
            {
                return firstPair.Value.CompareTo(nextPair.Value);
            }
        );

        return keyValuePairs;
    }
}
