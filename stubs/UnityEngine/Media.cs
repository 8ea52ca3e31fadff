// Stand-in for the Unity engine's audio, particles, renderers, textures and UI components, and
// for WWW (HTTP GET through HttpClient; the setting GAME_WWW_SERVER, host:port, defaulting to
// 127.0.0.1:80, stands in for every host the game names, so no run leaves the machine).
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip (string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying;
		public int playCount;
		/// <summary>
		/// Nothing plays, and isPlaying stays true until Stop; Unity clears it when a non-looping
		/// clip ends.
		/// </summary>
		public void Play () { isPlaying = true; playCount++; }
		public void Stop () { isPlaying = false; }
	}

	// Alive from Play for its duration, or until stopped when it loops.
	public class ParticleSystem : Component
	{
		public float duration = 1f;
		public bool loop, playOnAwake = true, enableEmission = true;
		double startedAt = double.NaN;

		public bool isPlaying { get { return !double.IsNaN (startedAt) && (loop || Time.timeAsDouble - startedAt < duration); } }
		public void Play (bool withChildren = true)
		{
			foreach (var ps in withChildren ? GetComponentsInChildren<ParticleSystem> () : new[] { this }) ps.startedAt = Time.timeAsDouble;
		}
		public bool IsAlive (bool withChildren = true)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem> ().Any (ps => ps.isPlaying) : isPlaying;
		}
		internal override void OnActivate () { if (playOnAwake) startedAt = Time.timeAsDouble; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		public Material material { get { return shared ?? (shared = new Material ()); } set { shared = value; } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Texture : Object
	{
		public int width, height;
	}

	public enum TextureFormat { Alpha8, RGBA32 }

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D (int width, int height) { Resize (width, height); }
		public Texture2D (int width, int height, TextureFormat format, bool mipmap) : this (width, height) { }
		internal void Resize (int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
		public Vector2 texelSize { get { return new Vector2 (1f / width, 1f / height); } }
		public void SetPixel (int x, int y, Color color) { pixels[y * width + x] = color; }
		/// <summary>
		/// This is empty here; in Unity, Apply uploads the pixels set so far to the graphics card.
		/// </summary>
		public void Apply () { }
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color (0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		/// <summary>
		/// The pivot is dropped here, while Unity's Sprite keeps it.
		/// </summary>
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture.name }; }
	}

	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		readonly Task<(byte[] body, string error)> request;
		public readonly string url;

		public WWW (string url)
		{
			this.url = url;
			var server = Environment.GetEnvironmentVariable ("GAME_WWW_SERVER") ?? "127.0.0.1:80";
			var local = new UriBuilder (url) { Host = server.Split (':')[0], Port = int.Parse (server.Split (':')[1]) }.Uri;
			request = Get (local);
		}

		static async Task<(byte[], string)> Get (Uri uri)
		{
			try {
				var response = await client.GetAsync (uri);
				var body = await response.Content.ReadAsByteArrayAsync ();
				return response.IsSuccessStatusCode ? (body, null) : (body, (int)response.StatusCode + " " + response.ReasonPhrase);
			} catch (Exception e) {
				return (new byte[0], e.Message);
			}
		}

		// A coroutine waiting on a request holds its frame until the answer, so runs repeat exactly.
		internal void Wait () { request.Wait (); }
		public bool isDone { get { return request.IsCompleted; } }
		public byte[] bytes { get { return isDone ? request.Result.body : new byte[0]; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString (bytes); } }
		public string error { get { return isDone ? request.Result.error : null; } }

		public static string EscapeURL (string s) { return System.Net.WebUtility.UrlEncode (s); }

		// The image's size is read from its PNG header; anything else gives the 8x8 error image.
		public void LoadImageIntoTexture (Texture2D tex)
		{
			var b = bytes;
			bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
			tex.Resize (png ? Int (b, 16) : 8, png ? Int (b, 20) : 8);
		}
		static int Int (byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Slider : Behaviour
	{
		public float minValue, maxValue = 1f;
		float current;
		public float value { get { return current; } set { current = Math.Max (minValue, Math.Min (maxValue, value)); } }
	}
}
