using UnityEngine;

namespace NARenderer
{
	/// <summary>
	/// A button part of a layout: its mesh (named after the part) carries the button's TextMesh, so
	/// the screen shows it as `name "text"`. NALayOut.Proc sends a tap inside a shown, valid button
	/// to the layout's callback.
	/// </summary>
	public class NAButton
	{
		/// <summary>Looks of a button; UIUtil.ButtonType adds the greyed ones.</summary>
		public enum emButtonType { BUTTON, TEXT, NG }

		private NAMesh m_mesh;
		private TextMesh m_text;
		private int m_var;
		private bool m_invalid;

		public NAButton(NAMesh mesh, int var)
		{
			m_mesh = mesh;
			m_var = var;
			m_text = mesh.gameObject.AddComponent<TextMesh>();
		}

		/// <summary>The part's number in its layout.</summary>
		public int GetVarInt() { return m_var; }

		/// <summary>true makes the button invalid (it ignores taps); false makes it valid again.</summary>
		public void SetValid(bool invalid) { m_invalid = invalid; }

		public bool Visible() { return m_mesh.Visible(); }
		public void Visible(bool visible) { m_mesh.Visible(visible); }

		/// <summary>True when a tap at point (bottom-left based pixels) presses this button.</summary>
		public bool Hit(Vector2 point) { return !m_invalid && m_mesh.Shown() && m_mesh.ScreenRect().Contains(point); }

		public void TextDraw(string str) { m_text.text = str == null ? string.Empty : str; }
		public void TextClear() { m_text.text = string.Empty; }
		public void TextColor(int no) { m_text.color = NATextMesh.COLOR[no]; }
		public void setTextColor(Color color) { m_text.color = color; }
		public void TextAlign(int align) { m_text.alignment = (TextAlignment)align; }
		public void TextFontSize(float size) { m_text.characterSize = size; }
		public void SetTextOffset(Vector2 offset) { }
		public void setAnchor(NATextMesh.AnchorType anchor) { m_text.anchor = (TextAnchor)anchor; }

		/// <summary>emButtonType or UIUtil.ButtonType value: how the button looks (the text screen draws no looks).</summary>
		public void ButtonType(int type) { }

		/// <summary>UV rects of the pressed, normal and greyed looks; the normal one is drawn.</summary>
		public void ButtonON(Rect uv) { }
		public void ButtonOFF(Rect uv) { m_mesh.UV(uv); }
		public void ButtonNG(Rect uv) { }

		public void ChangeMaterial(Material mat) { m_mesh.ChangeMaterial(mat); }
		/// <summary>Material of the pressed look (the text screen shows no press).</summary>
		public void SetChangeMesh(Material mat) { }

		public void Parent(GameObject parent) { m_mesh.Parent(parent); }
	}
}
