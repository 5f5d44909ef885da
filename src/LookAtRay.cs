/*
 * Turns mouse drags into an aim and a shot. On the player's unpaused turn, it takes the
 * world-space vector from centerTarget to the pointer and rotates this object to face it. A press
 * starts aiming if that vector is long enough. While aiming, it raises OnRotationAction with the
 * angle and scales the graphic by drag length. On release it raises OnShootedAction with the
 * vector and resets. Pointers over UI, rays hitting no collider and angles outside the allowed
 * range skip or cancel aiming.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class LookAtRay : MonoBehaviour
{
    public GameObject tutorial;
    public event Action<Vector2> OnShootedAction;
    public event Action<float> OnRotationAction;
    public Transform centerTarget;
    /// <summary>
    /// Subtracted so that aiming straight up gives zero rotation.
    /// </summary>
    const float offsetZ = 90;
    public Transform graphic;
    public float scaleMin = 0.2f;
    public float scaleMax = 3f;

    public float minAngle;
    public float maxAngle = 180f;
    /// <summary>
    /// The graphic's scale captured in Start; GraphicScale multiplies this, not the current scale.
    /// </summary>
    Vector3 mScale;

    private bool isShooting;

    Vector2 direction;

    float currentAngle;

    [SerializeField]
    private float MIN_VALID_TO_SHOW = 1.0f;

    void Start()
    {
        mScale = graphic.localScale;
        Cancel();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameController.Instance == null)
        {
            return;
        }
        if (!GameController.Instance.IsPlayerTurn || GameController.Instance.isPause)
        {
            return;
        }
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                {
                    return;
                }
            }
        }

        if (EventSystem.current.IsPointerOverGameObject())
        {
            return;
        }
        Ray mouse = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Needs the pointer ray to hit some 3D collider within 1000 units; otherwise any aim in
        // progress is cancelled.
        if (Physics.Raycast(mouse, 1000))
        {

        }
        else
        {
            Cancel();
            return;
        }

        // Rotation follows the pointer every frame, even before a press.
        direction = GetDirectionFromMouse(Input.mousePosition);
        GraphicRotate(direction);

        if (Input.GetMouseButtonDown(0))
        {
            if (!isShooting)
            {

                if (tutorial.activeInHierarchy)
                {
                    tutorial.SetActive(false);
                }
                // init valid shooting

                gameObject.SetActive(true);
                direction = GetDirectionFromMouse(Input.mousePosition);
                if (direction.magnitude > MIN_VALID_TO_SHOW)
                {
                    Debug.Log("Shooting!!");
                    isShooting = true;
                }

            }
        }

        if (isShooting)
        {
            // Dragging back inside MIN_VALID_TO_SHOW cancels the aim without shooting.
            if (direction.magnitude > MIN_VALID_TO_SHOW)
            {
                direction = GetDirectionFromMouse(Input.mousePosition);
                if (OnRotationAction != null)
                    OnRotationAction(currentAngle);

                Show(direction);

                // Release fires with the latest direction and ends aiming, so each shot needs a
                // new press.
                if (Input.GetMouseButtonUp(0))
                {
                    if (OnShootedAction != null)
                        OnShootedAction(direction);

                    Cancel();
                }
            }
            else
            {
                Cancel();
            }


        }



    }

    private void Show(Vector2 direction)
    {
        if (!graphic.gameObject.activeInHierarchy)
        {
            graphic.gameObject.SetActive(true);
        }
        GraphicRotate(direction);
        GraphicScale(direction.magnitude);
    }

    void GraphicRotate(Vector2 direction)
    {
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        if (angle < minAngle || angle > maxAngle)
        {
            Cancel();
            return;
        }
        // Example: direction (0, 1) is 90 degrees and gives rotation 0; (1, 1) is 45 degrees and
        // gives -45.
        angle = angle - offsetZ;
        transform.rotation = Quaternion.Euler(0, 0, angle);
        currentAngle = angle;
    }

    void GraphicScale(float x)
    {
        // Half the drag length, clamped, sets the scale. Length 4 gives 2 times the original
        // scale; length 0.3 gives 0.15, which is raised to 0.2.
        x /= 2;
        x = Mathf.Clamp(x, scaleMin, scaleMax);
        graphic.gameObject.transform.localScale = x * mScale;
    }

    void Cancel()
    {
        graphic.gameObject.SetActive(false);
        isShooting = false;
    }

    Vector2 GetDirectionFromMouse(Vector3 inputMousePosition)
    {
        Vector2 mousePosInWorld = Camera.main.ScreenToWorldPoint(inputMousePosition);
        // Converting to Vector2 drops z, so only the x-y offset from centerTarget counts.
        return mousePosInWorld - (Vector2)centerTarget.position;
    }
}
