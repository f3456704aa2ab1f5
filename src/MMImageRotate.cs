using UnityEngine;
using UnityEngine.UI;

public class MMImageRotate : MonoBehaviour {

    Image img;
    Vector3 rotationEuler;


    void Awake()
    {
        img = GetComponent<Image>();
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 60 degrees per second around Z, whatever the frame rate.
        rotationEuler += Vector3.forward * 60f * Time.deltaTime;
        img.rectTransform.localRotation = Quaternion.Euler(rotationEuler);
    }
}
