// Stand-in of Unity's renderers, materials, textures, sprites, TextMesh, ParticleSystem and Light: state holders, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader here, unknown ones included, whereas Unity returns null for
		/// a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Shader shader;
		public Texture mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = Vector2.one;

		public Material() { }
		public Material(Shader shader) => this.shader = shader;
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset;
			mainTextureScale = source.mainTextureScale;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Color GetColor(string name) => colors.TryGetValue(name, out Color c) ? c : Color.white;
		public void SetColor(string name, Color color) => colors[name] = color;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material[] m_Materials;
		Material[] instances;

		public Material[] sharedMaterials
		{
			get => m_Materials ??= new[] { new Material { name = "Default-Material" } };
			set => m_Materials = value;
		}

		public Material sharedMaterial
		{
			get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
			set => sharedMaterials = new[] { value };
		}

		public Material[] materials
		{
			get
			{
				if (instances == null || instances != m_Materials)
					instances = m_Materials = System.Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
				return instances;
			}
			set => instances = m_Materials = value;
		}

		public Material material
		{
			get => materials.Length > 0 ? materials[0] : null;
			set => materials = new[] { value };
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public float characterSize = 1f;
		public TextAnchor anchor;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
		public float range = 10f;
	}

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop = true;
		public float duration = 5f;
		public bool enableEmission = true;
		bool playing, paused;
		float startTime;

		public bool isPlaying => playing && !paused && (loop || Time.time - startTime <= duration);
		public bool isPaused => paused;

		public void Play()
		{
			if (!paused || !playing) startTime = Time.time;
			playing = true;
			paused = false;
		}

		public void Stop() => playing = paused = false;

		public void Pause()
		{
			if (playing) paused = true;
		}

		internal override void OnComponentAwake()
		{
			base.OnComponentAwake();
			if (playOnAwake) Play();
		}
	}
}
