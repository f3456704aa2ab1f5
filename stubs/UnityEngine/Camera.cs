// Stand-in for Unity's UnityEngine.Camera (the engine is not available here): orthographic 2D maths only.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Color backgroundColor = Color.black;

        public static Camera main
        {
            get
            {
                var go = GameObject.FindGameObjectWithTag("MainCamera");
                // Unity returns only an enabled camera; this stub ignores enabled.
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }
        public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

        float UnitsPerPixel => Screen.height > 0 ? 2f * orthographicSize / Screen.height : 0f;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position; float u = UnitsPerPixel;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * u, c.y + (p.y - Screen.height / 2f) * u, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position; float u = UnitsPerPixel;
            return u == 0f ? Vector3.zero : new Vector3((p.x - c.x) / u + Screen.width / 2f, (p.y - c.y) / u + Screen.height / 2f, p.z - c.z);
        }
    }
}
