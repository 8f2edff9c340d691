// Stand-in for Unity's engine (UnityEngine): a camera, kept as plain state (nothing is drawn); its point conversions are real.
namespace UnityEngine
{
	/// <summary>
	/// The camera looks down +z without rotation; the screen is Screen.width x Screen.height pixels.
	/// An orthographic camera shows orthographicSize world units above and below its centre; a
	/// perspective one shows a field of view of fieldOfView degrees (vertical).
	/// </summary>
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;

		/// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (!camera.isActiveAndEnabled)
					{
						continue;
					}
					if (camera.CompareTag("MainCamera"))
					{
						return camera;
					}
					if (first == null)
					{
						first = camera;
					}
				}
				return first;
			}
		}

		public int pixelWidth
		{
			get { return Screen.width; }
		}

		public int pixelHeight
		{
			get { return Screen.height; }
		}

		public float aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		/// <summary>World units per pixel at a distance from the camera.</summary>
		private float UnitsPerPixel(float distance)
		{
			float halfHeight = orthographic ? orthographicSize : Mathf.Abs(distance) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return 2f * halfHeight / Screen.height;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float unit = UnitsPerPixel(position.z);
			return new Vector3(eye.x + (position.x - Screen.width * 0.5f) * unit, eye.y + (position.y - Screen.height * 0.5f) * unit, eye.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float distance = position.z - eye.z;
			float unit = UnitsPerPixel(distance);
			return new Vector3((position.x - eye.x) / unit + Screen.width * 0.5f, (position.y - eye.y) / unit + Screen.height * 0.5f, distance);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 screen = WorldToScreenPoint(position);
			return new Vector3(screen.x / Screen.width, screen.y / Screen.height, screen.z);
		}
	}
}
