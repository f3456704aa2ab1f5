using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class MMTutorial_Touch_CanSkip : MonoBehaviour
{
    public RectTransform touchObjectTranform;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void SetTouch(Vector3 _pos)
    {
        touchObjectTranform.localPosition = _pos;

        // Hides itself five seconds after the latest SetTouch.
        CancelInvoke("Finish_TouchCanSkip");
        Invoke("Finish_TouchCanSkip", 5.0f);
    }

    public void Finish_TouchCanSkip()
    {
        gameObject.SetActive(false);
    }

}
