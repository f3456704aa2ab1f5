using UnityEngine;

/// <summary>
/// The arena walls of a checkpoint: AreaBlockObject holds two wall colliders (child 0 left, child 1
/// right) on the Wall layer, placed at ±width/2 around the object. GameScreen moves the object to
/// the checkpoint and raises or drops the walls.
/// </summary>
public class MapGenerator : MonoBehaviour
{
    /// <summary>
    /// Without a width the walls stand where the camera lock (x ± 7.6) leaves its 1.85 margin.
    /// </summary>
    const float DEFAULT_WIDTH = 11.5f;
    const float WALL_WIDTH = 1f;
    const float WALL_HEIGHT = 30f;
    public GameObject AreaBlockObject;

    public void ActiveAreaBlock(bool isActive)
    {
        if (AreaBlockObject == null)
        {
            AreaBlockObject = new GameObject("AreaBlock");
        }
        while (AreaBlockObject.transform.childCount < 2)
        {
            GameObject wall = new GameObject("Wall" + AreaBlockObject.transform.childCount);
            wall.layer = LayerMask.NameToLayer("Wall");
            wall.AddComponent<BoxCollider2D>().size = new Vector2(WALL_WIDTH, WALL_HEIGHT);
            wall.transform.parent = AreaBlockObject.transform;
        }
        if (isActive)
        {
            ChangeRangeBlock(DEFAULT_WIDTH);
        }
        AreaBlockObject.SetActive(isActive);
    }

    /// <summary>
    /// The inner faces of the walls end up width apart.
    /// </summary>
    public void ChangeRangeBlock(float width)
    {
        float x = width / 2 + WALL_WIDTH / 2;
        AreaBlockObject.transform.GetChild(0).localPosition = new Vector3(-x, 0, 0);
        AreaBlockObject.transform.GetChild(1).localPosition = new Vector3(x, 0, 0);
    }
}
