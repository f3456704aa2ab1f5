using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene_AllLayer : MonoBehaviour
{
    public LoadScene loadScene;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    
    /// <summary>
    /// Hands off to the version check, which itself waits another 0.5 s before starting.
    /// </summary>
    public void Finish_AllLayer_Animation()
    {
        loadScene.StartCheckVersion();
    }
}
