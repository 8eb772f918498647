using UnityEngine;

namespace NARenderer
{
	/// <summary>
	/// One quad of the screen: a GameObject named after its layout part, with a MeshRenderer whose
	/// enabled flag is the part's visibility. Positions are screen pixels from the top left, as in
	/// the layout files; the transform holds the centre from the bottom left, as touches do.
	/// </summary>
	public class NAMesh
	{
		public enum TextAlign { LEFT, CENTER }

		private GameObject m_obj;
		private MeshRenderer m_renderer;
		private Rect m_uv;
		private Vector2 m_pos;
		private Vector2 m_size;
		private Vector2 m_scale = Vector2.one;
		private float m_z;

		public NAMesh() : this("NAMesh") { }

		public NAMesh(string name)
		{
			m_obj = new GameObject(name);
			m_renderer = m_obj.AddComponent<MeshRenderer>();
		}

		public GameObject gameObject { get { return m_obj; } }

		/// <summary>Sets the material and the size in pixels; the whole size is the UV rect.</summary>
		public void SetMesh(Material mat, float width, float height)
		{
			m_renderer.material = mat;
			m_size = new Vector2(width, height);
			m_uv = new Rect(0, 0, width, height);
			Place();
		}

		public Rect UV() { return m_uv; }
		public void UV(Rect uv) { m_uv = uv; }

		/// <summary>Top-left corner in screen pixels.</summary>
		public void Pos(Vector2 pos) { m_pos = pos; Place(); }
		public Vector2 Size() { return new Vector2(m_size.x * m_scale.x, m_size.y * m_scale.y); }

		public void PosZ(float z) { m_z = z; Place(); }
		public void Scale(Vector2 scale) { m_scale = scale; Place(); }

		public bool Visible() { return m_renderer.enabled; }
		public void Visible(bool visible) { m_renderer.enabled = visible; }

		/// <summary>Shown: visible and active with all its parents.</summary>
		public bool Shown() { return m_obj != null && m_obj.activeInHierarchy && m_renderer.enabled; }

		/// <summary>Hangs the part under parent (null: the root); the world position stays.</summary>
		public void Parent(GameObject parent) { m_obj.transform.parent = parent == null ? null : parent.transform; }

		public void ChangeMaterial(Material mat) { m_renderer.material = mat; }

		/// <summary>The rect on screen, bottom-left based, around the transform's centre.</summary>
		public Rect ScreenRect()
		{
			Vector3 c = m_obj.transform.position;
			Vector2 s = Size();
			return new Rect(c.x - s.x / 2, c.y - s.y / 2, s.x, s.y);
		}

		public void Release()
		{
			if (m_obj != null) Object.Destroy(m_obj);
			m_obj = null;
		}

		private void Place()
		{
			Vector2 s = Size();
			m_obj.transform.position = new Vector3(m_pos.x + s.x / 2, Screen.height - (m_pos.y + s.y / 2), m_z);
		}
	}
}
