// Stand-in for Unity's UI (UnityEngine.UI: Text, Image) and event system
// (UnityEngine.EventSystems: EventSystem.RaycastAll lists the UI under a screen point). UI objects
// carry a RectTransform whose position is in screen pixels, as on an overlay canvas. No drawing.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class PointerEventData
	{
		public Vector2 position;
		public PointerEventData(EventSystem eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }

		void OnEnable() { current = this; }

		/// <summary>Every active graphic that takes raycasts and whose rectangle holds the point.</summary>
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (GameObject g in Engine.Objects)
			{
				if (!g.activeInHierarchy) continue;
				Graphic graphic = g.GetComponent<Graphic>();
				if (graphic && graphic.enabled && graphic.raycastTarget && graphic.Contains(eventData.position))
					raycastResults.Add(new RaycastResult { gameObject = g });
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : EventSystems.UIBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		internal bool Contains(Vector2 point)
		{
			RectTransform rt = rectTransform;
			if (rt == null) return false;
			float sx = 1, sy = 1;
			for (Transform t = rt; t != null; t = t.parent) { sx *= t.localScale.x; sy *= t.localScale.y; }
			Vector3 p = rt.position;
			return System.Math.Abs(point.x - p.x) <= rt.sizeDelta.x * System.Math.Abs(sx) / 2
				&& System.Math.Abs(point.y - p.y) <= rt.sizeDelta.y * System.Math.Abs(sy) / 2;
		}
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}
}
