using System.Collections.Generic;

/// <summary>
/// Number helpers.
/// </summary>
public static class NumberKit
{
    /// <summary>
    /// n distinct ints from [min, max], in random order; all of them when the zone is smaller.
    /// </summary>
    public static List<int> GetNRandomFromZone(int n, int min, int max)
    {
        List<int> zone = new List<int>();
        for (int i = min; i <= max; i++)
        {
            zone.Add(i);
        }
        List<int> result = new List<int>();
        while (result.Count < n && zone.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, zone.Count);
            result.Add(zone[index]);
            zone.RemoveAt(index);
        }
        return result;
    }
}
