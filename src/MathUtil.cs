/*
 * Keeps a master generator plus 8 generators keyed by MathRandomEnum values 0 to 7, all rebuilt
 * from a single seed so that separate uses draw from independent repeatable streams.
 */
using System.Collections.Generic;
using UnityEngine;

public class MathUtil
{
    private static Dictionary<MathRandomEnum, System.Random> randoms = new Dictionary<MathRandomEnum, System.Random>();
    private static System.Random random = new System.Random();
    /// <summary>
    /// Also zeroes GameData.frameCount. Until this first runs the dictionary is empty, so the keyed
    /// lookups throw KeyNotFoundException.
    /// </summary>
    public static void SetSeed(int randseed)
    {
        randoms.Clear();
        GameData.frameCount = 0;
        random = new System.Random(randseed);
        for (int i = 0, rnum = 8; i < rnum; i++)
        {
            randoms[(MathRandomEnum)i] = new System.Random(random.Next());
        }

    }

    /// <summary>
    /// Each call consumes one value from the master generator.
    /// </summary>
    public static System.Random GetRand()
    {
        return new System.Random(random.Next());
    }

    public static System.Random GetRand(MathRandomEnum randomEnum) {
        return randoms[randomEnum];
    }

    public static int Range(int min, int max, MathRandomEnum randomEnum = MathRandomEnum.Magic) {
        return randoms[randomEnum].Next(min, max);
    }

    /// <summary>
    /// NextDouble lies in [0, 1), so min 2, max 5 and a draw of 0.5 give 3.5; the integer overloads
    /// exclude max.
    /// </summary>
    public static float Range(float min, float max, MathRandomEnum randomEnum) {
        return (float)randoms[randomEnum].NextDouble() * (max - min) + min;
    }

    public static int Range(int min, int max, System.Random r) {
        return r.Next(min, max);
    }

    public static float Range(float min, float max, System.Random r)
    {
        return (float)r.NextDouble() * (max - min) + min;
    }
}
