// Replaces the FractalNoise helper of Unity's procedural examples (used by SmoothRandom): a hybrid
// multifractal summed over octaves of a 2D gradient noise of its own.
using UnityEngine;

public class FractalNoise
{
    private static readonly float[] gradientX = { 1f, -1f, 1f, -1f, 1f, -1f, 0f, 0f };
    private static readonly float[] gradientY = { 1f, 1f, -1f, -1f, 0f, 0f, 1f, -1f };

    private float lacunarity;
    private float octaves;
    private float[] exponents;
    private int[] permutation = new int[512];

    public FractalNoise(float h, float lacunarity, float octaves)
    {
        this.lacunarity = lacunarity;
        this.octaves = octaves;
        exponents = new float[(int)octaves + 1];
        for (int i = 0; i < exponents.Length; i++)
        {
            exponents[i] = Mathf.Pow(lacunarity, -i * h);
        }

        // a fixed shuffle, so the noise is the same in every run
        System.Random random = new System.Random(1234);
        for (int i = 0; i < 256; i++)
        {
            permutation[i] = i;
        }
        for (int i = 255; i > 0; i--)
        {
            int j = random.Next(i + 1);
            int swap = permutation[i];
            permutation[i] = permutation[j];
            permutation[j] = swap;
        }
        for (int i = 0; i < 256; i++)
        {
            permutation[256 + i] = permutation[i];
        }
    }

    // Each octave adds its signal weighted by the product of the signals before it, so smooth
    // regions stay smooth and rough ones get rougher; a fractional octave count adds part of one more.
    public float HybridMultifractal(float x, float y, float offset)
    {
        float result = (Noise(x, y) + offset) * exponents[0];
        float weight = result;
        x *= lacunarity;
        y *= lacunarity;
        int i = 1;
        for (; weight > 0.001f && i < (int)octaves; i++)
        {
            weight = Mathf.Min(weight, 1f);
            float signal = (Noise(x, y) + offset) * exponents[i];
            result += weight * signal;
            weight *= signal;
            x *= lacunarity;
            y *= lacunarity;
        }
        float remainder = octaves - (int)octaves;
        if (remainder > 0f)
        {
            result += remainder * Noise(x, y) * exponents[i];
        }
        return result;
    }

    // Gradient noise in about [-1, 1]: eight gradients at the lattice corners, blended with a
    // quintic fade.
    private float Noise(float x, float y)
    {
        int xi = Mathf.FloorToInt(x);
        int yi = Mathf.FloorToInt(y);
        float fx = x - xi;
        float fy = y - yi;
        int cx = xi & 255;
        int cy = yi & 255;
        float u = Fade(fx);
        float v = Fade(fy);
        float n00 = Corner(cx, cy, fx, fy);
        float n10 = Corner(cx + 1, cy, fx - 1f, fy);
        float n01 = Corner(cx, cy + 1, fx, fy - 1f);
        float n11 = Corner(cx + 1, cy + 1, fx - 1f, fy - 1f);
        float bottom = n00 + (n10 - n00) * u;
        float top = n01 + (n11 - n01) * u;
        return bottom + (top - bottom) * v;
    }

    private float Corner(int cx, int cy, float dx, float dy)
    {
        int g = permutation[permutation[cx] + cy] & 7;
        return gradientX[g] * dx + gradientY[g] * dy;
    }

    private static float Fade(float t)
    {
        return t * t * t * (t * (t * 6f - 15f) + 10f);
    }
}
