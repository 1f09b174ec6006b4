// Stand-in of Unity's Camera: perspective and orthographic projection from its transform, for running the scripts off-engine.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float depth;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.isActiveAndEnabled) return c;
				}
				return null;
			}
		}

		public int pixelWidth => (int)(Screen.width * rect.width);
		public int pixelHeight => (int)(Screen.height * rect.height);
		public float aspect => pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight;

		float HalfHeight(float z) => orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(p.z);
			float nx = p.x / (h * aspect), ny = p.y / h;
			return new Vector3(Screen.width * rect.x + (nx + 1f) * 0.5f * pixelWidth, Screen.height * rect.y + (ny + 1f) * 0.5f * pixelHeight, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float nx = (position.x - Screen.width * rect.x) / pixelWidth * 2f - 1f;
			float ny = (position.y - Screen.height * rect.y) / pixelHeight * 2f - 1f;
			float h = HalfHeight(position.z);
			return transform.position + transform.rotation * new Vector3(nx * h * aspect, ny * h, position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
			return new Ray(near, (far - near).normalized);
		}
	}
}
