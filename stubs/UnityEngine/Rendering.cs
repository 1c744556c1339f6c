// Stand-in for the game engine: cameras, renderers, materials, textures, animation and sound hold their values and draw or play nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>
		/// The field of view and near clip plane are fixed at Unity's defaults of 60 degrees and
		/// 0.3. Unity lets both be set per camera; code here cannot set them.
		/// </summary>
		const float FieldOfView = 60f, NearClipPlane = 0.3f;
		public static Camera main
		{
			get { return Engine.AllObjects().Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		public float orthographicSize { get; set; } = 5f;
		public bool orthographic { get; set; }
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public RenderTexture targetTexture { get; set; }

		// View space: x right, y up, z forward from the camera; the viewport runs 0..1 across the screen.
		Vector3 ViewportFromWorld(Vector3 world)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float halfH = orthographic ? orthographicSize : (float)Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad) * Math.Max(v.z, 1e-5f);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3(0.5f + v.x / (2f * halfH * aspect), 0.5f + v.y / (2f * halfH), v.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 position) { return ViewportFromWorld(position); }
		public Vector3 ViewportToWorldPoint(Vector3 vp)
		{
			float halfH = orthographic ? orthographicSize : (float)Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad) * vp.z;
			float aspect = (float)Screen.width / Screen.height;
			return transform.position + transform.rotation * new Vector3((vp.x - 0.5f) * 2f * halfH * aspect, (vp.y - 0.5f) * 2f * halfH, vp.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position) { Vector3 v = ViewportFromWorld(position); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToViewportPoint(Vector3 position) { return new Vector3(position.x / Screen.width, position.y / Screen.height, position.z); }
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 vp = ScreenToViewportPoint(position);
			Vector3 near = ViewportToWorldPoint(new Vector3(vp.x, vp.y, NearClipPlane));
			return new Ray(near, this);
		}
	}

	public class Renderer : Component
	{
		Material m_material;
		public bool enabled { get; set; } = true;
		// As in the engine, reading the material gives this renderer its own one.
		public Material material
		{
			get { if (m_material == null) m_material = new Material { name = name }; return m_material; }
			set { m_material = value; }
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_positions = new Vector3[0];
		float m_startWidth = 1f, m_endWidth = 1f;
		public void SetVertexCount(int count) { Array.Resize(ref m_positions, count); }
		public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
		public void SetWidth(float start, float end) { m_startWidth = start; m_endWidth = end; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
		public Texture mainTexture { get; set; }
		public void SetFloat(string property, float value) { m_values[property] = value; }
		public void SetTextureOffset(string property, Vector2 offset) { m_values[property + "_ST.offset"] = offset; }
		public Vector2 GetTextureOffset(string property) { return m_values.TryGetValue(property + "_ST.offset", out object v) ? (Vector2)v : Vector2.zero; }
		public void SetTextureScale(string property, Vector2 scale) { m_values[property + "_ST.scale"] = scale; }
	}

	public enum TextureFormat { RGB24 = 3, RGBA32 = 4 }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		readonly TextureFormat m_format = TextureFormat.RGBA32;
		/// <summary>
		/// The mipmap flag is ignored here, while Unity builds mip levels when it is true.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; m_format = format; }
		internal Texture2D() { }
		/// <summary>
		/// ReadPixels and Apply do nothing in this stub. In Unity, ReadPixels copies pixels from
		/// the active render target into the texture and Apply uploads them.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		// Nothing is rendered, so the image is blank: black for RGB, transparent for RGBA.
		public byte[] EncodeToPNG()
		{
			bool alpha = m_format != TextureFormat.RGB24;
			var raw = new MemoryStream();
			using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
			{
				var row = new byte[width * (alpha ? 4 : 3) + 1];
				for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
			}
			var ihdr = new MemoryStream();
			WriteInt(ihdr, width);
			WriteInt(ihdr, height);
			ihdr.Write(new byte[] { 8, (byte)(alpha ? 6 : 2), 0, 0, 0 }, 0, 5);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			WriteChunk(png, "IHDR", ihdr.ToArray());
			WriteChunk(png, "IDAT", raw.ToArray());
			WriteChunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void WriteInt(Stream s, int v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }
		static void WriteChunk(Stream s, string type, byte[] data)
		{
			byte[] head = System.Text.Encoding.ASCII.GetBytes(type);
			WriteInt(s, data.Length);
			s.Write(head, 0, 4);
			s.Write(data, 0, data.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in head.Concat(data))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			WriteInt(s, (int)~crc);
		}
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		/// <summary>
		/// The depth argument is dropped, while in Unity it sets the bits of the depth buffer.
		/// </summary>
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		internal RenderTexture() { }
	}

	public enum WrapMode { Once = 1 }

	public class AnimationState
	{
		internal float m_length = 1f, m_startTime = -1f;
		public string name { get; set; }
		/// <summary>
		/// wrapMode is stored but never read, so every played clip stops after its length, whereas
		/// in Unity a clip set to loop keeps playing.
		/// </summary>
		public WrapMode wrapMode { get; set; }
	}

	// No animation clips came with the project: a model stands in with the clips the code names, a second long each.
	// A played clip runs for its length of game time and draws nothing.
	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> m_states = new[] { "idle", "attack01", "run", "die" }.Select(n => new AnimationState { name = n }).ToList();
		public IEnumerator GetEnumerator() { return m_states.GetEnumerator(); }
		public bool Play(string animation)
		{
			Stop();
			AnimationState state = m_states.Find(s => s.name == animation);
			if (state != null) state.m_startTime = Time.time;
			return state != null;
		}
		public bool IsPlaying(string name) { return m_states.Any(s => s.name == name && s.m_startTime >= 0f && Time.time < s.m_startTime + s.m_length); }
		public void Stop() { foreach (AnimationState s in m_states) s.m_startTime = -1f; }
	}

	public class AudioClip : Object { }

	public static class LayerMask
	{
		static readonly List<string> s_layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		// Layers named for the first time get the next free number.
		public static int NameToLayer(string layerName)
		{
			// Unity returns -1 for a name that no layer has and allows at most 32 layers. Here an
			// unknown name is added with no cap, so this never returns -1.
			if (!s_layers.Contains(layerName)) s_layers.Add(layerName);
			return s_layers.IndexOf(layerName);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
}
