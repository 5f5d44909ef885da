/*
 * A laser box that picks a random horizontal or vertical direction each time it is enabled and
 * flashes a ray for 0.05 s when hit. Once it has fired, it dies at the next MoveDown instead of
 * moving down.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LaserBox : Box
{
    public bool isHorizontal;
    bool isUsed;
    [SerializeField]
    private GameObject ray;
    [SerializeField]
    private Transform Direction;

    public override void OnEnable()
    {
        base.OnEnable();
        isUsed = false;
        // Random.Range(0, 2) returns 0 or 1, which gives each direction an even chance.
        int random = Random.Range(0, 2);
        if (random == 0)
        {
            isHorizontal = false;
        }
        else
        {
            isHorizontal = true;
        }
        SetHorizontal(isHorizontal);
    }
    public void SetHorizontal(bool isHorizontal)
    {
        this.isHorizontal = isHorizontal;
        if (isHorizontal)
        {
            Direction.rotation = Quaternion.Euler(0, 0, 90);
        }
        else
        {
            Direction.rotation = Quaternion.Euler(0, 0, 0);
        }
    }
    public override void CollsionBullet(AbstractBullet bullet)
    {
        isUsed = true;
        StartCoroutine(RayRoutine());

    }

    public override void MoveDown()
    {
        if (isUsed)
        {
            Dead();
        }
        else
        {
            base.MoveDown();
        }
    }

    IEnumerator RayRoutine()
    {
        ray.SetActive(true);
        float randomY = Random.Range(0.5f, 1f);
        // The ray stretches to 10 along its local x axis and gets a random thickness from 0.5 to
        // 1.
        ray.transform.localScale = new Vector3(10, randomY, 1f);
        yield return new WaitForSeconds(0.05f);
        ray.SetActive(false);
    }
}
