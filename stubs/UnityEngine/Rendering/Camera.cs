// Stand-in for UnityEngine.Camera: draws nothing, but keeps its settings (field of view, clip
// planes, orthographic size, target texture, projection) and maps points between the world, the
// viewport and the screen with that projection and the camera's transform.
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public RenderTexture targetTexture;

		bool customProjection;
		Matrix4x4 projection;

		/// <summary>The first enabled camera tagged MainCamera, else the first enabled camera.</summary>
		public static Camera main
		{
			get {
				Camera [] all = FindObjectsOfType<Camera> ().Where (c => c.enabled).ToArray ();
				return all.FirstOrDefault (c => c.CompareTag ("MainCamera")) ?? all.FirstOrDefault ();
			}
		}

		/// <summary>The target texture's size, else the screen's.</summary>
		public int pixelWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }

		public int pixelHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } }

		/// <summary>The projection made from the settings, until one is set.</summary>
		public Matrix4x4 projectionMatrix
		{
			get {
				if (customProjection) return projection;
				if (orthographic)
					return Matrix4x4.Ortho (-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
				return Matrix4x4.Perspective (fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set {
				projection = value;
				customProjection = true;
			}
		}

		/// <summary>x and y from 0 to 1 across the view, z the distance in front of the camera.</summary>
		public Vector3 WorldToViewportPoint (Vector3 position)
		{
			Vector3 local = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			Vector3 ndc = projectionMatrix.MultiplyPoint (new Vector3 (local.x, local.y, -local.z));
			return new Vector3 ((ndc.x + 1f) / 2f, (ndc.y + 1f) / 2f, local.z);
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 v = WorldToViewportPoint (position);
			return new Vector3 (v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		/// <summary>The ray from the near plane through a screen point.</summary>
		public Ray ScreenPointToRay (Vector3 position)
		{
			float x = pixelWidth == 0 ? 0f : 2f * position.x / pixelWidth - 1f;
			float y = pixelHeight == 0 ? 0f : 2f * position.y / pixelHeight - 1f;
			Matrix4x4 inverse = projectionMatrix.inverse;
			Vector3 near = ToWorld (inverse.MultiplyPoint (new Vector3 (x, y, -1f)));
			Vector3 far = ToWorld (inverse.MultiplyPoint (new Vector3 (x, y, 1f)));
			return new Ray (near, far - near);
		}

		Vector3 ToWorld (Vector3 view)
		{
			return transform.position + transform.rotation * new Vector3 (view.x, view.y, -view.z);
		}
	}
}
