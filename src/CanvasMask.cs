/*
 * Keeps one CanvasMask as Instance across scene loads and sets its CanvasScaler to match width or
 * height by screen aspect at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasMask : MonoBehaviour
{
    private static CanvasMask instance;
    CanvasScaler canvasScaler;
    float RATIO = 1.77777778f;

	public static CanvasMask Instance {
		get {
			return instance;
		}
	}

    private void Awake()
    {
		if (instance != null)
		{
			Destroy(gameObject);
		}
		else
		{
			instance = this;
		}
		DontDestroyOnLoad(this);
        canvasScaler = GetComponent<CanvasScaler>();
    }

    // Use this for initialization
    void Start()
    {
        // For example, 1280x1024 (1.25) matches width with 0, while 2400x1080 (about 2.22) is
        // above RATIO and matches height with 1.
        if ((float)Screen.width / Screen.height <= RATIO)
        {
            canvasScaler.matchWidthOrHeight = 0;
        }
        else
        {
            canvasScaler.matchWidthOrHeight = 1;
        }
    }
   
    // Update is called once per frame
    void Update()
    {
        
    }
}
