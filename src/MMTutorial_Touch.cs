/*
 * Positions a tutorial touch highlight at _pos and moves four edge pieces to frame a rectangle of
 * _size around their shared origin.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class MMTutorial_Touch : MonoBehaviour
{
    public RectTransform left;
    public RectTransform right;
    public RectTransform bottom;
    public RectTransform top;
    public RectTransform touchObjectTranform;
    
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void SetTouch(Vector3 _pos, Vector2 _size)
    {
        touchObjectTranform.localPosition = _pos;

        // Half sizes give the edge offsets. For example, a size of (200, 100) puts left at -100,
        // right at 100, top at 50 and bottom at -50.
        float changePX = _size.x/2;
        float changePY = _size.y/2;

        Debug.Log("changePX" + changePX);
        Debug.Log("changePY" + changePY);

        left.localPosition = new Vector3(-changePX, 0, 0);
        right.localPosition = new Vector3(changePX, 0, 0);
        top.localPosition = new Vector3(0, changePY, 0);
        bottom.localPosition = new Vector3(0, -changePY, 0);
    }
}
