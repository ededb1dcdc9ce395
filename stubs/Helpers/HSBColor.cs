// Stand-in for the HSBColor helper the game uses: a hue/saturation/brightness colour and its
// conversion to an RGB Color.
using UnityEngine;

/// <summary>
/// Converts HSB to RGB: hue wraps into 0–1 and picks one of six sectors, and zero saturation gives
/// grey at brightness b.
/// </summary>
public struct HSBColor
{
    public float h, s, b, a;

    public HSBColor(float h, float s, float b, float a) { this.h = h; this.s = s; this.b = b; this.a = a; }
    public HSBColor(float h, float s, float b) : this(h, s, b, 1f) { }

    public static Color ToColor(HSBColor c)
    {
        float r = c.b, g = c.b, bl = c.b;
        if (c.s != 0)
        {
            float h = Mathf.Repeat(c.h, 1f) * 6f;
            int sector = Mathf.FloorToInt(h) % 6;
            float f = h - Mathf.Floor(h);
            float p = c.b * (1 - c.s), q = c.b * (1 - c.s * f), t = c.b * (1 - c.s * (1 - f));
            switch (sector)
            {
                case 0: r = c.b; g = t; bl = p; break;
                case 1: r = q; g = c.b; bl = p; break;
                case 2: r = p; g = c.b; bl = t; break;
                case 3: r = p; g = q; bl = c.b; break;
                case 4: r = t; g = p; bl = c.b; break;
                default: r = c.b; g = p; bl = q; break;
            }
        }
        return new Color(Mathf.Clamp01(r), Mathf.Clamp01(g), Mathf.Clamp01(bl), c.a);
    }
}
