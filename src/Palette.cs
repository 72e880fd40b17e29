/*
 * Holds a fixed set of sixteen paired main and reflection colors and hands them out either by
 * index or at random. Random picks avoid repeating an entry already given out until
 * ClearRandomColorsList resets that record. The record is static, so it is shared by every caller
 * in the game. ReflectColor is the read-only pair type both lookups return.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Palette {
    
    /// <summary>
    /// Built once in the static constructor; indices 0 to 15 are valid.
    /// </summary>
    private static List<ReflectColor> ColorsForReflection = new List<ReflectColor>();
    
    static Palette()
    {
        ColorsForReflection.Add(new ReflectColor(new Color (99 / 255f, 99 / 255f, 99 / 255f), new Color (69 / 255f, 69 / 255f, 69 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (28 / 255f, 99 / 255f, 0 / 255f), new Color (0 / 255f, 69 / 255f, 69 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (7 / 255f, 88 / 255f, 88 / 255f), new Color (14 / 255f, 161 / 255f, 161 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (24 / 255f, 56 / 255f, 0 / 255f), new Color (255 / 255f, 255 / 255f, 255 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (44 / 255f, 163 / 255f, 163 / 255f), new Color (75 / 255f, 31 / 255f, 31 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (0 / 255f, 0 / 255f, 0 / 255f), new Color (43 / 255f, 43 / 255f, 43 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (0 / 255f, 0 / 255f, 0 / 255f), new Color (255 / 255f, 255 / 255f, 255 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (255 / 255f, 0 / 255f, 0 / 255f), new Color (109 / 255f, 84 / 255f, 87 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (0 / 255f, 0 / 255f, 255 / 255f), new Color (118 / 255f, 118 / 255f, 118 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (0 / 255f, 255 / 255f, 0 / 255f), new Color (118 / 255f, 118 / 255f, 118 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (0 / 255f, 0 / 255f, 0 / 255f), new Color (118 / 255f, 118 / 255f, 118 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (0 / 255f, 104 / 255f, 173 / 255f), new Color (118 / 255f, 118 / 255f, 118 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (68 / 255f, 114 / 255f, 41 / 255f), new Color (118 / 255f, 118 / 255f, 118 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (120 / 255f, 206 / 255f, 70 / 255f), new Color (118 / 255f, 118 / 255f, 118 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (31 / 255f, 12 / 255f, 64 / 255f), new Color (118 / 255f, 118 / 255f, 118 / 255f)));
        ColorsForReflection.Add(new ReflectColor(new Color (109 / 255f, 25 / 255f, 0 / 255f), new Color (118 / 255f, 118 / 255f, 118 / 255f)));
    }

    /// <summary>
    /// Indices already handed out by GetRandomReflectColor, kept until ClearRandomColorsList
    /// empties the list.
    /// </summary>
    private static List<int> _randomedColors = new List<int>();

    public static ReflectColor GetRandomReflectColor()
    {
        return ColorsForReflection[RndColor()];
    }
    
    public static ReflectColor GetColorByIndex(int index)
    {
        // Out-of-range indices fall back to entry 0, so both -1 and 16 return the first pair.
        if (index < 0 || index >= ColorsForReflection.Count)
        {
            index = 0;
        }

        return ColorsForReflection[index];
    }

    public static void ClearRandomColorsList()
    {
        _randomedColors.Clear();
    }

    /// <summary>
    /// Makes up to 20 random draws looking for an index not yet used, and records the first one
    /// found. Once all 16 are taken, or every draw repeats, it falls back to any index, so repeats
    /// become possible.
    /// </summary>
    static int RndColor()
    {
        for (int i = 20, k = 0; k < i; k ++)
        {
            // Random.Range with int arguments excludes the upper bound, giving 0 to Count - 1.
            var id = UnityEngine.Random.Range(0, ColorsForReflection.Count);
            if (_randomedColors.Contains(id))
            {
                continue;
            }
            _randomedColors.Add(id);
            return id;
        }

        return UnityEngine.Random.Range(0, ColorsForReflection.Count);
    }
} // Palette

/// <summary>
/// Immutable pairing of a main color with its reflection color; the fields are readonly and set
/// only in the constructor.
/// </summary>
public class ReflectColor
{
    public readonly Color MainColor, ReflectionColor;

    public ReflectColor(Color main, Color reflection)
    {
        MainColor = main;
        ReflectionColor = reflection;
    }
}
