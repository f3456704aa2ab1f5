/*
 * A projectile stays in place until startRun is called, then moves diagonally by speed on both
 * axes. After covering 2 units on each axis it turns off its collider and, three seconds later,
 * enables its Animator.
 */
using UnityEngine;

public class Object_2330 : MonoBehaviour
{
    public float speed;
    private bool isStart;
    private float count;
    // Start is called before the first frame update
    void Start()
    {
        count = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (isStart)
        {
            if (count >= 2)
            {
                // Only the first stopped frame passes this check, so hide is scheduled just once.
                if (GetComponent<PolygonCollider2D>().enabled)
                {
                    GetComponent<PolygonCollider2D>().enabled = false;
                    Invoke("hide", 3);
                }
                return;
            }
            count += Time.deltaTime * Mathf.Abs(speed);
            transform.position += new Vector3(speed, speed, 0) * Time.deltaTime;
        }
    }
    public void startRun()
    {
        isStart = true;
    }
    void hide()
    {
        GetComponent<Animator>().enabled = true;
    }

    void destroyOBj()
    {
        Destroy(this.gameObject);
    }
}
