// Stand-ins for Unity's built-in components and assets. Physics, rendering and audio are not
// simulated: these keep the state the scripts give them (a Rigidbody keeps the velocity AddForce
// gives; a Camera maps world to viewport with a plain projection; an AudioSource keeps what it plays).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public RenderTexture targetTexture { get; set; }

		public static Camera main
		{
			get
			{
				foreach (var go in Engine.AllSceneObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
				return null;
			}
		}

		/// <summary>A plain projection: the camera looks along +z with no rotation.</summary>
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			var d = position - transform.position;
			float aspect = (float)Screen.width / Screen.height;
			float halfHeight = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * Math.Max(d.z, 0.01f);
			return new Vector3(0.5f + d.x / (2 * halfHeight * aspect), 0.5f + d.y / (2 * halfHeight), d.z);
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which renders the camera's view into its target texture
		/// or the screen.
		/// </summary>
		public void Render() { }
	}

	/// <summary>
	/// The member values differ from Unity's, where Acceleration is 5, Impulse 1 and VelocityChange
	/// 2; only Force matches.
	/// </summary>
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

	public class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity { get; set; }
		public RigidbodyConstraints constraints { get; set; }

		/// <summary>
		/// The velocity changes at once here, unlike Unity, which applies added force during the
		/// next physics step.
		/// </summary>
		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			switch (mode)
			{
				case ForceMode.VelocityChange: velocity += force; break;
				case ForceMode.Impulse: velocity += force / mass; break;
				case ForceMode.Acceleration: velocity += force * Time.deltaTime; break;
				default: velocity += force * Time.deltaTime / mass; break;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class SphereCollider : Collider { }

	public class BoxCollider : Collider { }

	/// <summary>A contact, as the physics engine passes to OnCollisionEnter.</summary>
	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material shared;
		bool instanced;

		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (!instanced) { shared = shared == null ? new Material() : new Material(shared); instanced = true; }
				return shared;
			}
			set { shared = value; instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
		/// <summary>
		/// Play and Stop do nothing here, unlike Unity, which starts and stops emitting particles.
		/// </summary>
		public void Play() { }
		public void Stop() { }
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo { }

	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController { get; }
		/// <summary>
		/// Ignores the name and changes nothing here, unlike Unity, which sets the trigger
		/// parameter for the state machine.
		/// </summary>
		public void SetTrigger(string name) { }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateIK(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake;
		public bool isPlaying { get; private set; }
		/// <summary>Every clip played since the last reset, for the host to print.</summary>
		public static readonly List<string> Played = new List<string>();

		/// <summary>
		/// isPlaying stays true until Stop is called, unlike Unity, where it turns false once a
		/// clip that does not loop has finished.
		/// </summary>
		public void Play()
		{
			isPlaying = clip != null;
			if (clip != null) Played.Add(clip.name);
		}

		public void Stop() => isPlaying = false;

		public void PlayOneShot(AudioClip shot, float volumeScale = 1f)
		{
			if (shot != null) Played.Add(shot.name);
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> properties = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { name = source.name; foreach (var p in source.properties) properties[p.Key] = p.Value; }
		public void SetFloat(string name, float value) => properties[name] = value;
		public void SetTexture(string name, Texture value) => properties[name] = value;
		public void SetTextureOffset(string name, Vector2 value) => properties[name + "_ST"] = value;
	}

	public enum TextureFormat { RGB24 = 3 }

	public class Texture : Object
	{
		public virtual int width { get; protected set; } = 64;
		public virtual int height { get; protected set; } = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		/// <summary>Reads the size from a PNG's header; the pixels are not kept.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}

		/// <summary>
		/// Does nothing here, unlike Unity, which copies pixels from the active render target.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		/// <summary>A valid PNG of this size, all black: there is no renderer to draw pixels.</summary>
		public byte[] EncodeToPNG()
		{
			var ms = new MemoryStream();
			ms.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			WriteInt(header, 0, width); WriteInt(header, 4, height);
			header[8] = 8; header[9] = 2;
			Chunk(ms, "IHDR", header);
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
			{
				var row = new byte[1 + width * 3];
				for (int y = 0; y < height; y++) z.Write(row);
			}
			Chunk(ms, "IDAT", raw.ToArray());
			Chunk(ms, "IEND", new byte[0]);
			return ms.ToArray();
		}

		static void WriteInt(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			var len = new byte[4]; WriteInt(len, 0, data.Length);
			s.Write(len);
			var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			s.Write(body);
			uint crc = 0xFFFFFFFF;
			foreach (var b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var c = new byte[4]; WriteInt(c, 0, (int)~crc);
			s.Write(c);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Rect rect { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, name = texture?.name ?? "" };
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
	}

	public class WWW
	{
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
	}
}
