// Stand-in for the game engine: ray casts hit only the object that the host taps, during that frame.
using System.Linq;

namespace UnityEngine
{
	public struct Ray
	{
		internal Camera m_camera;
		public Vector3 origin { get; set; }
		internal Ray(Vector3 origin, Camera camera) { m_camera = camera; this.origin = origin; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider { }

	public static class Physics
	{
		/// <summary>The object that the host's tap touches this frame (the finger's ray hits it and nothing else).</summary>
		public static GameObject TapTarget { get; set; }

		// A ray from the UI camera hits only UI objects, a ray from a world camera only world objects.
		static bool IsUI(Transform t)
		{
			for (; t != null; t = t.parent)
				foreach (Component c in t.gameObject.m_components)
					for (System.Type ty = c.GetType(); ty != null; ty = ty.BaseType)
						if (ty.Name == "UIRect" || ty.Name == "UIWidget" || ty.Name == "UIPanel" || ty.Name == "UIRoot" || ty.Name == "GuiPanel") return true;
			return false;
		}
		static bool CameraIsUI(Camera c) { return c.gameObject.m_components.Any(x => x.GetType().Name == "UICamera") || c.tag != "MainCamera"; }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			GameObject target = TapTarget;
			if (!target || !target.activeInHierarchy) return false;
			if (ray.m_camera != null && CameraIsUI(ray.m_camera) != IsUI(target.transform)) return false;
			Collider col = target.GetComponent<Collider>() ?? target.AddComponent<BoxCollider>();
			if (!col.enabled) return false;
			hitInfo.collider = col;
			hitInfo.distance = Vector3.Distance(ray.origin, target.transform.position);
			return true;
		}
		public static RaycastHit[] RaycastAll(Ray ray) { return Raycast(ray, out RaycastHit hit) ? new[] { hit } : new RaycastHit[0]; }
	}
}
