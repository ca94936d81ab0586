using UnityEngine;

/// Generates smooth psuedo-random variations based on a perlin noise algorithm.
/// Supports transform noise tracks for positon (movement), and euler (rotation)
/// useful for all sorts of procedural animation specifically with handheld camera
/// perspectives, or explosions.
/// 
/// To use, simply call Get(speed) and add the result to the original value, or set.
/// Speed controls how fast the smooth random value changes.
/// 
public class SmoothRandom {	
	static FractalNoise s_Noise;

	public static Vector3 GetVector3(float speed) {
		float t = Time.time * 0.01f * speed;
		return new Vector3(
			Get().HybridMultifractal(t, 15.73f, 0.58f),
			Get().HybridMultifractal(t, 63.94f, 0.58f),
			Get().HybridMultifractal(t, 0.2f, 0.58f)
			);
	}

	public static float Get(float speed) {
		float t = Time.time * 0.01f * speed;
		return Get().HybridMultifractal(t * 0.01f, 15.7f, 0.65f);
	}

	static FractalNoise Get() {
		if (s_Noise == null) {
			s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f);
		}

		return s_Noise;
	}
}
