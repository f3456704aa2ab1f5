// Stand-in for Unity's UnityEngine.UI.ScrollRect (the engine is not available here).
namespace UnityEngine.UI
{
    public class ScrollRect : EventSystems.UIBehaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition, verticalNormalizedPosition = 1f;
    }
}
