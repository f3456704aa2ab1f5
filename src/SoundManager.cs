/*
 * Keeps one background-music player alive across scene loads; any later copy destroys itself, and
 * the AudioSource is found or added and set to loop. runMusic(name) loads the clip and remembers
 * its name. The no-argument runMusic plays whatever clip is loaded, so it can restart the same
 * music once the setting is turned back on.
 */
using UnityEngine;

/// <summary>
/// Background music, one clip at a time from Resources "Sounds/Music/&lt;name&gt;" (sound effects are
/// SoundPlayerManager's). Nothing plays while the music setting is off.
/// </summary>
public class SoundManager : MonoBehaviour
{
    private static SoundManager instance;
    public static SoundManager Instance { get => instance; }

    private AudioSource audioSource;
    private string currentMusic = string.Empty;

    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        audioSource = GetComponent<AudioSource>();
        if (audioSource == null)
        {
            audioSource = gameObject.AddComponent<AudioSource>();
        }
        audioSource.loop = true;
    }

    public void runMusic(string name)
    {
        currentMusic = name;
        audioSource.clip = Resources.Load<AudioClip>("Sounds/Music/" + name);
        runMusic();
    }

    public void runMusic()
    {
        if (Config.isMusic && audioSource.clip != null)
        {
            audioSource.Play();
        }
    }

    public void endMusic()
    {
        audioSource.Stop();
    }

    public bool isSoundPlay(string name)
    {
        // After endMusic this is false even for the same name, since isPlaying turns false.
        return currentMusic == name && audioSource.isPlaying;
    }
}
