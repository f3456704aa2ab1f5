/*
 * Moves the object sideways at a fixed speed while it bobs up and down between two heights
 * measured from a base position. setupMove sets the direction, both speeds and the base position.
 * Update then calls updateMove every frame, which clamps the height and reverses the vertical
 * drift whenever a bound is crossed.
 */
using UnityEngine;

public class BallW1022 : MonoBehaviour
{

    public float maxUp = 0.5f;
    public float minUp = -0.5f;
    public float speedUp = 0.37f;
    public float speedMove = 4;
    public bool isRight = true;
    public bool isUp;
    /// <summary>
    /// Base position for the vertical bounds; it stays the zero vector until setupMove sets it.
    /// </summary>
    Vector3 posGoc;
    void Start()
    {
        isUp = false;
    }

    public void setupMove(Vector3 posGoc,bool isRight,float speedUp = 2f,float speedMove = 7)
    {
        this.isRight = isRight;
        this.speedUp = speedUp;
        this.speedMove = speedMove;
        this.posGoc = posGoc;
    }

    // Update is called once per frame
    void Update()
    {
        updateMove();
    }

    void updateMove()
    {
        if (isUp)
        {
            transform.Translate((isRight ? 1 : -1) * speedMove * Time.deltaTime, speedUp * Time.deltaTime, 0);
            if (transform.position.y > posGoc.y + maxUp)
            {
                isUp = false;
                transform.position = new Vector3(transform.position.x, posGoc.y + maxUp, transform.position.z);
            }
        }
        else
        {
            transform.Translate((isRight ? 1 : -1) * speedMove * Time.deltaTime, -speedUp * Time.deltaTime, 0);
            if (transform.position.y < posGoc.y + minUp)
            {
                isUp = true;
                transform.position = new Vector3(transform.position.x, posGoc.y + minUp, transform.position.z);
            }
        }
    }



}
