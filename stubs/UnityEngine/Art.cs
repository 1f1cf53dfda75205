// Stand-in for the engine's art and devices, kept as plain data: textures, sprites, fonts,
// materials, renderers, lights, animations, audio and 3D text. Nothing is drawn or played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Font : Object
	{
		public Font(string name) { this.name = name; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Color color = Color.white;
		public Vector2 mainTextureOffset;

		public Material(string name) { this.name = name; }
		public void SetTexture(string property, Texture t) { textures[property] = t; }
		public Texture mainTexture { get { Texture t; textures.TryGetValue("_MainTex", out t); return t; } }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material own;

		public Material material
		{
			get { return own ?? (own = new Material(name)); }
			set { own = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class AnimationClip : Object
	{
		public AnimationClip(string name) { this.name = name; }
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	// Play and CrossFade remember the clip that now plays.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;

		public void Play(string clip) { playing = clip; }
		/// <summary>
		/// The fade time is ignored and the clip switches at once; Unity blends over that time.
		/// </summary>
		public void CrossFade(string clip, float fade) { playing = clip; }
		public void Stop() { playing = null; }

		public AnimationState this[string clip]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(clip, out s)) states[clip] = s = new AnimationState();
				return s;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}
}
