/*
 * On start, DOTween moves the object to endTarget's position and shrinks it to scale 0.1, both
 * over duration seconds.
 */
using DG.Tweening;
using UnityEngine;

public class MoveEffect : MonoBehaviour
{
    public Transform endTarget;
    public float duration = 0;

    void Start()
    {
        DoMove();
    }

    void DoMove()
    {
        transform.DOMove(endTarget.position, duration);
        transform.DOScale(0.1f, duration);
    }
}
