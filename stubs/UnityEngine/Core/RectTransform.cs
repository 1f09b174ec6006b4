// Stand-in of Unity's RectTransform (UI layout values) for running the scripts off-engine.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        /// <summary>
        /// Built from sizeDelta alone, unlike Unity, whose rect size also adds the anchor span
        /// times the parent's size.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
    }
}
