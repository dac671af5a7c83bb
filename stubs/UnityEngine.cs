// Stand-in for the rest of the Unity engine's API that the scripts in src/ call: plain values and
// components with no renderer, physics, sound or device behind them. Sprites, clips and textures
// are blank; what would reach the player (a sound, a vibration, a gizmo line) is printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}

		public static Color white { get { return new Color(1, 1, 1); } }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Deg2Rad = PI / 180f;

		public static float Atan2(float y, float x)
		{
			return (float)Math.Atan2(y, x);
		}

		public static float Cos(float f)
		{
			return (float)Math.Cos(f);
		}

		public static float Sin(float f)
		{
			return (float)Math.Sin(f);
		}
	}

	public static class Random
	{
		static readonly System.Random generator = new System.Random();

		// The maximum is left out; a minimum above the maximum gives max + 1 to min.
		public static int Range(int min, int max)
		{
			return min <= max ? generator.Next(min, max) : generator.Next(max + 1, min + 1);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1080 by 1920, unlike Unity, where Screen.width and Screen.height report the
		/// actual display; the shared picture takes this size.
		/// </summary>
		public static int width = 1080;
		public static int height = 1920;
		public static int sleepTimeout = -2;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Handheld
	{
		public static void Vibrate()
		{
			Console.WriteLine("vibrate");
		}
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
			Console.WriteLine("gizmo line " + from + " to " + to);
		}
	}

	public static class PlayerPrefs
	{
		// Not the engine's store: key=value lines in a file, read on first use and written on Save.
		static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");
		static Dictionary<string, int> values;

		public static string path
		{
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, int> Values
		{
			get
			{
				return values ??= File.Exists(file)
					? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
					: new Dictionary<string, int>();
			}
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out int value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public enum TextAnchor { LowerCenter }

	public class Transform : Component
	{
		/// <summary>
		/// A plain field with no parent, unlike Unity, where position is a world-space property
		/// that takes parent transforms into account.
		/// </summary>
		public Vector3 position;

		// Turns the position by angle degrees about the axis through point (Rodrigues' formula).
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			// Only the position moves here, unlike Unity's RotateAround, which also turns the
			// object's rotation.
			float length = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			float kx = axis.x / length, ky = axis.y / length, kz = axis.z / length;
			float vx = position.x - point.x, vy = position.y - point.y, vz = position.z - point.z;
			float cos = Mathf.Cos(angle * Mathf.Deg2Rad), sin = Mathf.Sin(angle * Mathf.Deg2Rad);
			float along = (kx * vx + ky * vy + kz * vz) * (1 - cos);
			position = new Vector3(
				point.x + vx * cos + (ky * vz - kz * vy) * sin + kx * along,
				point.y + vy * cos + (kz * vx - kx * vz) * sin + ky * along,
				point.z + vz * cos + (kx * vy - ky * vx) * sin + kz * along);
		}
	}

	public class Sprite : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		// Nothing is rendered, so the pixels read stay blank.
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public void Apply()
		{
		}
	}

	public class SpriteRenderer : Component
	{
		public bool enabled = true;
		public Sprite sprite;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string name)
		{
			Console.WriteLine("animation: " + name);
		}
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public AudioClip clip;

		public void Play()
		{
			Console.WriteLine("sound: " + clip.name + (mute ? " (muted)" : ""));
		}
	}

	public struct JointMotor2D
	{
		public float motorSpeed;
	}

	public class HingeJoint2D : Behaviour
	{
		public JointMotor2D motor;
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
	}

	public class Collider2D : Behaviour
	{
	}
}
