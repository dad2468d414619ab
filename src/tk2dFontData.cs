/*
 * Per-glyph records and kerning pairs with public fields and no behavior, marked Serializable so
 * Unity can store them inside other serialized objects.
 */
using System;
using UnityEngine;

/// <summary>
/// Represents all data needed for a single font character.
/// </summary>

[Serializable]
public class tk2dFontChar
{
    public Vector3 p0, p1;
    public Vector3 uv0, uv1;
    public bool flipped;
    public Vector2[] gradientUv;
    public float advance;

    public int channel;
}

/// <summary>
/// Kerning descriptor for a pair of two glyphs.
/// </summary>
[Serializable]
public class tk2dFontKerning
{
    public int c0, c1;
    public float amount;
}
