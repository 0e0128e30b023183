// Stand-in for Unity's engine (UnityEngine): cameras, renderers, materials, lights, lightmaps, gizmos and audio as
// plain data the callers set and read. Nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;
		public float depth { get; set; }
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public Color backgroundColor { get; set; }
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public float aspect { get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; } }

		// The first enabled camera of an active object, preferring one tagged MainCamera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Component c in Engine.s_Components)
				{
					Camera cam = c as Camera;
					if (cam == null || !cam.isActiveAndEnabled) continue;
					if (cam.CompareTag("MainCamera")) return cam;
					if (first == null) first = cam;
				}
				return first;
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float x = 2f * position.x / Math.Max(1, Screen.width) - 1f, y = 2f * position.y / Math.Max(1, Screen.height) - 1f;
			Transform t = transform;
			if (orthographic)
				return new Ray(t.position + t.rotation * new Vector3(x * orthographicSize * aspect, y * orthographicSize, 0f), t.forward);
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			return new Ray(t.position, t.rotation * new Vector3(x * tan * aspect, y * tan, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.InverseTransformPoint(position);
			float sx, sy;
			if (orthographic) { sx = p.x / (orthographicSize * aspect); sy = p.y / orthographicSize; }
			else
			{
				float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0), z = p.z == 0f ? 1e-6f : p.z;
				sx = p.x / (z * tan * aspect);
				sy = p.y / (z * tan);
			}
			return new Vector3((sx + 1f) * 0.5f * Screen.width, (sy + 1f) * 0.5f * Screen.height, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Ray r = ScreenPointToRay(position);
			return orthographic ? r.origin + r.direction * position.z : r.GetPoint(position.z / Math.Max(1e-6f, Vector3.Dot(r.direction, transform.forward)));
		}
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	// A table of named properties: what is set can be read back; HasProperty tells what was set.
	public class Material : Object
	{
		readonly Dictionary<string, object> e_Props = new Dictionary<string, object>();

		public Material(Shader shader) { this.shader = shader; color = Color.white; mainTexture = null; }
		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			foreach (KeyValuePair<string, object> p in source.e_Props) e_Props[p.Key] = p.Value;
		}
		internal Material() : this((Shader)null) { }

		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = new Vector2(1f, 1f);
		public int renderQueue { get; set; } = 2000;

		public bool HasProperty(string propertyName) { return e_Props.ContainsKey(propertyName); }
		public void SetColor(string propertyName, Color value) { e_Props[propertyName] = value; }
		public Color GetColor(string propertyName) { object v; return e_Props.TryGetValue(propertyName, out v) && v is Color ? (Color)v : new Color(0f, 0f, 0f, 0f); }
		public void SetTexture(string propertyName, Texture value) { e_Props[propertyName] = value; }
		public Texture GetTexture(string propertyName) { object v; return e_Props.TryGetValue(propertyName, out v) ? v as Texture : null; }
		public void SetFloat(string propertyName, float value) { e_Props[propertyName] = value; }
		public float GetFloat(string propertyName) { object v; return e_Props.TryGetValue(propertyName, out v) && v is float ? (float)v : 0f; }
		public void SetVector(string propertyName, Vector4 value) { e_Props[propertyName] = value; }
		public Vector4 GetVector(string propertyName) { object v; return e_Props.TryGetValue(propertyName, out v) && v is Vector4 ? (Vector4)v : new Vector4(0f, 0f, 0f, 0f); }
	}

	public class Renderer : Component
	{
		Material[] e_Materials = new Material[0];
		bool e_Instanced;

		public bool enabled { get; set; } = true;
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapTilingOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
		public bool castShadows { get; set; }
		public bool receiveShadows { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

		public Material sharedMaterial
		{
			get { return e_Materials.Length > 0 ? e_Materials[0] : null; }
			set { if (e_Materials.Length == 0) e_Materials = new Material[1]; e_Materials[0] = value; }
		}
		public Material[] sharedMaterials { get { return (Material[])e_Materials.Clone(); } set { e_Materials = (Material[])value.Clone(); } }

		// As in Unity, the first use gives this renderer its own copies of the shared materials.
		public Material material
		{
			get { return materials[0]; }
			set { sharedMaterial = value; e_Instanced = true; }
		}
		public Material[] materials
		{
			get
			{
				if (e_Materials.Length == 0) e_Materials = new[] { new Material() };
				if (!e_Instanced)
					for (int i = 0; i < e_Materials.Length; i++)
						e_Materials[i] = e_Materials[i] == null ? new Material() : new Material(e_Materials[i]) { name = e_Materials[i].name + " (Instance)" };
				e_Instanced = true;
				return (Material[])e_Materials.Clone();
			}
			set { e_Materials = (Material[])value.Clone(); e_Instanced = true; }
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public enum LightType { Spot = 0, Directional = 1, Point = 2 }

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
		public float range { get; set; } = 10f;
		public int cullingMask { get; set; } = -1;
	}

	public class LightProbes : Object { }

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	public enum LightmapsMode { Single = 0, Dual = 1, Directional = 2 }

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightProbes lightProbes { get; set; }
		public static LightmapsMode lightmapsMode { get; set; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}
}
