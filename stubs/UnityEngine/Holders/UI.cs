// Stand-in of Unity's UI graphics (Graphic, Text, Image, vertex effects) and the event system, for running the scripts off-engine.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
		public Vector2 uv0;
	}

	public class Canvas : Behaviour
	{
		public int sortingOrder;
	}
}

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() => isActiveAndEnabled;
	}

	public class EventSystem : UIBehaviour
	{
		static EventSystem instance;

		public static EventSystem current
		{
			// Reading current never gives null here, because a new EventSystem is made when none
			// is set, whereas Unity returns null when no event system is active.
			get => instance ??= new EventSystem();
			set => instance = value;
		}

		// Whether the pointer (mouse or any touch) is over a UI element: set by the host, false by default.
		internal static bool pointerOverUI;

		public bool IsPointerOverGameObject() => pointerOverUI;
		/// <summary>
		/// The pointer id is ignored, so every pointer shares the one host flag.
		/// </summary>
		public bool IsPointerOverGameObject(int pointerId) => pointerOverUI;
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform => transform as RectTransform;

		// Nothing is cached: vertices are built afresh whenever they are read.
		public virtual void SetVerticesDirty() { }

		public List<UIVertex> vertices
		{
			get
			{
				var list = new List<UIVertex>();
				OnFillVBO(list);
				foreach (BaseVertexEffect effect in GetComponents<BaseVertexEffect>())
					effect.ModifyVertices(list);
				return list;
			}
		}

		protected virtual void OnFillVBO(List<UIVertex> vbo)
		{
			Vector2 size = rectTransform != null ? rectTransform.sizeDelta : new Vector2(100f, 100f);
			AddQuad(vbo, -size.x / 2, size.y / 2, size.x, size.y);
		}

		protected void AddQuad(List<UIVertex> vbo, float left, float top, float width, float height)
		{
			vbo.Add(new UIVertex { position = new Vector3(left, top, 0f), color = color, uv0 = new Vector2(0f, 1f) });
			vbo.Add(new UIVertex { position = new Vector3(left + width, top, 0f), color = color, uv0 = new Vector2(1f, 1f) });
			vbo.Add(new UIVertex { position = new Vector3(left + width, top - height, 0f), color = color, uv0 = new Vector2(1f, 0f) });
			vbo.Add(new UIVertex { position = new Vector3(left, top - height, 0f), color = color, uv0 = new Vector2(0f, 0f) });
		}
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
		public TextAnchor alignment = TextAnchor.UpperLeft;

		// One quad per character, the newline's slot included; glyphs are half the font size wide.
		protected override void OnFillVBO(List<UIVertex> vbo)
		{
			string[] lines = (text ?? "").Split('\n');
			for (int l = 0; l < lines.Length; l++)
				for (int c = 0; c <= lines[l].Length; c++)
					if (c < lines[l].Length || l < lines.Length - 1)
						AddQuad(vbo, c * fontSize * 0.5f, -l * fontSize, fontSize * 0.5f, fontSize);
		}
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		[SerializeField] Sprite m_OverrideSprite;
		[SerializeField] float m_FillAmount = 1f;

		public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : sprite; set => m_OverrideSprite = value; }
		public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
	}

	public abstract class BaseVertexEffect : UIBehaviour
	{
		protected BaseVertexEffect() { }

		protected Graphic graphic => GetComponent<Graphic>();

		public abstract void ModifyVertices(List<UIVertex> verts);
	}
}
