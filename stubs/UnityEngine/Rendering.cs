// Part of a plain stand-in for the Unity engine's API, written for this build: renderers, materials,
// shaders, textures, meshes, sprites, fonts, lights, Graphics and Gizmos. Nothing is drawn: each is a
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
		[SerializeField] bool m_CastShadows = true;
		[SerializeField] bool m_ReceiveShadows = true;
		[SerializeField] int m_LightmapIndex = -1;
		[SerializeField] int m_SortingOrder;
		[SerializeField] string m_SortingLayerName = "Default";
		readonly List<Material> m_OwnInstances = new List<Material>();

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public bool isVisible { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
		public bool castShadows { get { return m_CastShadows; } set { m_CastShadows = value; } }
		public bool receiveShadows { get { return m_ReceiveShadows; } set { m_ReceiveShadows = value; } }
		public int lightmapIndex { get { return m_LightmapIndex; } set { m_LightmapIndex = value; } }
		public Vector4 lightmapTilingOffset { get; set; }
		public bool useLightProbes { get; set; }
		public Transform lightProbeAnchor { get; set; }
		public bool isPartOfStaticBatch { get { return false; } }
		public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
		public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value ?? "Default"; } }
		public int sortingLayerID { get; set; }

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

		/// <summary>The world box around what the renderer draws: its mesh's bounds moved by the transform,
		/// else an empty box at the object's position.</summary>
		public Bounds bounds
		{
			get
			{
				Bounds? local = LocalBounds();
				if (!local.HasValue) return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero);
				return TransformBounds(transform, local.Value);
			}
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
		[SerializeField] Transform m_RootBone;
		[SerializeField] bool m_UpdateWhenOffscreen;
		[SerializeField] SkinQuality m_Quality = SkinQuality.Auto;
		[SerializeField] Bounds m_LocalBounds;
		[SerializeField] bool m_HasLocalBounds;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		public Transform[] bones { get { return (Transform[])m_Bones.Clone(); } set { m_Bones = value == null ? new Transform[0] : (Transform[])value.Clone(); } }
		public Transform rootBone { get { return m_RootBone; } set { m_RootBone = value; } }
		public bool updateWhenOffscreen { get { return m_UpdateWhenOffscreen; } set { m_UpdateWhenOffscreen = value; } }
		public SkinQuality quality { get { return m_Quality; } set { m_Quality = value; } }
		public Bounds localBounds
		{
			get { return m_HasLocalBounds ? m_LocalBounds : (m_Mesh != null ? m_Mesh.bounds : new Bounds()); }
			set { m_LocalBounds = value; m_HasLocalBounds = true; }
		}
		public void BakeMesh(Mesh mesh)
		{
			if (mesh == null || m_Mesh == null) return;
			mesh.Clear();
			mesh.vertices = m_Mesh.vertices; mesh.normals = m_Mesh.normals; mesh.uv = m_Mesh.uv; mesh.triangles = m_Mesh.triangles;
		}
		internal override Bounds? LocalBounds() { return m_HasLocalBounds || m_Mesh != null ? localBounds : (Bounds?)null; }
	}

	/// <summary>Keeps its points, widths and colours (GetPosition is not Unity 4's, it reads a point back).</summary>
	public class LineRenderer : Renderer
	{
		[SerializeField] Vector3[] m_Positions = new Vector3[0];
		[SerializeField] bool m_UseWorldSpace = true;
		[SerializeField] float m_StartWidth = 1f, m_EndWidth = 1f;
		[SerializeField] Color m_StartColor = Color.white, m_EndColor = Color.white;

		public bool useWorldSpace { get { return m_UseWorldSpace; } set { m_UseWorldSpace = value; } }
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
		public Vector3 GetPosition(int index) { return m_Positions[index]; }
		public int vertexCount { get { return m_Positions.Length; } }
		public void SetWidth(float start, float end) { m_StartWidth = start; m_EndWidth = end; }
		public void SetColors(Color start, Color end) { m_StartColor = start; m_EndColor = end; }
		public float startWidth { get { return m_StartWidth; } }
		public float endWidth { get { return m_EndWidth; } }
		public Color startColor { get { return m_StartColor; } }
		public Color endColor { get { return m_EndColor; } }

		internal override Bounds? LocalBounds()
		{
			if (m_Positions.Length == 0) return null;
			Bounds b = new Bounds(m_Positions[0], Vector3.zero);
			foreach (Vector3 p in m_Positions) b.Encapsulate(p);
			if (m_UseWorldSpace && transform != null) b.center = transform.InverseTransformPoint(b.center);
			return b;
		}
	}

	public class TrailRenderer : Renderer
	{
		[SerializeField] float m_Time = 5f, m_StartWidth = 1f, m_EndWidth = 1f, m_MinVertexDistance = 0.1f;
		[SerializeField] bool m_Autodestruct;
		public float time { get { return m_Time; } set { m_Time = value; } }
		public float startWidth { get { return m_StartWidth; } set { m_StartWidth = value; } }
		public float endWidth { get { return m_EndWidth; } set { m_EndWidth = value; } }
		public float minVertexDistance { get { return m_MinVertexDistance; } set { m_MinVertexDistance = value; } }
		public bool autodestruct { get { return m_Autodestruct; } set { m_Autodestruct = value; } }
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		internal override Bounds? LocalBounds() { return m_Sprite != null ? m_Sprite.bounds : (Bounds?)null; }
	}

	public sealed class ParticleSystemRenderer : Renderer
	{
		[SerializeField] ParticleSystemRenderMode m_RenderMode = ParticleSystemRenderMode.Billboard;
		[SerializeField] float m_LengthScale = 2f, m_VelocityScale, m_CameraVelocityScale, m_MaxParticleSize = 0.5f;
		[SerializeField] Mesh m_Mesh;
		public ParticleSystemRenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
		public float lengthScale { get { return m_LengthScale; } set { m_LengthScale = value; } }
		public float velocityScale { get { return m_VelocityScale; } set { m_VelocityScale = value; } }
		public float cameraVelocityScale { get { return m_CameraVelocityScale; } set { m_CameraVelocityScale = value; } }
		public float maxParticleSize { get { return m_MaxParticleSize; } set { m_MaxParticleSize = value; } }
		public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
	}

	public sealed class MeshFilter : Component
	{
		[SerializeField] Mesh m_Mesh;
		Mesh m_OwnInstance;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }
		/// <summary>Gives this filter its own copy of the shared mesh once, as Unity does.</summary>
		public Mesh mesh
		{
			get
			{
				if (m_Mesh == null) m_Mesh = m_OwnInstance = new Mesh();
				else if (m_Mesh != m_OwnInstance)
				{
					Mesh copy = Instantiate(m_Mesh);
					copy.name = m_Mesh.name + " Instance";
					m_Mesh = m_OwnInstance = copy;
				}
				return m_Mesh;
			}
			set { m_Mesh = value; }
		}
	}

	// ---------------------------------------------------------------- materials and shaders

	public sealed class Shader : Object
	{
		static readonly Dictionary<string, Shader> s_Found = new Dictionary<string, Shader>();
		static readonly Dictionary<string, object> s_Globals = new Dictionary<string, object>();
		static readonly List<string> s_PropertyNames = new List<string>();

		public Shader() { }
		Shader(string name) { this.name = name; }

		/// <summary>There are no shader files here: every name is found, the same Shader object for a name.</summary>
		public static Shader Find(string name)
		{
			if (name == null) return null;
			if (!s_Found.TryGetValue(name, out Shader s) || s == null) s_Found[name] = s = new Shader(name);
			return s;
		}
		public bool isSupported { get { return true; } }
		public int maximumLOD { get; set; } = -1;
		public int renderQueue { get; set; } = 2000;
		public static int globalMaximumLOD { get; set; } = int.MaxValue;

		public static int PropertyToID(string name)
		{
			int i = s_PropertyNames.IndexOf(name);
			if (i < 0) { s_PropertyNames.Add(name); i = s_PropertyNames.Count - 1; }
			return i;
		}
		internal static string PropertyName(int id) { return id >= 0 && id < s_PropertyNames.Count ? s_PropertyNames[id] : "#" + id; }

		public static void SetGlobalColor(string propertyName, Color color) { s_Globals[propertyName] = color; }
		public static void SetGlobalVector(string propertyName, Vector4 vec) { s_Globals[propertyName] = vec; }
		public static void SetGlobalFloat(string propertyName, float value) { s_Globals[propertyName] = value; }
		public static void SetGlobalTexture(string propertyName, Texture tex) { s_Globals[propertyName] = tex; }
		public static void EnableKeyword(string keyword) { }
		public static void DisableKeyword(string keyword) { }
		public static void WarmupAllShaders() { }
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
		public Material(string contents) { m_Shader = Shader.Find("Diffuse"); }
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
		public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : (m_Shader != null ? m_Shader.renderQueue : 2000); } set { m_RenderQueue = value; } }
		public int passCount { get { return 1; } }
		public string[] shaderKeywords { get { return m_Keywords.ToArray(); } set { m_Keywords = new List<string>(value ?? new string[0]); } }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		public bool HasProperty(string propertyName) { return Find(propertyName) != null || propertyName == "_Color" || propertyName == "_MainTex"; }
		public bool HasProperty(int nameID) { return HasProperty(Shader.PropertyName(nameID)); }

		public void SetColor(string propertyName, Color color) { Property p = Slot(propertyName); p.vector = color; p.hasVector = true; }
		public void SetColor(int nameID, Color color) { SetColor(Shader.PropertyName(nameID), color); }
		public Color GetColor(string propertyName)
		{
			Property p = Find(propertyName);
			if (p != null && p.hasVector) return p.vector;
			return propertyName == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f);
		}
		public Color GetColor(int nameID) { return GetColor(Shader.PropertyName(nameID)); }

		public void SetVector(string propertyName, Vector4 vector) { Property p = Slot(propertyName); p.vector = vector; p.hasVector = true; }
		public void SetVector(int nameID, Vector4 vector) { SetVector(Shader.PropertyName(nameID), vector); }
		public Vector4 GetVector(string propertyName)
		{
			Property p = Find(propertyName);
			return p != null && p.hasVector ? p.vector : (propertyName == "_Color" ? (Vector4)Color.white : Vector4.zero);
		}
		public Vector4 GetVector(int nameID) { return GetVector(Shader.PropertyName(nameID)); }

		public void SetFloat(string propertyName, float value) { Property p = Slot(propertyName); p.value = value; p.hasFloat = true; }
		public void SetFloat(int nameID, float value) { SetFloat(Shader.PropertyName(nameID), value); }
		public float GetFloat(string propertyName) { Property p = Find(propertyName); return p != null && p.hasFloat ? p.value : 0f; }
		public float GetFloat(int nameID) { return GetFloat(Shader.PropertyName(nameID)); }
		public void SetInt(string propertyName, int value) { SetFloat(propertyName, value); }
		public int GetInt(string propertyName) { return (int)GetFloat(propertyName); }

		public void SetTexture(string propertyName, Texture texture) { Property p = Slot(propertyName); p.texture = texture; p.hasTexture = true; }
		public void SetTexture(int nameID, Texture texture) { SetTexture(Shader.PropertyName(nameID), texture); }
		public Texture GetTexture(string propertyName) { Property p = Find(propertyName); return p != null ? p.texture : null; }
		public Texture GetTexture(int nameID) { return GetTexture(Shader.PropertyName(nameID)); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { Slot(propertyName).offset = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Property p = Find(propertyName); return p != null ? p.offset : Vector2.zero; }
		public void SetTextureScale(string propertyName, Vector2 scale) { Slot(propertyName).scale = scale; }
		public Vector2 GetTextureScale(string propertyName) { Property p = Find(propertyName); return p != null ? p.scale : Vector2.one; }

		public void EnableKeyword(string keyword) { if (!m_Keywords.Contains(keyword)) m_Keywords.Add(keyword); }
		public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
		public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
		public bool SetPass(int pass) { return true; }
		public void CopyPropertiesFromMaterial(Material mat)
		{
			if (mat == null) return;
			Material copy = new Material(mat);
			m_Properties = copy.m_Properties;
			m_Keywords = copy.m_Keywords;
		}
		public void Lerp(Material start, Material end, float t)
		{
			if (start == null || end == null) return;
			foreach (Property a in start.m_Properties)
			{
				Property b = end.Find(a.name);
				if (b == null) continue;
				if (a.hasVector && b.hasVector) SetVector(a.name, Vector4.Lerp(a.vector, b.vector, t));
				if (a.hasFloat && b.hasFloat) SetFloat(a.name, a.value + (b.value - a.value) * Mathf.Clamp01(t));
			}
		}
	}

	// ---------------------------------------------------------------- textures

	public class Texture : Object
	{
		[SerializeField] internal int m_Width;
		[SerializeField] internal int m_Height;
		[SerializeField] FilterMode m_FilterMode = FilterMode.Bilinear;
		[SerializeField] TextureWrapMode m_WrapMode = TextureWrapMode.Repeat;
		[SerializeField] int m_AnisoLevel = 1;
		[SerializeField] float m_MipMapBias;

		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public FilterMode filterMode { get { return m_FilterMode; } set { m_FilterMode = value; } }
		public TextureWrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
		public int anisoLevel { get { return m_AnisoLevel; } set { m_AnisoLevel = value; } }
		public float mipMapBias { get { return m_MipMapBias; } set { m_MipMapBias = value; } }
		public Vector2 texelSize { get { return new Vector2(m_Width > 0 ? 1f / m_Width : 0f, m_Height > 0 ? 1f / m_Height : 0f); } }
		public int GetNativeTextureID() { return GetInstanceID(); }
		public IntPtr GetNativeTexturePtr() { return new IntPtr(GetInstanceID()); }
		public static int masterTextureLimit { get; set; }
		public static AnisotropicFiltering anisotropicFiltering { get; set; } = AnisotropicFiltering.Enable;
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
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear) : this(width, height, format, mipmap) { }

		public override int width { get { return m_Width; } set { throw new UnityException("Can't set width of a Texture2D"); } }
		public override int height { get { return m_Height; } set { throw new UnityException("Can't set height of a Texture2D"); } }
		public TextureFormat format { get { return m_Format; } }
		public int mipmapCount
		{
			get
			{
				if (!m_MipMap) return 1;
				int n = 1, s = Math.Max(m_Width, m_Height);
				while (s > 1) { s >>= 1; n++; }
				return n;
			}
		}

		static Texture2D s_White, s_Black;
		public static Texture2D whiteTexture { get { return s_White ?? (s_White = Filled(Color.white, "UnityWhite")); } }
		public static Texture2D blackTexture { get { return s_Black ?? (s_Black = Filled(Color.black, "UnityBlack")); } }
		static Texture2D Filled(Color c, string name)
		{
			Texture2D t = new Texture2D(4, 4) { name = name };
			Color[] p = new Color[16];
			for (int i = 0; i < p.Length; i++) p[i] = c;
			t.SetPixels(p);
			return t;
		}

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
		public Color GetPixel(int x, int y)
		{
			if (m_Width <= 0 || m_Height <= 0) return new Color(0f, 0f, 0f, 0f);
			return Pixels[Wrap(y, m_Height) * m_Width + Wrap(x, m_Width)];
		}
		int Wrap(int v, int size)
		{
			if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : v >= size ? size - 1 : v;
			v %= size;
			return v < 0 ? v + size : v;
		}
		public Color GetPixelBilinear(float u, float v)
		{
			return GetPixel((int)Math.Floor(u * m_Width), (int)Math.Floor(v * m_Height));
		}
		public Color[] GetPixels() { return (Color[])Pixels.Clone(); }
		public Color[] GetPixels(int miplevel) { return GetPixels(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
			return block;
		}
		public Color32[] GetPixels32()
		{
			Color[] p = Pixels;
			Color32[] r = new Color32[p.Length];
			for (int i = 0; i < p.Length; i++) r[i] = p[i];
			return r;
		}
		public void SetPixels(Color[] colors) { SetPixels(colors, 0); }
		public void SetPixels(Color[] colors, int miplevel)
		{
			if (colors == null) throw new ArgumentNullException(nameof(colors));
			Color[] p = Pixels;
			Array.Copy(colors, p, Math.Min(colors.Length, p.Length));
		}
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public void SetPixels32(Color32[] colors)
		{
			Color[] p = Pixels;
			for (int i = 0; i < Math.Min(colors.Length, p.Length); i++) p[i] = colors[i];
		}
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = null; return true; }
		public bool Resize(int width, int height, TextureFormat format, bool hasMipMap)
		{
			m_Format = format; m_MipMap = hasMipMap;
			return Resize(width, height);
		}
		public void Compress(bool highQuality) { }
		/// <summary>Nothing is rendered here, so the pixels read stay as they were.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

		/// <summary>Reads the image's size from a PNG or JPEG header (no pixels are decoded); false, and
		/// Unity's 8x8 image, for data it can't read.</summary>
		public bool LoadImage(byte[] data)
		{
			int w, h;
			bool ok = ImageHeader.TryReadSize(data, out w, out h);
			if (!ok) { w = 8; h = 8; }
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
		bool m_Created;

		RenderTexture() { }
		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default) { }
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_Width = width; m_Height = height; m_Depth = depth; m_Format = format;
		}
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite) : this(width, height, depth, format) { }

		public static RenderTexture active { get; set; }
		public int depth { get { return m_Depth; } set { m_Depth = value; } }
		public RenderTextureFormat format { get { return m_Format; } set { m_Format = value; } }
		public bool isPowerOfTwo { get; set; }
		public bool useMipMap { get; set; }
		public int antiAliasing { get; set; } = 1;
		public bool Create() { m_Created = true; return true; }
		public void Release() { m_Created = false; }
		public bool IsCreated() { return m_Created; }
		public void DiscardContents() { }
		public static RenderTexture GetTemporary(int width, int height) { return new RenderTexture(width, height, 0); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer) { return new RenderTexture(width, height, depthBuffer); }
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format) { return new RenderTexture(width, height, depthBuffer, format); }
		public static void ReleaseTemporary(RenderTexture temp) { }
	}

	public sealed class Sprite : Object
	{
		[SerializeField] Texture2D m_Texture;
		[SerializeField] Rect m_Rect;
		[SerializeField] Vector2 m_Pivot;
		[SerializeField] float m_PixelsToUnits = 100f;

		Sprite() { }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsToUnits)
		{
			return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = pivot, m_PixelsToUnits = pixelsToUnits, name = texture != null ? texture.name : "" };
		}
		public Texture2D texture { get { return m_Texture; } }
		public Rect rect { get { return m_Rect; } }
		public Rect textureRect { get { return m_Rect; } }
		public Vector2 pivot { get { return new Vector2(m_Pivot.x * m_Rect.width, m_Pivot.y * m_Rect.height); } }
		public bool packed { get { return false; } }
		public Bounds bounds
		{
			get
			{
				Vector3 size = new Vector3(m_Rect.width / m_PixelsToUnits, m_Rect.height / m_PixelsToUnits, 0f);
				Vector3 center = new Vector3((0.5f - m_Pivot.x) * size.x, (0.5f - m_Pivot.y) * size.y, 0f);
				return new Bounds(center, size);
			}
		}
	}

	// ---------------------------------------------------------------- meshes

	public sealed class Mesh : Object
	{
		[SerializeField] Vector3[] m_Vertices = new Vector3[0];
		[SerializeField] Vector3[] m_Normals = new Vector3[0];
		[SerializeField] Vector4[] m_Tangents = new Vector4[0];
		[SerializeField] Vector2[] m_UV = new Vector2[0];
		[SerializeField] Vector2[] m_UV2 = new Vector2[0];
		[SerializeField] Color[] m_Colors = new Color[0];
		[SerializeField] List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		[SerializeField] Bounds m_Bounds;

		public Mesh() { }

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		public Vector3[] vertices { get { return Copy(m_Vertices); } set { m_Vertices = Copy(value); RecalculateBounds(); } }
		public Vector3[] normals { get { return Copy(m_Normals); } set { m_Normals = Copy(value); } }
		public Vector4[] tangents { get { return Copy(m_Tangents); } set { m_Tangents = Copy(value); } }
		public Vector2[] uv { get { return Copy(m_UV); } set { m_UV = Copy(value); } }
		public Vector2[] uv1 { get { return uv2; } set { uv2 = value; } }
		public Vector2[] uv2 { get { return Copy(m_UV2); } set { m_UV2 = Copy(value); } }
		public Color[] colors { get { return Copy(m_Colors); } set { m_Colors = Copy(value); } }
		public Color32[] colors32
		{
			get { Color32[] r = new Color32[m_Colors.Length]; for (int i = 0; i < r.Length; i++) r[i] = m_Colors[i]; return r; }
			set { m_Colors = new Color[value == null ? 0 : value.Length]; for (int i = 0; i < m_Colors.Length; i++) m_Colors[i] = value[i]; }
		}
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] s in m_SubMeshes) all.AddRange(s);
				return all.ToArray();
			}
			set { m_SubMeshes = new List<int[]> { Copy(value) }; RecalculateBounds(); }
		}
		public int vertexCount { get { return m_Vertices.Length; } }
		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
				if (value >= 0 && m_SubMeshes.Count > value) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value);
			}
		}
		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }
		public BoneWeight[] boneWeights { get; set; } = new BoneWeight[0];

		public int[] GetTriangles(int submesh) { return Copy(m_SubMeshes[submesh]); }
		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh >= m_SubMeshes.Count) subMeshCount = submesh + 1;
			m_SubMeshes[submesh] = Copy(triangles);
		}
		public int[] GetIndices(int submesh) { return GetTriangles(submesh); }
		public void SetIndices(int[] indices, MeshTopology topology, int submesh) { SetTriangles(indices, submesh); }
		public MeshTopology GetTopology(int submesh) { return MeshTopology.Triangles; }
		public void Clear() { Clear(true); }
		public void Clear(bool keepVertexLayout)
		{
			m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Tangents = new Vector4[0];
			m_UV = new Vector2[0]; m_UV2 = new Vector2[0]; m_Colors = new Color[0];
			m_SubMeshes = new List<int[]> { new int[0] }; m_Bounds = new Bounds();
		}
		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			m_Bounds = b;
		}
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_Vertices.Length];
			int[] tris = triangles;
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				int a = tris[i], b = tris[i + 1], c = tris[i + 2];
				if (a >= n.Length || b >= n.Length || c >= n.Length) continue;
				Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
				n[a] += face; n[b] += face; n[c] += face;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			m_Normals = n;
		}
		public void Optimize() { }
		public void MarkDynamic() { }
	}

	public struct BoneWeight
	{
		public float weight0 { get; set; }
		public float weight1 { get; set; }
		public float weight2 { get; set; }
		public float weight3 { get; set; }
		public int boneIndex0 { get; set; }
		public int boneIndex1 { get; set; }
		public int boneIndex2 { get; set; }
		public int boneIndex3 { get; set; }
	}

	// ---------------------------------------------------------------- fonts, lights

	public sealed class Font : Object
	{
		[SerializeField] Material m_Material;
		[SerializeField] string[] m_FontNames = new string[0];
		[SerializeField] bool m_Dynamic = true;

		public Font() { }
		public Font(string name) { this.name = name; m_FontNames = new[] { name }; }

		public Material material { get { return m_Material; } set { m_Material = value; } }
		public string[] fontNames { get { return (string[])m_FontNames.Clone(); } set { m_FontNames = value ?? new string[0]; } }
		public bool dynamic { get { return m_Dynamic; } }
		public bool HasCharacter(char c) { return true; }
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }
		public static event Action<Font> textureRebuilt;
	}

	public sealed class Light : Behaviour
	{
		[SerializeField] LightType m_Type = LightType.Point;
		[SerializeField] Color m_Color = Color.white;
		[SerializeField] float m_Intensity = 1f, m_Range = 10f, m_SpotAngle = 30f, m_ShadowStrength = 1f, m_ShadowBias = 0.05f;
		[SerializeField] LightShadows m_Shadows = LightShadows.None;
		[SerializeField] LightRenderMode m_RenderMode = LightRenderMode.Auto;
		[SerializeField] int m_CullingMask = -1;
		[SerializeField] Texture m_Cookie;

		public LightType type { get { return m_Type; } set { m_Type = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
		public float intensity { get { return m_Intensity; } set { m_Intensity = value; } }
		public float range { get { return m_Range; } set { m_Range = value; } }
		public float spotAngle { get { return m_SpotAngle; } set { m_SpotAngle = value; } }
		public LightShadows shadows { get { return m_Shadows; } set { m_Shadows = value; } }
		public float shadowStrength { get { return m_ShadowStrength; } set { m_ShadowStrength = value; } }
		public float shadowBias { get { return m_ShadowBias; } set { m_ShadowBias = value; } }
		public LightRenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
		public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
		public Texture cookie { get { return m_Cookie; } set { m_Cookie = value; } }
	}

	// ---------------------------------------------------------------- drawing calls that draw nothing

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
		public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { }
		public static void Blit(Texture source, Material mat) { }
		public static void Blit(Texture source, Material mat, int pass) { }
		public static void DrawTexture(Rect screenRect, Texture texture) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer) { }
		public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
		public static void DrawRay(Ray r) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawIcon(Vector3 center, string name, bool allowScaling) { }
		public static void DrawGUITexture(Rect screenRect, Texture texture) { }
		public static void DrawFrustum(Vector3 center, float fov, float maxRange, float minRange, float aspect) { }
	}
}
