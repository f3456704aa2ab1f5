/*
 * Runs a projectile configured by SetInitInfoBullet. After timeDelayShow, iTween grows the bullet
 * and fades in its sprite over timeShow. After a further timeDelayStart it starts moving along its
 * angle every frame and shows obj_effup. A trigger contact outside the character and attack layers
 * spawns a hit effect, and Platform or Obstruct contact stops the bullet and destroys it 0.1
 * seconds later.
 */
using UnityEngine;

public class KungfuPlayer_1023_Bullet : MonoBehaviour
{
    public GameObject hit_Effect_Prefab;
    public SpriteRenderer obj_effup;
    public SpriteRenderer obj_role;

    private SkillType skillType;
    /// <summary>
    /// Travel angle in degrees, already mirrored by SetInitInfoBullet for bullets facing left.
    /// </summary>
    private float ratateZ;
    private float speed;
    private float timeShow;
    private float timeDelayStart;
    private float timeDelayShow;
    private float scaleX;
    private float scaleY;
    private bool isFaceRight = true;

    private BoxCollider2D boxCollider2D;
    private bool isStartBullet;

    // Use this for initialization
    void Awake()
    {
        boxCollider2D = GetComponent<BoxCollider2D>();
        obj_effup.gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isStartBullet)
        {
            Vector3 pos = gameObject.transform.position;
            // speed is a per-frame step along ratateZ with no Time.deltaTime, so at 90 degrees and
            // speed 0.1 the bullet rises 0.1 per frame.
            pos.x = pos.x + Mathf.Cos(Mathf.Deg2Rad * ratateZ) * speed;
            pos.y = pos.y + Mathf.Sin(Mathf.Deg2Rad * ratateZ) * speed;
            gameObject.transform.position = pos;
          }
    }

    public void SetInitInfoBullet(SkillType _skillType, bool _isFaceRight, float _scaleX, float _scaleY, float _rotateZ, float _speed, float _timeShow, float _timeDelayShow, float _timeDelayStart)
    {
        isFaceRight = _isFaceRight;
        skillType = _skillType;
        ratateZ = _rotateZ;
        scaleX = _scaleX;
        scaleY = _scaleY;

        if (!_isFaceRight)
        {
            // Mirrors across the vertical axis: 30 becomes -210, the same direction as 150, which
            // flips cos and keeps sin.
            ratateZ = -180 - _rotateZ;
        }


        timeDelayShow = _timeDelayShow;
        speed = _speed;
        timeShow = _timeShow;
        timeDelayStart = _timeDelayStart;
        gameObject.transform.rotation = Quaternion.Euler(0f, 0f, ratateZ);

        // Starts the chain ShowEffect, ShowEffectFinished, BulletStart; the bullet does not move
        // until the chain ends.
        Invoke("ShowEffect", timeDelayShow);
    }

    public void ShowEffect()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 1f, "time", timeShow, "onupdate", "ShowEffectUpdate", "oncomplete", "ShowEffectFinished"));

    }

    public void ShowEffectUpdate(float value)
    {
        // value runs from 0.5 to 1, so the bullet grows from half to full size while its sprite
        // goes from half to full opacity.
        gameObject.transform.localScale = new Vector3(value * scaleX, value * scaleY, 1);
        obj_role.color = new Color(1f, 1f, 1f, value);
    }

    public void ShowEffectFinished()
    {
        Invoke("BulletStart", timeDelayStart);
    }

    public void BulletStart()
    {
        isStartBullet = true;
        obj_effup.gameObject.SetActive(true);
    }

    public void OnTriggerEnter2D(Collider2D collision)
    {

        // Hits on characters and attacks are ignored here; obstructions reach the destroy branch below.
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player") || collision.gameObject.layer == LayerMask.NameToLayer("AttackPlayer") || collision.gameObject.layer == LayerMask.NameToLayer("Enemy") || collision.gameObject.layer == LayerMask.NameToLayer("AttackEnemy"))
        {
            return;

        }
        Vector3 poss = Vector3.zero;
        poss.z = 100f;
        // The hit point sits one collider width ahead along the angle, nudged 0.2 forward in x and
        // 1 up; facing right at angle 0 with width 2 from (5, 0) gives (7.2, 1, 100).
        poss.x = gameObject.transform.position.x + boxCollider2D.size.x * Mathf.Cos(Mathf.Deg2Rad * ratateZ) + 0.2f;
        if (!isFaceRight)
        {
            poss.x = gameObject.transform.position.x + boxCollider2D.size.x * Mathf.Cos(Mathf.Deg2Rad * ratateZ) - 0.2f;
        }
        poss.y = gameObject.transform.position.y + boxCollider2D.size.x * Mathf.Sin(Mathf.Deg2Rad * ratateZ) + 1;

        // Every remaining layer spawns a hit effect, but only Platform and Obstruct stop and
        // remove the bullet.
        GameObject hit = (GameObject)Instantiate(hit_Effect_Prefab, Vector3.zero, Quaternion.identity);

        if (transform.tag.Equals("AttackEnemy"))
        {
            // Passes the enemy-attack tag to the effect and all its children.
            Config.AddTagRecursively(hit.transform, "AttackEnemy", 21);

        }

        hit.gameObject.transform.parent = GameScreen.Instance.EffectTransform;
        hit.gameObject.transform.localPosition = poss;

        Vector3 scaleHit = hit.gameObject.transform.localScale;
        if (!isFaceRight)
        {
            hit.gameObject.transform.localScale = new Vector3(-scaleHit.x, scaleHit.y, scaleHit.z);
        }

        if (collision.gameObject.layer == LayerMask.NameToLayer("Platform") || collision.gameObject.layer == LayerMask.NameToLayer("Obstruct"))
        {
            isStartBullet = false;
            WaitDestroyObject();
        }

    }

    public void WaitDestroyObject()
    {
        // Disabling the collider stops further trigger hits during the 0.1 second delay.
        boxCollider2D.enabled = false;
        Destroy(gameObject, 0.1f);

    }
}
