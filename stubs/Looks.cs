// Stand-in for the Unity engine's looks and sound (UnityEngine): renderers, materials, shaders, textures,
// GUIText, particles, animations and audio. Nothing is drawn or heard: sounds are printed as "sound NAME".
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string name)
		{
			Shader s;
			if (!shaders.TryGetValue(name, out s)) shaders[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Material(Shader shader) { this.shader = shader; name = "Material"; }
		public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; name = source.name; }
		/// <summary>
		/// True only for _Color, whatever the shader, while Unity answers from the shader's actual
		/// properties.
		/// </summary>
		public bool HasProperty(string property) { return property == "_Color"; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public enum TextureFormat { ARGB32 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = Enumerable.Repeat(Color.white, width * height).ToArray();
		}
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		int Index(int x, int y) { return (int)Mathf.Clamp(y, 0, height - 1) * width + (int)Mathf.Clamp(x, 0, width - 1); }
		public Color GetPixel(int x, int y) { return pixels[Index(x, y)]; }
		public void SetPixel(int x, int y, Color color) { pixels[Index(x, y)] = color; }
		/// <summary>
		/// Empty here, since nothing is uploaded to a GPU; in Unity, Apply is needed before
		/// SetPixel changes show.
		/// </summary>
		public void Apply() { }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] own = new Material[0];
		public Material material { get { return own.FirstOrDefault(); } set { if (own.Length == 0) own = new[] { value }; else own[0] = value; } }
		public Material[] materials { get { return (Material[])own.Clone(); } set { own = (Material[])value.Clone(); } }
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Transform[] bones = new Transform[0];
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Material material = new Material(Shader.Find("GUI/Text Shader"));
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class AnimationClip : Object { }

	public class AnimationState
	{
		public string name;
		public float speed = 1;
		public AnimationState(string name) { this.name = name; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		List<AnimationState> states = new List<AnimationState>();
		// The clip now playing, for the host's listing.
		public string playing = "";
		public void AddClip(AnimationClip clip, string newName) { states.Add(new AnimationState(newName)); }
		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }
		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }
		public void CrossFade(string animation)
		{
			if (this[animation] == null) Debug.Log("The animation state " + animation + " could not be played because it couldn't be found!");
			else playing = animation;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { PlayOneShot(clip); }
		public void PlayOneShot(AudioClip clip) { Debug.Log(clip == null ? "PlayOneShot was called with a null AudioClip." : "sound " + clip.name); }
	}
}
