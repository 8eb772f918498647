using UnityEngine;

namespace NARenderer
{
	/// <summary>
	/// A line of text on screen: a GameObject with a MeshRenderer (visibility) and a TextMesh (the
	/// text). Placed on a layout mesh it takes that part's name, else it is named "text".
	/// </summary>
	public class NATextMesh
	{
		/// <summary>Same order as the engine's TextAnchor.</summary>
		public enum AnchorType { LEFT_UP, CENTER_UP, RIGHT_UP, LEFT_MID, CENTER_MID }
		public enum AlignType { LEFT, CENTER }

		/// <summary>Colours picked by ColorNo / NAButton.TextColor: 0 black, 1 white.</summary>
		public static readonly Color[] COLOR = { Color.black, Color.white, Color.red, Color.blue };

		private GameObject m_obj;
		private MeshRenderer m_renderer;
		private TextMesh m_text;

		public NATextMesh()
		{
			m_obj = new GameObject("text");
			m_renderer = m_obj.AddComponent<MeshRenderer>();
			m_text = m_obj.AddComponent<TextMesh>();
		}

		public GameObject gameObject { get { return m_obj; } }

		/// <summary>The text drawn last.</summary>
		public string text { get { return m_text.text; } }

		/// <summary>
		/// Puts the text at the anchor point of mesh and names it after it; follow hangs it under the
		/// mesh's parent, so it shows and hides with it.
		/// </summary>
		public void SetPositionToNAMesh(NAMesh mesh, AnchorType anchor, bool follow)
		{
			m_obj.name = mesh.gameObject.name;
			if (follow) m_obj.transform.parent = mesh.gameObject.transform.parent;
			Anchor((int)anchor);
			Rect r = mesh.ScreenRect();
			int a = (int)anchor;
			m_obj.transform.position = new Vector3(r.x + r.width * (a % 3) / 2, r.yMax - r.height * (a / 3) / 2, mesh.gameObject.transform.position.z);
		}

		public void Anchor(int anchor) { m_text.anchor = (TextAnchor)anchor; }
		public void Align(int align) { m_text.alignment = (TextAlignment)align; }
		public void ColorNo(int no) { m_text.color = COLOR[no]; }
		public void FontSize(float size) { m_text.characterSize = size; }

		/// <summary>Anchor point in screen pixels from the top left.</summary>
		public void Pos(Vector2 pos)
		{
			m_obj.transform.position = new Vector3(pos.x, Screen.height - pos.y, m_obj.transform.position.z);
		}

		public void Draw(string str) { m_text.text = str == null ? string.Empty : str; }
		public void Visible(bool visible) { m_renderer.enabled = visible; }
		public void Parent(GameObject parent) { m_obj.transform.parent = parent == null ? null : parent.transform; }

		public void Release()
		{
			if (m_obj != null) Object.Destroy(m_obj);
			m_obj = null;
		}
	}

	/// <summary>A message block (the story texts of the explanation screen), shown as one text object "msg".</summary>
	public class NAMsgTag
	{
		private NATextMesh m_text = new NATextMesh();

		public NAMsgTag() { m_text.gameObject.name = "msg"; }

		public void Size(float size) { m_text.FontSize(size); }
		/// <summary>Line pitch in pixels (the text screen prints the lines as they are).</summary>
		public void Spacing(int spacing) { }
		public void SetMessage(string message) { m_text.Draw(message); }
		public void Pos(Vector3 pos) { m_text.Pos(pos); }
		public void Release() { m_text.Release(); }
	}
}
