/*
 * Debug helper for stepping a VideoPlayer frame by frame. Update mirrors the current frame into
 * framebyframe so it can be read in the inspector.
 */
using UnityEngine;

using UnityEngine.Video;

public class TestVideo : MonoBehaviour
{
    public VideoPlayer videoplayer;

    public long framebyframe;

    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        framebyframe = videoplayer.frame;
    }

    public void TouchNextFrame()
    {
        // Each step sets frame and then calls Play and Pause back to back, so the player ends up
        // paused at the chosen frame. The previous-frame and jump methods work the same way.
        videoplayer.frame = videoplayer.frame + 1;
        videoplayer.Play();
        videoplayer.Pause();
    }

    public void JumpToFrame(int _frame)
    {
        videoplayer.frame = _frame;
        videoplayer.Play();
        videoplayer.Pause();
    }

    public void TouchPrevFrame()
    {
        videoplayer.frame = videoplayer.frame - 1;
        videoplayer.Play();
        videoplayer.Pause();
    }
}
