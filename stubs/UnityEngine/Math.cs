// Stand-in for the Unity engine (not Unity's code): vectors, quaternions, colors, Mathf, Random.
using System;
namespace UnityEngine;

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
	public static Vector2 operator /(Vector2 a, float d) => new(a.x / d, a.y / d);
	public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => default;
	public static Vector3 one => new(1, 1, 1);
	public static Vector3 forward => new(0, 0, 1);
	public static Vector3 back => new(0, 0, -1);
	public static Vector3 up => new(0, 1, 0);
	public static Vector3 right => new(1, 0, 0);
	public float sqrMagnitude => x * x + y * y + z * z;
	public float magnitude => MathF.Sqrt(sqrMagnitude);
	public Vector3 normalized { get { var length = magnitude; return length > 1e-5f ? this / length : zero; } }
	public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
	public static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
	public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
	public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
	public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
	public static Vector3 operator *(float d, Vector3 a) => a * d;
	public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
	public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
	public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
	public override bool Equals(object other) => other is Vector3 vector && x == vector.x && y == vector.y && z == vector.z;
	public override int GetHashCode() => HashCode.Combine(x, y, z);
	public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
}

public struct Quaternion {
	public float x, y, z, w;
	public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	public static Quaternion identity => new(0, 0, 0, 1);
	public static Quaternion Inverse(Quaternion rotation) => new(-rotation.x, -rotation.y, -rotation.z, rotation.w);
	public static Quaternion operator *(Quaternion a, Quaternion b) => new(
		a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
		a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
		a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
		a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
	public static Vector3 operator *(Quaternion rotation, Vector3 point) {
		var axis = new Vector3(rotation.x, rotation.y, rotation.z);
		var twiceCross = 2 * Vector3.Cross(axis, point);
		return point + rotation.w * twiceCross + Vector3.Cross(axis, twiceCross);
	}
	static Quaternion AxisAngle(float degrees, float x, float y, float z) {
		var halfAngle = degrees * (Mathf.Deg2Rad / 2);
		var sine = MathF.Sin(halfAngle);
		return new(x * sine, y * sine, z * sine, MathF.Cos(halfAngle));
	}
	// Unity's order: z first, then x, then y.
	public static Quaternion Euler(float x, float y, float z) => AxisAngle(y, 0, 1, 0) * AxisAngle(x, 1, 0, 0) * AxisAngle(z, 0, 0, 1);
	public static Quaternion LookRotation(Vector3 forward) => LookRotation(forward, Vector3.up);
	public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
		var look = forward.normalized;
		// A zero forward gives identity here without a log, whereas Unity also logs that the
		// viewing vector is zero.
		if (look == Vector3.zero) return identity;
		var right = Vector3.Cross(upwards, look);
		// Upwards parallel to forward: any axis not along forward will do.
		if (right.sqrMagnitude < 1e-9f) {
			var fallback = MathF.Abs(look.x) < .9f ? Vector3.right : Vector3.up;
			right = fallback - look * Vector3.Dot(fallback, look);
		}
		right = right.normalized;
		var up = Vector3.Cross(look, right);
		float trace = right.x + up.y + look.z, divisor;
		if (trace > 0) { divisor = MathF.Sqrt(trace + 1) * 2; return new((up.z - look.y) / divisor, (look.x - right.z) / divisor, (right.y - up.x) / divisor, divisor / 4); }
		if (right.x > up.y && right.x > look.z) { divisor = MathF.Sqrt(1 + right.x - up.y - look.z) * 2; return new(divisor / 4, (up.x + right.y) / divisor, (look.x + right.z) / divisor, (up.z - look.y) / divisor); }
		if (up.y > look.z) { divisor = MathF.Sqrt(1 + up.y - right.x - look.z) * 2; return new((up.x + right.y) / divisor, divisor / 4, (look.y + up.z) / divisor, (look.x - right.z) / divisor); }
		divisor = MathF.Sqrt(1 + look.z - right.x - up.y) * 2;
		return new((look.x + right.z) / divisor, (look.y + up.z) / divisor, divisor / 4, (right.y - up.x) / divisor);
	}
}

public struct Color {
	public float r, g, b, a;
	public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	public Color(float r, float g, float b) : this(r, g, b, 1) { }
	public static Color white => new(1, 1, 1);
	public static Color green => new(0, 1, 0);
}

public static class Mathf {
	public const float PI = MathF.PI, Deg2Rad = PI / 180;
	public static float Min(float a, float b) => a < b ? a : b;
	public static float Max(float a, float b) => a > b ? a : b;
	public static float Abs(float f) => MathF.Abs(f);
	public static float Sign(float f) => f >= 0 ? 1 : -1;
	public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
	public static float Clamp01(float value) => Clamp(value, 0, 1);
	public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
	public static float Sin(float f) => MathF.Sin(f);
	public static float Cos(float f) => MathF.Cos(f);
	public static float Atan2(float y, float x) => MathF.Atan2(y, x);
}

public static class Random {
	/// <summary>
	/// Numbers come from System.Random, so a given seed yields a different sequence here than in
	/// Unity.
	/// </summary>
	static System.Random s_Generator = new(12345);
	public static void InitState(int seed) => s_Generator = new(seed);
	public static float value => s_Generator.Next(0x1000001) / (float)0x1000000;
	public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
	public static int Range(int minInclusive, int maxExclusive) => maxExclusive > minInclusive ? s_Generator.Next(minInclusive, maxExclusive) : minInclusive;
}
