/*
 * Controls a 2D physics bullet: callers chain SetStartPos and SetVelocity to launch it, and the
 * sprite is turned to face its direction of travel at launch and after every collision. Wall hits
 * are counted in a row, so a bullet that keeps bouncing between walls without touching a Box or
 * SkillOne triggers the controller's warning. The counter resets whenever the object is
 * re-enabled, and DeActive places a hit effect at the bullet's position before switching it off.
 */
using UnityEngine;

public class Bullet : AbstractBullet
{
    private Rigidbody2D rib;
    /// <summary>
    /// More than this many wall hits in a row, with no Box or SkillOne contact between them, is
    /// treated as an endless bounce.
    /// </summary>
    private const int MAX_COLLISION_WALL = 12;
    private int collisionWallNumber;

    [SerializeField]
    private SpriteRenderer Graphic;

    public Transform headPos;

    private void Awake()
    {
        // Cached once here, so SetVelocity and CurrentVelocity need Awake to have run first.
        rib = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        // Reset on every enable, so a reactivated bullet does not carry over an earlier bounce
        // count.
        collisionWallNumber = 0;
    }

    public Bullet SetVelocity(Vector2 velocity)
    {
        rib.velocity = velocity;
        Rotate(velocity);
        return this;
    }

    public Bullet SetStartPos(Vector3 startPos)
    {
        transform.position = startPos;
        return this;
    }

    public void Rotate(Vector2 direction)
    {
        // For example, direction (0, 1) gives Atan2(1, 0) = 90 degrees and the sprite points up,
        // while (-1, 0) gives 180 degrees.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    public void SetGraphic(Sprite newGraphic)
    {
        Graphic.sprite = newGraphic;
    }

    public Vector2 CurrentVelocity
    {
        get { return rib.velocity; }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // Re-aligns the sprite to the velocity the physics step produced from the bounce.
        Rotate(rib.velocity);
        if (col.gameObject.GetComponent<Box>())
        {
            collisionWallNumber = 0;
            return;
        }

        if (col.gameObject.GetComponent<SkillOne>())
        {
            collisionWallNumber = 0;
            return;
        }

        if (col.gameObject.CompareTag(TAGS.Wall))
        {
            collisionWallNumber += 1;
            // The warning fires on the 13th wall hit in a row and again on each later hit, until a
            // Box or SkillOne contact resets the count.
            if (collisionWallNumber > MAX_COLLISION_WALL)
            {
                Debug.LogWarning("Infinity Collisoin Warning!!! S0sS");
                GameController.Instance.BulletInfinityWarning();
            }
        }
    }

    public void DeActive()
    {
        // The effect is positioned before the object is disabled, so it appears where the bullet
        // stopped.
        HitEnemyEffectFactory.Instance.GetInstance().transform.position = transform.position;
        gameObject.SetActive(false);
    }
}
