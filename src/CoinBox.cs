/*
 * The coin version of the ammo box: a hit with a listener attached tilts the box by a random angle
 * and flies it to GoldPos. It then reports to the listener and removes itself from the grid
 * through Dead.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinBox : Box
{
    private Vector3 originScale;
    void Awake()
    {
        originScale = transform.localScale;
    }

    public override void CollsionBullet(AbstractBullet bullet)
    {
        if (OnBoxCollsionWithBullet != null)
        {
            MoveEffect(0.2f, 15f);
        }
    }

    public void MoveEffect(float zoomDuration, float speed)
    {
        transform.DOKill();

        GetComponent<Collider2D>().enabled = false;
        // Random.Range with int arguments excludes the upper bound, so the tilt falls between -15
        // and -9 degrees.
        transform.DORotate(new Vector3(0, 0, Random.Range(-15, -8)), zoomDuration, RotateMode.Fast);
        transform.DOScale(1.2f, zoomDuration).OnComplete(() =>
        {
            StartCoroutine(MoveToWard(GoldPos.Instance.transform, speed, () =>
            {
                MoveDone();
            }, 0.2f));
        });
    }
    void MoveDone()
    {
        // Stops the shrink tween started in MoveToWard before the scale is reset below.
        transform.DOKill();
        OnBoxCollsionWithBullet(this);
        Dead();
        GetComponent<Collider2D>().enabled = true;
        transform.rotation = Quaternion.identity;
        transform.localScale = originScale;
    }
    IEnumerator MoveToWard(Transform target, float speed, System.Action DoneAction, float delay)
    {
        this.transform.DOScale(0.5f, 0.2f).SetDelay(delay);
        yield return new WaitForSeconds(delay);
        // Uses a tighter stop distance of 0.001 than the ammo box's 0.1.
        while (Vector2.Distance(this.transform.position,
                                 target.position) > 0.001f)
        {
            this.transform.position = Vector2.MoveTowards(this.transform.position,
                                                          target.transform.position,
                                                          speed * Time.deltaTime);

            yield return null;
        }
        DoneAction();
    }
}
