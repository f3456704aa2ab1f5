/*
 * Logs messages that show Unity's call order: Start assigns testAction to the delegate and calls
 * it once, then each frame logs from Update and then from LateUpdate.
 */
using UnityEngine;

public class TestBug : MonoBehaviour
{
    System.Action actTest;
    public delegate void CallBackEndAction();
    public CallBackEndAction cbEndActionGetNew;

    // Use this for initialization
    void Start()
    {
        cbEndActionGetNew = testAction;
        Debug.Log("start --- ");
        cbEndActionGetNew();
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("------------update ");
    }

    void LateUpdate()
    {
        Debug.Log("late update");
    }

    public void testAction()
    {
        Debug.Log("test action");
    }
}
