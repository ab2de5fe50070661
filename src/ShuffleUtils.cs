/*
 * Shuffles a list in place with Fisher–Yates: each position i swaps with a random index in [i,
 * count), and the same list is returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ShuffleUtils
{
	public static List<T> Shuffle<T>(this List<T> list) {
		int count = list.Count;
        for (int i = 0; i < count; ++i) {
            int index = i + UnityEngine.Random.Range(0, count - i);
            T obj = list[index];
            list[index] = list[i];
            list[i] = obj;
        }
		return list;
	}
}
