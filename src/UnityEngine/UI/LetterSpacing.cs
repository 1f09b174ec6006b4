/*
 * Adds extra horizontal space between the letters of the Text on the same object by moving each
 * glyph's four vertices sideways. The spacing is given as a percentage of the font size. Each line
 * is shifted back by an amount set by the text's horizontal alignment, so centred and
 * right-aligned lines keep their anchor.
 */
namespace UnityEngine.UI
{
	/// <summary>
	/// Letter spacing.
	/// </summary>
	[AddComponentMenu("UI/Effects/Letter Spacing", 14)]
	public class LetterSpacing : BaseVertexEffect
	{
		[SerializeField]
		private float m_spacing = 0f;
		protected LetterSpacing() : base()
		{}

		public float spacing
		{
			get { return m_spacing; }
			set
			{
				// An unchanged value returns early. A new value marks the graphic's vertices dirty
				// so ModifyVertices runs again.
				if (m_spacing == value)
					return;
				m_spacing = value;

				if (graphic != null)
					graphic.SetVerticesDirty();
			}
		}

		public override void ModifyVertices(System.Collections.Generic.List<UIVertex> verts)
		{
			if (!IsActive())
				return;

			var text = GetComponent<Text>();
			if (text == null)
			{
				Debug.LogWarning("LetterSpacing: Missing Text component");
				return;
			}

			string[] lines = text.text.Split('\n');

			Vector3 vertex;

			// For example, a spacing of 10 at fontSize 20 adds 2 units per character.
			float letterSpacing = (spacing / 100)*text.fontSize;
			float alignmentFactor;
			switch(text.alignment){
			case TextAnchor.LowerLeft:
			case TextAnchor.MiddleLeft:
			case TextAnchor.UpperLeft:
				alignmentFactor = 0;
				break;
			case TextAnchor.LowerCenter:
			case TextAnchor.MiddleCenter:
			case TextAnchor.UpperCenter:
				alignmentFactor = 0.5f;
				break;
			case TextAnchor.LowerRight:
			case TextAnchor.MiddleRight:
			case TextAnchor.UpperRight:
				alignmentFactor = 1;
				break;
			default:
				alignmentFactor = 0;
				break;
			}
			int glyphIdx = 0;
			for(int lineIdx = 0 ; lineIdx < lines.Length ; ++lineIdx){
				string line = lines[lineIdx];
				// For example, a centred 5-character line with 2-unit spacing gets a lineOffset of
				// 4 × 2 × 0.5 = 4. Its first glyph moves -4 and its last +4.
				float lineOffset = (line.Length - 1)* letterSpacing* alignmentFactor;
				for(int charIdx = 0 ; charIdx < line.Length ; ++charIdx){
					// Each character is assumed to own four consecutive vertices, in glyph order.
					int idx0 = glyphIdx * 4 + 0;
					int idx1 = glyphIdx * 4 + 1;
					int idx2 = glyphIdx * 4 + 2;
					int idx3 = glyphIdx * 4 + 3;

					// For case if text was cutted by textBox.
					// When you change a text, idx should override previous one, because sometimes
					// we got verts < idx3's value.
					if (idx3 > verts.Count-1) {
						return;
					}

					var v0 = verts [idx0];
					var v1 = verts [idx1];
					var v2 = verts [idx2];
					var v3 = verts [idx3];

					vertex = Vector3.right * (letterSpacing * (float)charIdx - lineOffset);

					v0.position += vertex;
					v1.position += vertex;
					v2.position += vertex;
					v3.position += vertex;

					verts [idx0] = v0;
					verts [idx1] = v1;
					verts [idx2] = v2;
					verts [idx3] = v3;

					glyphIdx ++;
				}
				// The extra step skips the quad assumed for the newline character that ended this
				// line.
				glyphIdx ++;
			}
		}
	}
}
