// Stand-in for the Standard Assets noise helper (outside code, not the original): three-
// dimensional gradient noise in about -1..1, smooth in each coordinate.
using System;

public class Perlin
{
    readonly int[] order = new int[512];
    readonly float[,] gradients = new float[256, 3];

    public Perlin()
    {
        // Seeded with 1, so every run gives the same noise; the Standard Assets helper seeds from
        // the clock.
        var rng = new Random(1);
        var table = new int[256];
        for (int i = 0; i < 256; i++)
        {
            table[i] = i;
            double x, y, z, len;
            do { x = rng.NextDouble() * 2 - 1; y = rng.NextDouble() * 2 - 1; z = rng.NextDouble() * 2 - 1; len = Math.Sqrt(x * x + y * y + z * z); } while (len > 1 || len < 1e-3);
            gradients[i, 0] = (float)(x / len); gradients[i, 1] = (float)(y / len); gradients[i, 2] = (float)(z / len);
        }
        for (int i = 255; i > 0; i--) { int j = rng.Next(i + 1); int t = table[i]; table[i] = table[j]; table[j] = t; }
        for (int i = 0; i < 512; i++) order[i] = table[i & 255];
    }

    public float Noise(float x, float y, float z)
    {
        int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y), z0 = (int)Math.Floor(z);
        float fx = x - x0, fy = y - y0, fz = z - z0;
        float sx = Fade(fx), sy = Fade(fy), sz = Fade(fz);
        float result = 0;
        for (int c = 0; c < 8; c++)
        {
            int dx = c & 1, dy = (c >> 1) & 1, dz = (c >> 2) & 1;
            int g = order[order[order[(x0 + dx) & 255] + ((y0 + dy) & 255)] + ((z0 + dz) & 255)];
            float dot = gradients[g, 0] * (fx - dx) + gradients[g, 1] * (fy - dy) + gradients[g, 2] * (fz - dz);
            result += dot * (dx == 1 ? sx : 1 - sx) * (dy == 1 ? sy : 1 - sy) * (dz == 1 ? sz : 1 - sz);
        }
        return result;
    }

    static float Fade(float t) { return t * t * t * (t * (t * 6 - 15) + 10); }
}
