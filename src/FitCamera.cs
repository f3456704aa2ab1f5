using UnityEngine;
using UnityEngine.UI;

public class FitCamera : MonoBehaviour
{
    public Camera camera;

    // Use this for initialization
    void Awake ()
    {
		// For ratios up to 1.8, fixes the view at 12.8 units wide. At 16:9 this gives 12.8 * 9/16
		// * 0.5 = 3.6.
		if((float)Screen.width / (float)Screen.height <= 1.8f)
        {
            camera.orthographicSize = 12.8f * Screen.height / Screen.width * 0.5f;

        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
