// Stand-in for UnityEngine.RectTransformUtility (the Unity engine can't be had here): real screen-to-rect maths.
// With no camera (an overlay canvas) a screen point is a world point; else the camera's ray through the
// point meets the rectangle's plane.
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
		{
			worldPoint = Vector3.zero;
			Vector3 origin, direction;
			if (cam == null)
			{
				origin = new Vector3(screenPoint.x, screenPoint.y, 0f);
				direction = Vector3.forward;
			}
			else
			{
				Ray ray = cam.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y, 0f));
				origin = ray.origin;
				direction = ray.direction;
			}
			Vector3 normal = rect.rotation * Vector3.back;
			float denom = Vector3.Dot(direction, normal);
			if (Mathf.Abs(denom) < 1e-6f) return false;
			float distance = Vector3.Dot(rect.position - origin, normal) / denom;
			if (distance < 0f && cam != null) return false;
			worldPoint = origin + direction * distance;
			return true;
		}

		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = Vector2.zero;
			Vector3 world;
			if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
			Vector3 local = rect.InverseTransformPoint(world);
			localPoint = new Vector2(local.x, local.y);
			return true;
		}
	}
}
