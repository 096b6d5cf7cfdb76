// Stand-in for the Unity engine's rendering, with no GPU: cameras, textures and cubemaps as plain
// pixel arrays, materials that keep their values, renderers, meshes and text meshes. PNG encoding is
// handed to StbImageWriteSharp. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using StbImageWriteSharp;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type)
		{
		}
	}

	public class Shader : Object
	{
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader = null)
		{
		}

		public void SetFloat(string property, float value) { floats[property] = value; }
		public void SetColor(string property, Color value) { colors[property] = value; }
	}

	public class Renderer : Component
	{
		Material _material;
		public bool enabled = true;

		public Material material
		{
			get { return _material ?? (_material = new Material()); }
			set { _material = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Bounds localBounds;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Mesh : Object
	{
		int[] _triangles = new int[0];
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Color[] colors = new Color[0];
		public Vector2[] uv = new Vector2[0];

		/// <summary>
		/// Indices past the vertices are refused, with an error, and the old triangles stay.
		/// </summary>
		public int[] triangles
		{
			get { return _triangles; }
			set
			{
				if (Array.Exists(value, i => i < 0 || i >= vertices.Length))
				{
					Debug.LogError("Mesh.triangles: an index is out of bounds of the " + vertices.Length + " vertices");
					return;
				}
				_triangles = value;
			}
		}
	}

	public enum TextureFormat
	{
		RGB24,
		RGBA32
	}

	public enum CubemapFace
	{
		PositiveX,
		NegativeX,
		PositiveY,
		NegativeY,
		PositiveZ,
		NegativeZ
	}

	[Flags]
	public enum DepthTextureMode
	{
		None = 0,
		Depth = 1,
		DepthNormals = 2
	}

	/// <summary>
	/// Pixels stored row by row from the bottom, as Unity's textures count them.
	/// </summary>
	public class Texture : Object
	{
		public int width { get; }
		public int height { get; }
		internal Color[] pixels;

		protected Texture(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true) : base(width, height)
		{
		}

		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, pixels.Length); }
		public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }

		/// <summary>
		/// An RGB PNG with the top row, the last in the texture, first.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			byte[] data = new byte[width * height * 3];
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					Color c = pixels[(height - 1 - y) * width + x];
					int i = (y * width + x) * 3;
					data[i] = (byte)Math.Round(Mathf.Clamp01(c.r) * 255);
					data[i + 1] = (byte)Math.Round(Mathf.Clamp01(c.g) * 255);
					data[i + 2] = (byte)Math.Round(Mathf.Clamp01(c.b) * 255);
				}
			}
			using (MemoryStream stream = new MemoryStream())
			{
				new ImageWriter().WritePng(data, width, height, ColorComponents.RedGreenBlue, stream);
				return stream.ToArray();
			}
		}
	}

	public class Cubemap : Texture
	{
		readonly Color[][] faces = new Color[6][];

		public Cubemap(int width, TextureFormat format = TextureFormat.RGBA32, bool mipChain = false) : base(width, width)
		{
			for (int i = 0; i < 6; i++)
			{
				faces[i] = new Color[width * width];
			}
		}

		public Color[] GetPixels(CubemapFace face) { return (Color[])faces[(int)face].Clone(); }
		public void SetPixels(Color[] colors, CubemapFace face) { Array.Copy(colors, faces[(int)face], colors.Length); }
	}

	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) : base(width, height)
		{
		}

		public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
	}

	public static class Graphics
	{
		/// <summary>
		/// Copies the source into the destination, nearest pixel where the sizes differ; the
		/// material's shader is not run.
		/// </summary>
		public static void Blit(RenderTexture source, RenderTexture dest, Material mat)
		{
			for (int y = 0; y < dest.height; y++)
			{
				for (int x = 0; x < dest.width; x++)
				{
					dest.pixels[y * dest.width + x] = source.pixels[(y * source.height / dest.height) * source.width + x * source.width / dest.width];
				}
			}
		}
	}

	/// <summary>
	/// Draws nothing: each frame's image is its background colour.
	/// </summary>
	public class Camera : Behaviour
	{
		public DepthTextureMode depthTextureMode;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 1);
		public RenderTexture targetTexture;

		/// <summary>
		/// The first enabled camera tagged MainCamera on an active object.
		/// </summary>
		public static Camera main
		{
			get { return Engine.Live<Camera>().Find(c => c.enabled && c.gameObject.tag == "MainCamera"); }
		}

		public bool RenderToCubemap(Cubemap cubemap)
		{
			Color[] face = new Color[cubemap.width * cubemap.height];
			Array.Fill(face, backgroundColor);
			foreach (CubemapFace f in Enum.GetValues(typeof(CubemapFace)))
			{
				cubemap.SetPixels(face, f);
			}
			return true;
		}

		internal RenderTexture Render()
		{
			RenderTexture frame = targetTexture ? new RenderTexture(targetTexture.width, targetTexture.height, 24) : new RenderTexture(16, 16, 24);
			Array.Fill(frame.pixels, backgroundColor);
			return frame;
		}
	}
}
