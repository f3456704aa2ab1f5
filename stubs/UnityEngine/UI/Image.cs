// Stand-in for Unity's UnityEngine.UI.Image and RawImage (the engine is not available here).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        Sprite overrideSpriteValue;
        public Type type;
        public bool preserveAspect;
        public float fillAmount = 1f;
        public Sprite overrideSprite { get => overrideSpriteValue ?? sprite; set => overrideSpriteValue = value; }
        public void SetNativeSize() { }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }
}
