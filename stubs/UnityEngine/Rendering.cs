// Stand-in for the Unity engine's rendering and 2D physics types (UnityEngine): renderers, Sprite, Texture2D (PNG/JPG
// through StbImageSharp/StbImageWriteSharp), orthographic Camera, Bounds, 2D box colliders, Physics2D, ParticleSystem, Gizmos.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystem : Component
	{
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			// The pivot and pixelsPerUnit arguments are dropped here; Unity keeps them on the
			// sprite.
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public enum FilterMode { Point, Bilinear }

	public enum TextureFormat { ARGB32 = 5 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	// Pixels are kept row by row from the bottom row up, as Unity keeps them.
	public class Texture2D : Texture
	{
		Color32[] pixels;

		public Texture2D(int width, int height)
		{
			Resize(width, height);
		}

		/// <summary>
		/// The format and mipChain arguments are ignored.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
		{
		}

		void Resize(int w, int h)
		{
			width = w;
			height = h;
			pixels = new Color32[w * h];
		}

		public Color GetPixel(int x, int y)
		{
			// Coordinates outside the texture are always clamped to the edge here; Unity clamps or
			// repeats them according to the texture's wrap mode, which repeats by default.
			return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (x >= 0 && y >= 0 && x < width && y < height)
				pixels[y * width + x] = color;
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])pixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			Array.Copy(colors, pixels, pixels.Length);
		}

		/// <summary>
		/// Does nothing here, since the pixels are only kept in memory; Unity uploads them to the
		/// GPU.
		/// </summary>
		public void Apply(bool updateMipmaps = true)
		{
		}

		public bool LoadImage(byte[] data)
		{
			ImageResult image;
			try
			{
				image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			Resize(image.Width, image.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					int i = ((height - 1 - y) * width + x) * 4;
					pixels[y * width + x] = new Color32(image.Data[i], image.Data[i + 1], image.Data[i + 2], image.Data[i + 3]);
				}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			byte[] rgba = new byte[width * height * 4];
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++)
				{
					Color32 c = pixels[y * width + x];
					int i = ((height - 1 - y) * width + x) * 4;
					rgba[i] = c.r;
					rgba[i + 1] = c.g;
					rgba[i + 2] = c.b;
					rgba[i + 3] = c.a;
				}
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(rgba, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
				return stream.ToArray();
			}
		}
	}

	// An orthographic camera: the screen shows 2 * orthographicSize world units high around the camera's position
	// (with a tk2dCamera on the object, Screen.height / its pixels per meter).
	public class Camera : Behaviour
	{
		float size = 5f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Read-only here and fixed at 5 without a tk2dCamera; Unity's orthographicSize can also be
		/// set.
		/// </summary>
		public float orthographicSize
		{
			get
			{
				tk2dCamera tk = GetComponent<tk2dCamera>();
				return tk != null ? Screen.height / 2f / tk.CameraSettings.orthographicPixelsPerMeter : size;
			}
		}

		// The first enabled camera named "MainCamera" or "Main Camera", else the first enabled camera.
		public static Camera main
		{
			get
			{
				// Unity picks the camera by its MainCamera tag and returns null when no enabled
				// camera has it; this stub goes by name and falls back to any enabled camera.
				List<Camera> cameras = Physics2D.Live<Camera>().Where(c => c.isActiveAndEnabled).ToList();
				return cameras.FirstOrDefault(c => c.name == "MainCamera" || c.name == "Main Camera") ?? cameras.FirstOrDefault();
			}
		}

		/// <summary>
		/// These conversions ignore the camera's rotation and always treat it as orthographic,
		/// unlike Unity, which uses the camera's full transform and its projection.
		/// </summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float h = orthographicSize;
			return new Vector3((position.x - p.x) / (2 * h * aspect) + 0.5f, (position.y - p.y) / (2 * h) + 0.5f, position.z - p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			float h = orthographicSize;
			return new Vector3(p.x + (position.x / Screen.width - 0.5f) * 2 * h * aspect, p.y + (position.y / Screen.height - 0.5f) * 2 * h, p.z + position.z);
		}
	}

	public struct Bounds
	{
		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;

		public virtual Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, Vector3.zero); } }

		// 2D: the point's z does not count.
		public bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			return point.x >= b.min.x && point.x <= b.max.x && point.y >= b.min.y && point.y <= b.max.y;
		}
	}

	// The box is axis-aligned: the transform's position and lossy scale place it, rotation is not followed.
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0),
					new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), 0));
			}
		}
	}

	public static class Physics2D
	{
		// Components of the given type on the active objects of the scene (not prefabs).
		internal static IEnumerable<T> Live<T>()
		{
			return EngineHost.objects.Where(go => !go.prefab && go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToList();
		}

		public static Collider2D[] OverlapPointAll(Vector2 point)
		{
			return Live<Collider2D>().Where(c => c.isActiveAndEnabled && c.OverlapPoint(point)).ToArray();
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
