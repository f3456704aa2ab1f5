using UnityEngine;
using UnityEngine.UI;

public class IphoneXCamera : MonoBehaviour
{
    public CanvasScaler canvasScaler;

    // Use this for initialization
    void Awake ()
    {
        // Ratios above 1.8 are exactly the case FitCamera leaves alone. Here the canvas scales by
        // height.
        if((float)Screen.width / (float)Screen.height > 1.8f)
        {
            canvasScaler.matchWidthOrHeight = 1;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
