// Stand-in for the Unity engine's UI (not Unity itself): texts, images and pointer events, with no screen behind them.
namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Image : Graphic {
		public Sprite sprite;
		public float eventAlphaThreshold;
	}
}

namespace UnityEngine.EventSystems {
	public class PointerEventData { }

	public interface IPointerUpHandler {
		void OnPointerUp (PointerEventData eventData);
	}

	public interface IPointerDownHandler {
		void OnPointerDown (PointerEventData eventData);
	}
}
