using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers for WaveManager: the shuffle of the wave's packs and the place of each creep in a pack.
/// </summary>
public static class Utils
{
    // Offsets from the pack's origin, one per slot up to the largest pack, 5.
    public static Vector3[] positionsCreepsPackage =
    {
        new Vector3(0f, 0f, 0f),
        new Vector3(-0.8f, 0.5f, 0f),
        new Vector3(0.8f, 0.9f, 0f),
        new Vector3(-0.4f, 1.4f, 0f),
        new Vector3(0.4f, 1.8f, 0f)
    };

    // Fisher-Yates, in place.
    public static void Shuffle<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            T tmp = list[i];
            list[i] = list[j];
            list[j] = tmp;
        }
    }
}
