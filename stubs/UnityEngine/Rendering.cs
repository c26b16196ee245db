// Part of a plain stand-in for the Unity engine's API, written for this build: renderers, materials,
// shaders, textures, meshes, lights, Graphics and Gizmos. Nothing is drawn: each is a
// holder of the state that scripts set and read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	// ---------------------------------------------------------------- renderers

	/// <summary>A renderer holds its materials. A renderer with no material gets Unity's default material
	/// when one is first read, so placeholders never hand out null. Reading material/materials gives this
	/// renderer its own copies once, as Unity does.</summary>
	public class Renderer : Component
	{
		[SerializeField] internal bool m_Enabled = true;
		[SerializeField] internal Material[] m_Materials = new Material[0];
		readonly List<Material> m_OwnInstances = new List<Material>();

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		void EnsureOne()
		{
			if (m_Materials == null || m_Materials.Length == 0) m_Materials = new[] { Material.Default };
		}
		Material Own(Material m)
		{
			if (m == null || m_OwnInstances.Contains(m)) return m;
			Material copy = new Material(m);
			copy.name = m.name + " (Instance)";
			m_OwnInstances.Add(copy);
			return copy;
		}

		public Material sharedMaterial
		{
			get { EnsureOne(); return m_Materials[0]; }
			set
			{
				if (m_Materials == null || m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}
		public Material[] sharedMaterials
		{
			get { EnsureOne(); return (Material[])m_Materials.Clone(); }
			set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}
		public Material material
		{
			get { EnsureOne(); return m_Materials[0] = Own(m_Materials[0]); }
			set { sharedMaterial = value; }
		}
		public Material[] materials
		{
			get
			{
				EnsureOne();
				for (int i = 0; i < m_Materials.Length; i++) m_Materials[i] = Own(m_Materials[i]);
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}

		internal virtual Bounds? LocalBounds()
		{
			MeshFilter mf = gameObject != null ? gameObject.GetComponent<MeshFilter>() : null;
			Mesh mesh = mf != null ? mf.sharedMesh : null;
			return mesh != null ? mesh.bounds : (Bounds?)null;
		}
		internal static Bounds TransformBounds(Transform t, Bounds local)
		{
			if (t == null) return local;
			Vector3 min = local.min, max = local.max;
			Bounds world = new Bounds(t.TransformPoint(min), Vector3.zero);
			for (int i = 1; i < 8; i++)
				world.Encapsulate(t.TransformPoint(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
			return world;
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		[SerializeField] Mesh m_Mesh;
		[SerializeField] Transform[] m_Bones = new Transform[0];
		[SerializeField] bool m_UpdateWhenOffscreen;
		[SerializeField] Bounds m_LocalBounds;
		[SerializeField] bool m_HasLocalBounds;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		public Transform[] bones { get { return (Transform[])m_Bones.Clone(); } set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); } }
		public bool updateWhenOffscreen { get { return m_UpdateWhenOffscreen; } set { m_UpdateWhenOffscreen = value; } }
		public Bounds localBounds
		{
			get { return m_HasLocalBounds ? m_LocalBounds : (m_Mesh != null ? m_Mesh.bounds : new Bounds()); }
			set { m_LocalBounds = value; m_HasLocalBounds = true; }
		}
		internal override Bounds? LocalBounds() { return m_HasLocalBounds || m_Mesh != null ? localBounds : (Bounds?)null; }
	}

	/// <summary>Keeps its points, widths and colours (GetPosition is not Unity 4's, it reads a point back).</summary>
	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[0];
		[SerializeField] bool m_UseWorldSpace = true;

		public void SetVertexCount(int count)
		{
			if (count < 0) count = 0;
			Array.Resize(ref m_Positions, count);
		}
		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= m_Positions.Length)
			{
				Debug.LogError("LineRenderer.SetPosition index out of bounds!");
				return;
			}
			m_Positions[index] = position;
		}

		internal override Bounds? LocalBounds()
		{
			if (m_Positions.Length == 0) return null;
			Bounds b = new Bounds(m_Positions[0], Vector3.zero);
			foreach (Vector3 p in m_Positions) b.Encapsulate(p);
			if (m_UseWorldSpace && transform != null) b.center = transform.InverseTransformPoint(b.center);
			return b;
		}
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
		[SerializeField] float m_LengthScale = 2f;
		public float lengthScale { get { return m_LengthScale; } set { m_LengthScale = value; } }
	}

	public sealed class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	// ---------------------------------------------------------------- materials and shaders

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();

		public Shader() { }
		Shader(string name) { this.name = name; }

		/// <summary>There are no shader files here: every name is found, the same Shader object for a name.</summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			// Unity gives null for a name it has no shader for, but here any non-null name gets a
			// Shader: it is made on the first lookup and kept in s_Found for later ones.
			if (!s_Found.TryGetValue(name, out Shader s) || s == null) s_Found[name] = s = new Shader(name);
			return s;
		}
	}

	/// <summary>A material keeps the values set on it by name; colours and vectors share a slot, as in Unity.</summary>
	public class Material : Object
	{
		[Serializable]
		internal class Property
		{
			public string name;
			public bool hasVector, hasFloat, hasTexture;
			public Vector4 vector;
			public float value;
			public Texture texture;
			public Vector2 offset = Vector2.zero;
			public Vector2 scale = Vector2.one;
		}

		[SerializeField] Shader m_Shader;
		[SerializeField] List<Property> m_Properties = new List<Property>();
		[SerializeField] List<string> m_Keywords = new List<string>();
		[SerializeField] int m_RenderQueue = -1;

		static Material s_Default;
		internal static Material Default
		{
			get
			{
				if (s_Default == null) s_Default = new Material(Shader.Find("Diffuse")) { name = "Default-Material" };
				return s_Default;
			}
		}

		Material() { }
		public Material(Shader shader) { m_Shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			m_Shader = source.m_Shader;
			m_RenderQueue = source.m_RenderQueue;
			m_Keywords = new List<string>(source.m_Keywords);
			foreach (Property p in source.m_Properties)
				m_Properties.Add(new Property
				{
					name = p.name, hasVector = p.hasVector, hasFloat = p.hasFloat, hasTexture = p.hasTexture,
					vector = p.vector, value = p.value, texture = p.texture, offset = p.offset, scale = p.scale
				});
		}

		Property Find(string name) { return m_Properties.Find(p => p.name == name); }
		Property Slot(string name)
		{
			Property p = Find(name);
			if (p == null) { p = new Property { name = name }; m_Properties.Add(p); }
			return p;
		}

		public Shader shader { get { return m_Shader; } set { m_Shader = value; } }

		public void SetColor(string propertyName, Color color) { Property p = Slot(propertyName); p.vector = color; p.hasVector = true; }

		public void SetVector(string propertyName, Vector4 vector) { Property p = Slot(propertyName); p.vector = vector; p.hasVector = true; }

		public void SetFloat(string propertyName, float value) { Property p = Slot(propertyName); p.value = value; p.hasFloat = true; }

		public void SetTexture(string propertyName, Texture texture) { Property p = Slot(propertyName); p.texture = texture; p.hasTexture = true; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { Slot(propertyName).offset = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { Slot(propertyName).scale = scale; }
	}

	// ---------------------------------------------------------------- textures

	public class Texture : Object
	{
		[SerializeField] internal int m_Width;
		[SerializeField] internal int m_Height;
		[SerializeField] TextureWrapMode m_WrapMode = TextureWrapMode.Repeat;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public TextureWrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
	}

	/// <summary>Keeps its size and, once a script writes or reads pixels, its pixels (Apply has nothing to
	/// upload). EncodeToPNG writes a real PNG of the pixels; LoadImage reads the size of a PNG or JPEG.</summary>
	public sealed class Texture2D : Texture
	{
		[SerializeField] TextureFormat m_Format = TextureFormat.ARGB32;
		[SerializeField] bool m_MipMap = true;
		[SerializeField] Color[] m_Pixels;

		Texture2D() { }
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width; m_Height = height; m_Format = format; m_MipMap = mipmap;
		}

		public override int width { get { return m_Width; } set { throw new UnityException("Can't set width of a Texture2D"); } }
		public override int height { get { return m_Height; } set { throw new UnityException("Can't set height of a Texture2D"); } }

		Color[] Pixels
		{
			get
			{
				int n = Math.Max(0, m_Width) * Math.Max(0, m_Height);
				if (m_Pixels == null || m_Pixels.Length != n) m_Pixels = new Color[n];
				return m_Pixels;
			}
		}

		public void SetPixel(int x, int y, Color color)
		{
			if (m_Width <= 0 || m_Height <= 0) return;
			Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)] = color;
		}
		int Wrap(int v, int size)
		{
			if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : v >= size ? size - 1 : v;
			v %= size;
			return v < 0 ? v + size : v;
		}
		public void Apply() { }
		/// <summary>Nothing is rendered here, so the pixels read stay as they were.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>Reads the image's size from a PNG or JPEG header (no pixels are decoded); false, and
		/// Unity's 8x8 image, for data it can't read.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			bool ok = ImageHeader.TryReadSize(data, out w, out h);
			if (!ok) { w = 8; h = 8; }
			// Dropping the pixels means the next SetPixel or EncodeToPNG makes a fresh array of
			// zero colours at the new size, so a PNG encoded after LoadImage is fully transparent,
			// where Unity would give the decoded picture.
			m_Width = w; m_Height = h; m_Pixels = null;
			return ok;
		}

		public byte[] EncodeToPNG()
		{
			Color[] p = Pixels;
			int w = Math.Max(1, m_Width), h = Math.Max(1, m_Height);
			byte[] raw = new byte[(w * 4 + 1) * h];
			for (int y = 0; y < h; y++)
			{
				int row = y * (w * 4 + 1);
				raw[row] = 0;
				int srcRow = m_Height - 1 - y;
				for (int x = 0; x < w; x++)
				{
					Color c = m_Width > 0 && m_Height > 0 ? p[srcRow * m_Width + x] : new Color(0f, 0f, 0f, 0f);
					Color32 c32 = c;
					int o = row + 1 + x * 4;
					raw[o] = c32.r; raw[o + 1] = c32.g; raw[o + 2] = c32.b; raw[o + 3] = c32.a;
				}
			}
			return ImageHeader.WritePng(w, h, raw);
		}
	}

	/// <summary>Reads image sizes and writes PNGs, for Texture2D.</summary>
	static class ImageHeader
	{
		internal static bool TryReadSize(byte[] d, out int width, out int height)
		{
			width = height = 0;
			if (d == null || d.Length < 24) return false;
			if (d[0] == 0x89 && d[1] == 0x50 && d[2] == 0x4E && d[3] == 0x47)
			{
				width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return width > 0 && height > 0;
			}
			if (d[0] == 0xFF && d[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < d.Length)
				{
					if (d[i] != 0xFF) { i++; continue; }
					byte marker = d[i + 1];
					if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
					int len = (d[i + 2] << 8) | d[i + 3];
					if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
					{
						height = (d[i + 5] << 8) | d[i + 6];
						width = (d[i + 7] << 8) | d[i + 8];
						return width > 0 && height > 0;
					}
					i += 2 + len;
				}
			}
			return false;
		}

		static uint[] s_Crc;
		static uint Crc(byte[] data, int start, int count)
		{
			if (s_Crc == null)
			{
				s_Crc = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					s_Crc[n] = c;
				}
			}
			uint crc = 0xFFFFFFFFu;
			for (int i = start; i < start + count; i++) crc = s_Crc[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
			return crc ^ 0xFFFFFFFFu;
		}
		static void Chunk(Stream s, string type, byte[] data)
		{
			byte[] buf = new byte[8 + data.Length + 4];
			int len = data.Length;
			buf[0] = (byte)(len >> 24); buf[1] = (byte)(len >> 16); buf[2] = (byte)(len >> 8); buf[3] = (byte)len;
			for (int i = 0; i < 4; i++) buf[4 + i] = (byte)type[i];
			Array.Copy(data, 0, buf, 8, data.Length);
			uint crc = Crc(buf, 4, 4 + data.Length);
			int o = 8 + data.Length;
			buf[o] = (byte)(crc >> 24); buf[o + 1] = (byte)(crc >> 16); buf[o + 2] = (byte)(crc >> 8); buf[o + 3] = (byte)crc;
			s.Write(buf, 0, buf.Length);
		}
		internal static byte[] WritePng(int w, int h, byte[] rawRgbaRows)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, 0, 8);
				byte[] ihdr = { (byte)(w >> 24), (byte)(w >> 16), (byte)(w >> 8), (byte)w, (byte)(h >> 24), (byte)(h >> 16), (byte)(h >> 8), (byte)h, 8, 6, 0, 0, 0 };
				Chunk(ms, "IHDR", ihdr);
				using (MemoryStream z = new MemoryStream())
				{
					using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(rawRgbaRows, 0, rawRgbaRows.Length);
					Chunk(ms, "IDAT", z.ToArray());
				}
				Chunk(ms, "IEND", new byte[0]);
				return ms.ToArray();
			}
		}
	}

	public sealed class RenderTexture : Texture
	{
		[SerializeField] int m_Depth;
		[SerializeField] RenderTextureFormat m_Format = RenderTextureFormat.Default;

		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width; m_Height = height; m_Depth = depth; m_Format = format;
		}

		/// <summary>
		/// In Unity, setting this changes where rendering goes and what ReadPixels reads from; here
		/// it is only stored, and ReadPixels ignores it.
		/// </summary>
		public static RenderTexture active { get; set; }
	}

	// ---------------------------------------------------------------- meshes

	public sealed class Mesh : Object
	{
		[SerializeField] Bounds m_Bounds;

		public Mesh() { }

		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }
	}

	// ---------------------------------------------------------------- fonts, lights

	public sealed class Light : Behaviour
	{
	}

	// ---------------------------------------------------------------- drawing calls that draw nothing

	public static class Graphics
	{
		/// <summary>
		/// Unity copies source into dest, through the material's shader when one is given; here
		/// both overloads leave dest unchanged.
		/// </summary>
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class Gizmos
	{
		public static void DrawIcon(Vector3 center, string name) { }
	}
}
