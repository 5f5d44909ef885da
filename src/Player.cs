/*
 * Drives the player's shooter. LookAtRay events rotate the player and fire the current gun, and
 * the volley's completion callback restores the normal gun and hands control back to
 * GameController. A horizontal move requested mid-volley is held until that callback.
 * SetPlayerInfo loads the chosen character's sprite, bullet count, damage and guns.
 * UsingSpecialGun swaps in the special gun for the next volley, and ToDisplayBullet mirrors the
 * remaining bullets into a UI text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.Events;
using UnityEngine.UI;


public class Player : MonoBehaviour
{
    public GameObject topGun;
    public static Player Instance;
    public BaseGun mGun;
    [SerializeField]
    private GameObject skillSpecialParticle;
    [SerializeField]
    private SpriteRenderer effectShot;
    [SerializeField]
    private GunManager gunManager;
    private BaseGun NormalGun;
    [SerializeField]
    private BaseGun specialGun;

    public PlayerInfo playerInfo;

    public Transform spawnPos;


    /// <summary>
    /// Each assignment also rewrites currentBulletText, so writing toDisplayBullet directly would
    /// leave the text unchanged.
    /// </summary>
    public int ToDisplayBullet
    {
        get { return toDisplayBullet; }
        set
        {
            toDisplayBullet = value;
            currentBulletText.text = toDisplayBullet.ToString();
        }
    }

    public int CurrentBulletNumber;
    public float RateSpawnTime = 0.5f;

    public int playerDamage = 1;
    public float BulletSpeed = 10f;
    public bool isMoving; // Canh Can Player Di Chuyen
    public bool isSpawning; //Canh Can Player Xa
    public float PlayerSpeed = 10f;

    private float firstBackBulletX;
    private bool calledMove;

    private SpriteRenderer Graphic;
    [HideInInspector]
    public Sprite bulletGraphic;

    private void Awake()
    {
        Instance = this;
        Graphic = GetComponent<SpriteRenderer>();

    }
    // Use this for initialization
    void Start()
    {
        playerIllusion.position = transform.position;

        rayLookAt.OnShootedAction += RayLookAt_OnShootedAction;
        rayLookAt.OnRotationAction += RayLookAt_OnRotationAction;

        ToDisplayBullet = CurrentBulletNumber;

    }

    private void RayLookAt_OnRotationAction(float angle)
    {
        Rotate(angle);
    }

    private void RayLookAt_OnShootedAction(Vector2 direction)
    {
        Debug.LogWarning("isSpawning: " + isSpawning);
        // The shot is ignored while the game is paused, outside the player's turn, or while a
        // volley is still running.
        if (GameController.Instance.isPause || !GameController.Instance.IsPlayerTurn || isSpawning) return;

        GameController.Instance.IsPlayerTurn = false;
        calledMove = false;
        // isSpawning stays true until the completion callback or StopAll clears it, and
        // PlayerMoveX defers any move while it is set.
        isSpawning = true;

        Debug.LogWarning("Shot: " + Time.time);

        mGun.Shoot(direction).OnComplete(() =>
        {
            Debug.Log("Shot complete");
            isSpawning = false;
            mGun = NormalGun;
            GameController.Instance.PlayeShotComplete();
            // Performs the move that PlayerMoveX stored while the volley was running.
            if (calledMove)
            {
                Debug.Log("Call Move  Player Move");
                PlayerMoveX(firstBackBulletX);
            }
        });
    }
    public void AddMoreBullet(int number)
    {
        CurrentBulletNumber += number;
    }

    public void PlayerMoveX(float xPosistion)
    {
        // The illusion marker jumps to the target at once, even when the real move waits for the
        // volley to finish.
        playerIllusion.position = new Vector3(xPosistion, transform.position.y, transform.position.z);

        if (isSpawning)
        {
            Debug.Log("X Position: " + xPosistion);
            // Only the latest target is kept; a later call during the same volley overwrites it.
            firstBackBulletX = xPosistion;
            calledMove = true;
        }
        else
        {
            Debug.Log("@@  Player Move");
            StartCoroutine(MoveRoutine(xPosistion, PlayerSpeed));
        }
    }

    IEnumerator MoveRoutine(float xPos, float speed)
    {

        isMoving = true;
        calledMove = true;
        Rotate(0);

        Vector3 newPos = new Vector3(xPos, transform.position.y, transform.position.z);
        // MoveTowards advances at most speed*deltaTime per frame. At PlayerSpeed 10 and 60 fps
        // that is about 0.17 units, so a 2-unit move takes about 12 frames.
        while (Vector3.Distance(newPos, transform.position) >= 0.001f)
        {

            Debug.Log("Player Move");
            transform.position = Vector3.MoveTowards(transform.position, newPos, speed * Time.deltaTime);
            yield return null;
        }
        isMoving = false;
    }

    private void Rotate(float angle)
    {
        transform.rotation = Quaternion.Euler(0, 0, angle);
    }

    public void OnFinalBulletBack()
    {
        ToDisplayBullet = CurrentBulletNumber;
        topGun.SetActive(false);
        ToDisplayBullet = CurrentBulletNumber;
        skillSpecialParticle.SetActive(false);
    }

    public void SetPlayerInfo(PlayerInfo playerInfo)
    {
        this.playerInfo = playerInfo;
        Graphic.sprite = playerInfo.BodyGraphic;
        CurrentBulletNumber = playerInfo.playerAttribute.Bullet;
        playerDamage = playerInfo.playerAttribute.Damage;
        bulletGraphic = playerInfo.BulletGraphic;
        specialGun = gunManager.GetSpecialGun(playerInfo.playerAttribute.playerType);
        // NormalGun is assigned only here, and both the completion callback and StopAll reset mGun
        // to it.
        NormalGun = gunManager.GetNormalGun();
        mGun = NormalGun;
        this.playerType = playerInfo.playerAttribute.playerType;

    }
    public bool UsingSpecialGun()
    {
        // Returns false when the special gun is already in hand or it is not the player's turn.
        if (mGun == specialGun || !GameController.Instance.IsPlayerTurn)
            return false;

        GamePlaySound.Instance.PlayOneShot(GamePlaySound.Instance.skillSpecialClip);
        mGun = specialGun;
        // Called now so the counter can show the special volley's size before firing; ShootRoutine
        // calls it again when the shot starts.
        mGun.SetUpShootTurnNumber();
        if (playerType == PlayerType.Hunter)
        {
            topGun.SetActive(true);
        }
        if (playerType == PlayerType.IceGirl)
        {
            Grid.Instance.MakeIce(2);
        }
        if (playerType == PlayerType.IceKing)
        {
            Grid.Instance.MakeIce(3);
        }
        if (playerType == PlayerType.SungTrau)
        {
            Grid.Instance.PushBack(2);
        }
        skillSpecialParticle.SetActive(true);
        ToDisplayBullet = mGun.ShootTurnNumber;
        return true;
    }

    public bool IsUsingSpecialSkill { get { return (mGun != NormalGun); } }



    public void ShootAnimationEffect()
    {
        Debug.Log("ShootEffect");
        // With RateSpawnTime 0.5, the body scales to 0.55 over about 0.17 s and yoyos back, about
        // 0.33 s in all, which fits inside the gap between shots.
        transform.DOScale(0.55f, RateSpawnTime / 3).
            SetEase(Ease.InOutSine).
            SetLoops(2, LoopType.Yoyo);

        effectShot.color = new Color(1, 1, 1, 0);
        // The muzzle flash starts transparent, then fades in over RateSpawnTime/5 (0.1 s at 0.5)
        // and out over the same time.
        effectShot.DOFade(1, RateSpawnTime / 5).OnComplete(() =>
        {
            effectShot.DOFade(0, RateSpawnTime / 5);
        });
    }

    [SerializeField]
    private UnityEngine.UI.Text currentBulletText;

    private int toDisplayBullet;

    [SerializeField]
    private LookAtRay rayLookAt;

    public Transform playerIllusion;

    public PlayerType playerType;


    /// <summary>
    /// Stops the running volley of the gun in hand, then resets to the normal gun.
    /// </summary>
    public void StopAll()
    {
        Debug.LogWarning("StopAll");
        // Coroutines belong to the MonoBehaviour that started them, so the volley must be stopped
        // on the gun itself; StopAllCoroutines below halts only this object's MoveRoutine.
        mGun.StopSpawnBullet();
        mGun = NormalGun;
        playerIllusion.position = transform.position;
        isSpawning = false;
        StopAllCoroutines();
    }
}
