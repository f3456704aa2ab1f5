/*
 * Moves a projectile each frame and plays a hit animation on contact. It always moves horizontally
 * at moveSpeedX times direction. When rangeFlyY is positive it also zigzags vertically within half
 * of rangeFlyY above and below its spawn height. A trigger overlap with a layer-13 collider plays
 * animName, and contact() stops the motion and destroys the object one second later.
 */
using UnityEngine;

public class Bullet_2007 : MonoBehaviour {
    public float moveSpeedX;
    public float moveSpeedY;
    public float rangeFlyY;
    public Animator thisAnim;
    public string animName;
    public float direction;
    /// <summary>
    /// Captured in Start; the vertical band is measured from this height.
    /// </summary>
    Vector3 spawnPos;
    /// <summary>
    /// Which half of the zigzag is active; it flips when a band edge is reached.
    /// </summary>
    bool _moveUp = true;
    /// <summary>
    /// Cleared by contact(), after which Update returns at once and the projectile holds still.
    /// </summary>
    bool isMove = true;
    // Use this for initialization
    void Start () {
        spawnPos = transform.position;

    }
	
	// Update is called once per frame
	void Update () {
        if (!isMove)
        {
            return;
        }
        // A zero or negative rangeFlyY gives straight horizontal flight.
        if(rangeFlyY > 0)
        {
            if (_moveUp)
            {
                // With rangeFlyY = 2 the bullet climbs until it is 1 above spawn and then turns.
                // On the frame it turns it does not move, not even horizontally.
                if (transform.position.y - spawnPos.y >= (rangeFlyY / 2))
                {
                    _moveUp = false;
                }
                else
                {
                    transform.position += new Vector3(moveSpeedX * direction, moveSpeedY, 0) * Time.deltaTime;
                }
            }
            else
            {
                // Mirrors the upper edge: with rangeFlyY = 2 it turns back up at 1 below spawn.
                if (transform.position.y - spawnPos.y <= -(rangeFlyY / 2))
                {
                    _moveUp = true;
                }
                else
                {

                    transform.position += new Vector3(moveSpeedX * direction, -moveSpeedY, 0) * Time.deltaTime;
                }
            }
        }
        else
        {
            transform.position += new Vector3(moveSpeedX * direction, 0, 0) * Time.deltaTime;
        }
        
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.layer == 13)
        {

            // The animator is switched on only here, so animName plays from the moment of impact.
            thisAnim.enabled = true;
            thisAnim.Play(animName);
        }
    }
    /// <summary>
    /// Stops movement now and destroys the object after a one-second delay, which leaves time for
    /// the hit animation.
    /// </summary>
    public void contact()
    {
        isMove = false;
        Destroy(gameObject, 1);
    }
}
