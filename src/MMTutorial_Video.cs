/*
 * Runs a two-step tutorial video. SetShowObj_1 shows obj1, and 1.5 seconds later SetShowObj_2
 * plays the audio, shows obj2 and sends the video into the RawImage through a new RenderTexture. A
 * fixed 23 seconds after that, VideoFinished tells MMTutorial to move on, whatever the clip's
 * length.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class MMTutorial_Video : MonoBehaviour
{
    public VideoPlayer player;
    public RawImage image;
    RenderTexture renderTexture;

    public GameObject obj1;
    public GameObject obj2;

    public AudioSource audioSource;

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
	}

    /// <summary>
    /// Only logs. It does not start playback.
    /// </summary>
    public void Prepared(VideoPlayer vPlay)
    {

        Debug.Log("PreparedPreparedPreparedPrepared");
    }

    public void OnEnable()
    {
    }

    public void SetShowObj_1()
    {
        obj1.SetActive(true);
        obj2.SetActive(false);

        Invoke("SetShowObj_2", 1.5f);
    }

    public void SetShowObj_2()
    {
        audioSource.Play();
        audioSource.loop = false;

        obj2.SetActive(true);

        // Releases the previous texture before replacing it, so repeated calls do not pile up GPU
        // textures.
        if (renderTexture != null)
        {
            renderTexture.Release();
        }
        // The texture matches the clip's pixel size and has no depth buffer.
        renderTexture = new RenderTexture((int)player.clip.width, (int)player.clip.height, 0);
        player.targetTexture = renderTexture;
        image.texture = renderTexture;

        Invoke("VideoFinished", 23);
    }


    public void VideoFinished()
    {
        MMTutorial.Instance.TouchSkipVideo();
    }
}
