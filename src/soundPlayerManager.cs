/*
 * Plays one-shot sound effects loaded from Resources at "Sounds/", then the folder in _pathFile,
 * then a clip name given as a SoundSkillType value or a plain string. Nothing is loaded or played
 * while ConfigGame.isSound is off.
 */
using UnityEngine;

public class SoundPlayerManager : MonoBehaviour
{
    private AudioSource audioSource;
    public string _pathFile = string.Empty;
    // Use this for initialization
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void PlaySfxPath(string _path)
    {
        if (ConfigGame.isSound)
        {
            AudioClip _audioClip = Resources.Load(_path) as AudioClip;
            audioSource.PlayOneShot(_audioClip);
        }
    }

    public void PlaySfxSkill(SoundSkillType soundSkill)
    {
        PlaySfxPath("Sounds/" + _pathFile + "/" + soundSkill.ToString());
    }
    public void playSound(string name){
        PlaySfxPath("Sounds/" + _pathFile + "/" + name);
    }

}
