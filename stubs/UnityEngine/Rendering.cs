// Stand-in for Unity's engine (UnityEngine): cameras, renderers, materials, lights, lightmaps, gizmos and audio as
// plain data the callers set and read. Nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float farClipPlane { get; set; } = 1000f;
		public int cullingMask { get; set; } = -1;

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
					if (cam.tag == "MainCamera") return cam;
					if (first == null) first = cam;
				}
				return first;
			}
		}

		// The ray from the camera through a screen point, for OnMouseDown (perspective, as the game's cameras are).
		internal Ray ScreenPointToRay(Vector3 position)
		{
			float x = 2f * position.x / Math.Max(1, Screen.width) - 1f, y = 2f * position.y / Math.Max(1, Screen.height) - 1f;
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0), aspect = (float)Screen.width / Math.Max(1, Screen.height);
			return new Ray(transform.position, transform.rotation * new Vector3(x * tan * aspect, y * tan, 1f));
		}
	}

	public class Shader : Object { }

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
		public Texture mainTexture { get { object v; return e_Props.TryGetValue("_MainTex", out v) ? v as Texture : null; } set { e_Props["_MainTex"] = value; } }

		public bool HasProperty(string propertyName) { return e_Props.ContainsKey(propertyName); }
		public void SetColor(string propertyName, Color value) { e_Props[propertyName] = value; }
		public Color GetColor(string propertyName) { object v; return e_Props.TryGetValue(propertyName, out v) && v is Color ? (Color)v : new Color(0f, 0f, 0f, 0f); }
	}

	public class Renderer : Component
	{
		Material[] e_Materials = new Material[0];
		bool e_Instanced;

		public bool enabled { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapTilingOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

		public Material[] sharedMaterials { get { return (Material[])e_Materials.Clone(); } set { e_Materials = (Material[])value.Clone(); } }

		// As in Unity, the first use gives this renderer its own copies of the shared materials.
		public Material material
		{
			get { return materials[0]; }
			set { materials = new[] { value }; }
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
	public class Light : Behaviour { }

	public class LightProbes : Object { }

	public sealed class LightmapData
	{
		public Texture2D lightmapFar { get; set; }
		public Texture2D lightmapNear { get; set; }
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps { get; set; } = new LightmapData[0];
		public static LightProbes lightProbes { get; set; }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class AudioSource : Behaviour { }
}
