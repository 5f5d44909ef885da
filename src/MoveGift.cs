/*
 * On start, launches the object up and to the right with a fixed force on its Rigidbody2D.
 */
using UnityEngine;

public class MoveGift : MonoBehaviour
{
    Rigidbody2D rib;

    void Awake()
    {
        rib = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        Jump();
    }

    public void Jump()
    {
        // Zeroing velocity first makes each Jump give the same launch whatever the current motion.
        rib.velocity = Vector2.zero;
        rib.AddForce(new Vector2(100, 500));

    }
}
