/*
 * Shows a random background and a progress bar while the Game scene loads asynchronously, then
 * lets the scene activate.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class LoadingScreen : MonoBehaviour
{ 
	public Image imgProcess;
	AsyncOperation loadGame;
	public CanvasScaler canvasScaler; 
	 float RATIO = 1.77777778f;
    public List<Sprite> listBG;
    public Image imgBG;

    private void Awake()
	{
		if ((float)Screen.width / Screen.height <= RATIO)
		{
			canvasScaler.matchWidthOrHeight = 0;
		}
		else
		{
			canvasScaler.matchWidthOrHeight = 1;
		}
	}

	void Start()
	{
        // Integer Random.Range excludes the maximum, so any listBG index can be chosen; listBG
        // must not be empty.
        int indexBG = Random.Range(0, listBG.Count);
        imgBG.sprite = listBG[indexBG];
        StartCoroutine(LoadingGame());
		
	}

	void Update()
	{
		
	}
	public IEnumerator LoadingGame()
	{
		loadGame = SceneManager.LoadSceneAsync("Game");
		loadGame.allowSceneActivation = false;
		yield return null;
		while (loadGame.isDone == false)
		{
			imgProcess.rectTransform.sizeDelta = new Vector2(loadGame.progress* 869,12);
			// With activation held back, progress stops at 0.9, so this is where the switch is
			// allowed; the bar is then 0.9 × 869 ≈ 782 wide.
			if (loadGame.progress >= 0.9f)
			{
				loadGame.allowSceneActivation = true;
			}
			yield return null;
		}
	}

}
