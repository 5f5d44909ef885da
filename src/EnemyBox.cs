/*
 * An enemy cell with hit points. Each bullet hit notifies any listener, subtracts the bullet's
 * Damage and updates the health bar. At zero health the kill is counted with GameController, the
 * grid cell is freed and a numbered death particle is spawned. Projectiles that are not plain
 * Bullets still deal damage but show no hit effect.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyBox : Box
{
    public int Health = 123;
    public int HealthMax;
    public int AppearWave;
    [SerializeField]
    private EnemyHealthBar enemyHealthBar;
    private int wallCollisonCount;

    //effect Zoom
    private Vector3 originScale;
    private void Awake()
    {
        // HealthMax starts from the Health value set in the inspector; SetHealth can replace both
        // later.
        HealthMax = Health;
        originScale = Graphic.transform.localScale;
    }

    public override void OnEnable()
    {
        base.OnEnable();
        Graphic.transform.DOKill();
        Graphic.transform.localScale = originScale;
    }
    public void SetHealth(int health, int healthMax, Color color)
    {
        HealthMax = healthMax;
        Health = health;
        enemyHealthBar.SetColorBar(color);
        enemyHealthBar.DisplayEnemyHealthBar(Health, HealthMax);
    }
    public override void CollsionBullet(AbstractBullet bullet)
    {
        if (OnBoxCollsionWithBullet != null)
        {
            OnBoxCollsionWithBullet(this);
        }

        TakeDamage(bullet.Damage);
        if (IsDead)
        {
            Dead();
        }
        ShowCollsionEffect(bullet);
    }

    void TakeDamage(int damage)
    {
        Health -= damage;
        // Clamped at zero, so Health 3 hit for 5 becomes 0, not -2, and the bar shows 0 out of
        // HealthMax.
        if (Health < 0) Health = 0;
        enemyHealthBar.DisplayEnemyHealthBar(Health, HealthMax);

    }
    public bool IsDead
    {
        get { return Health <= 0; }
    }
    public void SetGraphic(Sprite sprite)
    {
        Graphic.sprite = sprite;
    }
    public override void Dead()
    {
        GameController.Instance.ZombieKilled();
        grid.boxGrid[x, y] = null;
        this.gameObject.SetActive(false);
        EnemyDeadParticle particle = EnemyDeadParticleFactory.Instance.GetInstance();
        // The pre-increment means the first kill of a turn passes 1 to the particle.
        particle.PlayAt(transform.position, ++GameController.Instance.KilledEnemyNumberTurn);
        GamePlaySound.Instance.PlayOneShot(GamePlaySound.Instance.zombieDeadClip);
    }
    void ShowCollsionEffect(AbstractBullet abBullet)
    {
        // Only objects of exactly type Bullet get the pooled hit effect, placed at the bullet's
        // position.
        if (abBullet.GetType() != typeof(Bullet)) return;
        Bullet bullet = (Bullet)abBullet;
        if (bullet == null) return;
        HitEnemyEffect hitEffect = HitEnemyEffectFactory.Instance.GetInstance();
        hitEffect.transform.position = bullet.transform.position;
    }
    public override void BulletHitEffect()
    {
        if (!gameObject.activeInHierarchy)
            return;
        Graphic.transform.DOKill();
        Graphic.transform.localScale = originScale;
        // Shrinks to 90% over 0.1 s and yoyos back once. The DOKill and scale reset before it keep
        // rapid hits from stacking.
        Graphic.transform.DOScale(originScale * 0.9f, 0.1f).SetLoops(2, LoopType.Yoyo);
    }
    public Color GetHealthBarColor()
    {
        return enemyHealthBar.getColorBar();
    }
}
