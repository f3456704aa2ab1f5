// Stand-in for Unity's UnityEngine.UI.Text (the engine is not available here).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }
}
