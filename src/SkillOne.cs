/*
 * A shield that charges by one step per box spawn and moves to just below the lowest box row when
 * used. It reflects falling bullets upward. The first bullet it reflects starts an
 * ExistTime-second countdown, after which CallBack turns off the collider and tweens the shield
 * back to its starting height. IsUsing is true only once the move tween has finished and enabled
 * the collider.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SkillOne : MonoBehaviour
{
    [SerializeField]
    private float MoveDuration = 0.5f;
    [SerializeField]
    private Ease easeType;
    [SerializeField]
    private Text coolDownText;
    public int ExistTime = 10;
    [SerializeField]
    private int CoolDownCount = 10;
    [SerializeField]
    private Image coolDownImage;
    private BoxCollider2D boxCollider;
    private float StartY;
    private int currentWave;
    private int currentUseWave = 0;
    private bool IsFirstBulletBack;

    void Start()
    {
        boxCollider = GetComponent<BoxCollider2D>();
        boxCollider.enabled = false;
        StartY = transform.position.y;
        Grid.Instance.OnSpawnBox += OnSpawnBox;
    }

    void OnSpawnBox()
    {
        currentWave++;
        // Clamping holds charge at CoolDownCount, so MoveAuto's equality check still passes after
        // extra waves.
        currentWave = Mathf.Clamp(currentWave, 0, CoolDownCount);
        DisplayCoolDown();

    }

    void DisplayCoolDown()
    {
        // The fill drains as charge builds: 4 of 10 waves gives 0.6, and full charge gives 0.
        coolDownImage.fillAmount = 1f - (float)currentWave / CoolDownCount;
    }

    public bool MoveAuto()
    {
        if (currentWave != CoolDownCount)
        {
            return false;
        }
        GamePlaySound.Instance.PlayOneShot(GamePlaySound.Instance.shieldClip);
        IsFirstBulletBack = false;
        currentWave = 0;
        DisplayCoolDown();

        var row = Grid.Instance.GetBelowestBoxY() - 1;
        // Keeps the target row within 0 to 5; a result of -1 becomes 0.
        row = Mathf.Clamp(row, 0, 5);
        Move(row);
        return true;
    }
    public void MoveWithOutCheck()
    {
        IsFirstBulletBack = false;
        currentWave = 0;
        DisplayCoolDown();

        var row = Grid.Instance.GetBelowestBoxY() - 1;
        row = Mathf.Clamp(row, 0, 5);
        Move(row);
    }

    void Move(int row)
    {
        var y = Grid.Instance.GetRowY(row);
        coolDownText.text = ExistTime.ToString();
        transform.DOMoveY(y, MoveDuration).SetEase(easeType).OnComplete(() =>
        {
            boxCollider.enabled = true;
        });
    }

    IEnumerator CountTimeRoutine()
    {
        int count = ExistTime;
        while (count > 0)
        {
            count--;
            coolDownText.text = count.ToString();
            yield return new WaitForSeconds(1);
        }

        CallBack();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        Bullet bullet = collision.GetComponent<Bullet>();
        if (bullet != null)
        {
            // Only bullets moving downward are reflected, so a bullet already heading up passes
            // through and is not sent back down.
            if(bullet.CurrentVelocity.y > 0)
            {
                return;
            }
            Vector2 newVelocity = Vector2.Reflect(bullet.CurrentVelocity, Vector2.up);
            bullet.SetVelocity(newVelocity);
            // The countdown starts once per deployment; MoveAuto and MoveWithOutCheck reset the
            // flag.
            if (IsFirstBulletBack == false)
            {
                IsFirstBulletBack = true;
                StartCoroutine(CountTimeRoutine());
            }
        }
    }

    public bool IsUsing
    {
        get
        {
            return boxCollider.enabled;
        }
    }

    public void CallBack()
    {
        // Kills the countdown and any running move tween first, so a pending OnComplete cannot
        // re-enable the collider after the return.
        StopAllCoroutines();
        transform.DOKill();
        boxCollider.enabled = false;
        transform.DOMoveY(StartY, MoveDuration).SetEase(easeType);
    }
}
