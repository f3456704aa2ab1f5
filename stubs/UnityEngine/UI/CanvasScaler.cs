// Stand-in for Unity's UnityEngine.UI.CanvasScaler (the engine is not available here).
namespace UnityEngine.UI
{
    public class CanvasScaler : EventSystems.UIBehaviour
    {
        public float matchWidthOrHeight;
    }
}
