/*
 * Animates a loading label every 0.2 s while the Game scene loads asynchronously.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TextLoading : MonoBehaviour
{
    public  Text txtLoading;
    int indexLoading;
    // Use this for initialization
    void Start()
    {
        InvokeRepeating("SetLoadingGame", 0.2f, 0.2f);
        SceneManager.LoadSceneAsync("Game");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetLoadingGame()
    {
        indexLoading++;
        // The counter runs 1, 2, 3, 0, 1 and so on; the first tick shows loading.., and at 3 no
        // branch matches, so loading... stays for two ticks.
        if (indexLoading == 4)
        {
            indexLoading = 0;
        }
        UpdateLoading();
    }

    public void UpdateLoading()
    {
        if (indexLoading == 0)
        {
            txtLoading.text = "loading." ;
        }
        else if (indexLoading == 1)
        {
            txtLoading.text = "loading..";
        }
        else if (indexLoading == 2)
        {
            txtLoading.text = "loading...";
        }
    }
}
