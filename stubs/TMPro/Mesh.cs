// Stand-in for Unity's UnityEngine.Mesh, only as TMPro's mesh data holds it (nothing is drawn).
namespace UnityEngine
{
    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
    }
}
