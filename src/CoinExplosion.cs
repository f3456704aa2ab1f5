/*
 * Plays a coin burst effect: Awake caches the ParticleSystem and AudioSource on this object, and
 * Start registers the player's transform as trigger collider 0 and plays the coin clip when sound
 * is on.
 */
using UnityEngine;

public class CoinExplosion : MonoBehaviour
{
    ParticleSystem ps;
    AudioSource audioSource;
    public AudioClip coinAudio;
    public AudioClip coinPickup;
    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
        audioSource = GetComponent<AudioSource>();
    }

    void Start()
    {
        ps.trigger.SetCollider(0, GameScreen.Instance._kungfuPlayer.gameObject.transform);
        if (ConfigGame.isSound)
        {
            audioSource.PlayOneShot(coinAudio);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnParticleCollision(GameObject other)
    {
        Debug.Log("OnParticleCollisionOnParticleCollisionOnParticleCollision");

    }
    void OnParticleTrigger()
    {
    }
}
