// Stand-in for Unity's UI components and event system (UnityEngine.UI, UnityEngine.EventSystems).
namespace UnityEngine.UI {
public class Text : Behaviour { public string text = ""; }
public class Image : Behaviour { public float fillAmount = 1; }
public class Toggle : Behaviour { public bool isOn = true; }
}

namespace UnityEngine.EventSystems {
public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
public class PointerEventData { }
}
