/*
 * An ammo box. When a bullet hits it and a listener is set on OnBoxCollsionWithBullet, it leaves
 * the grid, tilts and grows, then flies to the player. On arrival it notifies the listener,
 * deactivates, and restores its collider, rotation and scale so the pool can reuse it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class BulletBox : Box
{

    private Vector3 originScale;
    private void Awake()
    {
        originScale = transform.localScale;
    }

    public override void OnEnable()
    {
        base.OnEnable();

    }
    public override void CollsionBullet(AbstractBullet bullet)
    {
        // Without a listener, the hit does nothing beyond the base sound and flash.
        if (OnBoxCollsionWithBullet != null)
        {
            if (grid != null)
            {
                grid.boxGrid[x, y] = null;
            }
            MoveEffect(0.2f, 20f);
        }
    }
    public void MoveEffect(float zoomDuration, float speed)
    {
        transform.DOKill();

        // The collider is disabled so that further bullets cannot restart the effect during the
        // flight.
        GetComponent<Collider2D>().enabled = false;
        transform.DORotate(new Vector3(0, 0, -15f), zoomDuration, RotateMode.Fast);
        transform.DOScale(1.2f, zoomDuration).OnComplete(() =>
        {
            StartCoroutine(MoveToWard(Player.Instance.transform, speed, () =>
            {
                MoveDone();
            }, 0.2f));
        });
    }

    void MoveDone()
    {
        OnBoxCollsionWithBullet(this);
        gameObject.SetActive(false);
        GetComponent<Collider2D>().enabled = true;
        transform.rotation = Quaternion.identity;
        transform.localScale = originScale;
    }
    IEnumerator MoveToWard(Transform target, float speed, Action DoneAction, float delay)
    {
        this.transform.DOScale(0.8f, 0.2f).SetDelay(delay);
        yield return new WaitForSeconds(delay);
        // Follows the player's current position every frame and stops within 0.1 units, so it
        // still reaches a target that moves.
        while ((Vector2.Distance(this.transform.position,
                                 target.position)) > 0.1f)
        {
            this.transform.position = Vector2.MoveTowards(this.transform.position,
                                                          target.transform.position,
                                                          speed * Time.deltaTime);

            yield return null;
        }
        DoneAction();
    }
}
