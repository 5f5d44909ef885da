/*
 * Keeps a 6 by 10 grid of boxes and drives its turn cycle. Each SpawnWave call first counts down
 * any freeze. Unless frozen, it fills the top row through the box factories, using the wave
 * config. It then starts MoveDown, which asks boxes to move down and raises OnMoveBoxEnd. The
 * blast and push-back skills move boxes up, and the ice skill freezes them for a number of spawns.
 * GetBoxList and Load turn the grid into a flat list and back, in the same column-major order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Grid : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; if several Grids wake, the last one wins.
    /// </summary>
    public static Grid Instance;
    /// <summary>
    /// Cells are indexed [x, y] with row 0 at the bottom and row MAX_Y - 1 at the top, where waves
    /// spawn.
    /// </summary>
    public const int MAX_Y = 10;
    public const int MAX_X = 6;
    /// <summary>
    /// World units per cell, used by GetRowY and the gizmo drawing.
    /// </summary>
    public const float CellSize = 1f;

    [SerializeField]
    private WaveConfig waveConfig;
    /// <summary>
    /// Set by SpawnWave only when a row actually spawns.
    /// </summary>
    public int currentWave;
    public event Action OnSpawnBox;
    public event Action OnMoveBoxEnd;
    /// <summary>
    /// Attached to each spawned or loaded box. Because += copies the event's current invocation
    /// list, handlers added later do not reach existing boxes.
    /// </summary>
    public event Action<Box> OnCollsionBoxWithBullet;

    [Header("Blast Skill")]
    public ParticleSystem blastParticle;

    [Header("Ice  Skill")]
    public GameObject IceImage;
    public Text iceTurnText;
    /// <summary>
    /// Freeze turns left. SpawnWave decrements it on every call, so outside a freeze it keeps
    /// falling below zero, which IsIceing and the &gt;= 0 check treat as not frozen.
    /// </summary>
    public int iceTurn;

    public ParticleSystem iceParticle;
    /// <summary>
    /// This class reads and iterates these cells but never assigns them.
    /// </summary>
    public Box[,] boxGrid = new Box[MAX_X, MAX_Y];

    /// <summary>
    /// Reused by GetBoxList: each call clears and refills this same list, so a list returned
    /// earlier changes too.
    /// </summary>
    List<SaveBox> boxList = new List<SaveBox>();

    public bool IsIceing { get { return iceTurn > 0; } }

    void Awake()
    {
        Instance = this;
        IceImage.SetActive(false);
    }

    public void SpawnWave(int wave)
    {
        // Raised on every call, even when the freeze then skips the spawn.
        if (OnSpawnBox != null)
        {
            OnSpawnBox();
        }

        // Example: after MakeIce(2), the first call drops iceTurn to 1, raises OnMoveBoxEnd and
        // returns without spawning. The second drops it to 0, calls ClearIce and spawns normally,
        // so one wave is skipped.
        iceTurn--;
        if (iceTurn >= 0)
        {
            // While frozen, MoveDown never runs, so OnMoveBoxEnd is raised here instead to end the
            // turn; on the last ice turn MoveDown runs and raises it.
            if (iceTurn > 0 && OnMoveBoxEnd != null)
            {
                OnMoveBoxEnd();
            }
            iceTurnText.text = iceTurn.ToString();

            if (iceTurn > 0)
            {
                return;
            }
            else
            {
                ClearIce();
            }
        }
        currentWave = wave;

        int y = MAX_Y - 1;
        // The row is indexed by x below, so it must hold at least MAX_X entries.
        BoxTypeWrapper[] boxWrapperTypeRow = waveConfig.GetBoxTypeRow(MAX_X, currentWave);
        foreach (var boxWrapper in boxWrapperTypeRow)
        {
            Debug.Log("boxWrapper: " + boxWrapper.boxType);
        }
        int numberOfEnemy = 0;
        foreach (var boxWrapper in boxWrapperTypeRow)
        {
            if (boxWrapper.boxType == BoxType.Enemy)
                numberOfEnemy++;
        }

        for (int x = 0; x < MAX_X; x++)
        {
            Box box = null;
            BoxTypeWrapper boxWrapper = boxWrapperTypeRow[x];
            Debug.Log(x + " : " + boxWrapper);
            switch (boxWrapper.boxType)
            {
                case BoxType.Enemy:
                    box = EnemeyBoxFactory.Instance.Create(this, x, y);
                    EnemyBox enemy = (EnemyBox)box;
                    // Health scales with the multiplier and the wave: multiplier 2 on wave 4 gives
                    // 2 * 5 = 10, with a yellow bar. Multiplier 3 is green, and any other value is
                    // red.
                    int value = (boxWrapper.xHealthEnemy * (wave + 1));

                    Color color = Color.red;
                    if(boxWrapper.xHealthEnemy == 2)
                    {
                        color = Color.yellow;
                    }
                    else if(boxWrapper.xHealthEnemy == 3)
                    {
                        color = Color.green;
                    }
                    enemy.SetHealth(value, value, color);
                    enemy.AppearWave = wave;
                    enemy.SetGraphic(waveConfig.GetEnemyGraphic(wave, boxWrapper.xHealthEnemy));
                    break;
                case BoxType.Coin:
                    box = CoinBoxFactory.Instance.Create(this, x, y);
                    break;
                case BoxType.Bullet:
                    box = BulletBoxFactory.Instance.Create(this, x, y);
                    break;
                case BoxType.ChangeDirection:
                    box = ChangeDirectionBoxFactory.Instance.Create(this, x, y);
                    break;
                case BoxType.Laser:
                    box = LaserBoxFactory.Instance.Create(this, x, y);
                    break;
                case BoxType.Boom:
                    box = BoomBoxFactory.Instance.Create(this, x, y);
                    break;
                case BoxType.None:
                    break;
                default:
                    // An unlisted type throws here, leaving the row partly spawned.
                    throw new Exception("Box type not exist");
            }

            if (box != null && OnCollsionBoxWithBullet != null)
            {
                box.OnBoxCollsionWithBullet += OnCollsionBoxWithBullet;
            }
        }
        // The descent starts even when every cell in the new row is None.
        StartCoroutine(MoveDown());
    }

    /// <summary>
    /// Waits 0.2s, then asks each box in rows 1 to MAX_Y - 1 to move down, bottom row first. It
    /// raises OnMoveBoxEnd after 0.1s more. Boxes in row 0 are never asked to move.
    /// </summary>
    public IEnumerator MoveDown()
    {
        Debug.Log("Start Move Down");
        yield return new WaitForSeconds(0.2f);
        for (int y = 1; y < MAX_Y; y++)
        {
            for (int x = 0; x < MAX_X; x++)
            {
                if (boxGrid[x, y] != null)
                {
                    boxGrid[x, y].MoveDown();
                }
            }
        }

        yield return new WaitForSeconds(0.1f);
        if (OnMoveBoxEnd != null)
        {
            OnMoveBoxEnd();
        }
    }

    private void DrawGrid(int cols, int rows, float cellSize)
    {
        Vector3 pos = transform.position;
        for (int col = 0; col <= cols; col++)
        {
            Gizmos.DrawLine(pos + new Vector3(col * cellSize, 0f, 0f), pos + new Vector3(col * cellSize, rows * cellSize, 0f));
        }
        for (int row = 0; row <= rows; row++)
        {
            Gizmos.DrawLine(pos + new Vector3(0f, row * cellSize, 0f), pos + new Vector3(cols * cellSize, row * cellSize, 0f));
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        DrawGrid(MAX_X, MAX_Y, CellSize);
    }

    /// <summary>
    /// Unlike PushBack, this moves boxes one after another and then spawns the next wave.
    /// </summary>
    public void PushBackEnemy()
    {
        StartCoroutine(PushEnemyRoutine());
    }

    public void PushBack(int row)
    {
        StartCoroutine(PushBackRoutine(row));
    }

    /// <summary>
    /// Starts MoveUp(rows) on every box, top row first, without waiting for any of them, so the
    /// routine ends before the boxes finish moving.
    /// </summary>
    IEnumerator PushBackRoutine(int rows)
    {
        blastParticle.Play();
        yield return new WaitForSeconds(blastParticle.main.duration * 0.2f);
        for (int y = MAX_Y - 1; y >= 0; y--)
        {
            Debug.Log("@");
            for (int x = 0; x < MAX_X; x++)
            {
                if (boxGrid[x, y] != null)
                {
                    Debug.LogWarning("END PUSH : " + Time.time);
                    StartCoroutine(boxGrid[x, y].MoveUp(rows));
                }
            }
        }

        yield return null;
        Debug.LogWarning("&&&END PUSH : " + Time.time);
    }
    /// <summary>
    /// Waits for each box's MoveUp(MAX_Y) in turn, top row first. After 0.1s it spawns the next
    /// wave.
    /// </summary>
    IEnumerator PushEnemyRoutine()
    {
        for (int y = MAX_Y - 1; y >= 0; y--)
        {
            Debug.Log("@");
            for (int x = 0; x < MAX_X; x++)
            {
                if (boxGrid[x, y] != null)
                {
                    yield return StartCoroutine(boxGrid[x, y].MoveUp(MAX_Y));
                }
            }
        }

        yield return new WaitForSeconds(0.1f);
        // The pre-increment stores the new wave before SpawnWave runs, and that call also consumes
        // a freeze turn.
        SpawnWave(++currentWave);
    }

    /// <summary>
    /// Returns the lowest row from 1 upward that holds any box. Row 0 is skipped, and a grid with
    /// no boxes above it yields MAX_Y (10).
    /// </summary>
    public int GetBelowestBoxY()
    {
        for (int y = 1; y < MAX_Y; y++)
        {
            for (int x = 0; x < MAX_X; x++)
            {
                if (boxGrid[x, y] != null)
                {
                    return y;
                }
            }
        }

        return MAX_Y;
    }

    public float GetRowY(int row)
    {
        // Example: with the grid at y = -4, row 3 lies at -1.
        return transform.position.y + row * CellSize;
    }

    public List<SaveBox> GetBoxList()
    {
        boxList.Clear();
        // Column by column: entry x * MAX_Y + y, so cell (2, 5) is index 25, with 60 entries in
        // all.
        for (int x = 0; x < MAX_X; x++)
        {
            for (int y = 0; y < MAX_Y; y++)
            {
                SaveBox data = new SaveBox();
                if (boxGrid[x, y] != null)
                {
                    Debug.LogWarning("SaveBox: " + boxGrid[x, y].BoxType);

                    BoxType type = boxGrid[x, y].BoxType;
                    data.Type = type;
                    // Only enemies store health, bar colour and spawn wave, and only lasers store
                    // orientation; other types keep just their type.
                    if (type == BoxType.Enemy)
                    {
                        EnemyBox enemy = boxGrid[x, y] as EnemyBox;
                        data.CurrentHealth = enemy.Health;
                        data.HealthMax = enemy.HealthMax;
                        data.AppearWave = enemy.AppearWave;
                        data.CurrentHealthBarColor = enemy.GetHealthBarColor();
                    }
                    else if (type == BoxType.Laser)
                    {
                        LaserBox laser = boxGrid[x, y] as LaserBox;
                        data.lazeHorizontal = laser.isHorizontal;
                    }
                }
                else
                {
                    data.Type = BoxType.None;
                }
                boxList.Add(data);
            }

        }

        return boxList;
    }

    /// <summary>
    /// Expects at least MAX_X * MAX_Y entries in GetBoxList's order; fewer throws on indexing. Ice
    /// turns and currentWave are not restored here; each enemy keeps its AppearWave.
    /// </summary>
    public void Load(List<SaveBox> boxList)
    {
        // Old boxes are only deactivated; their cells in boxGrid are not cleared here.
        foreach (var box in boxGrid)
        {
            if (box != null)
                box.gameObject.SetActive(false);
        }

        // The parameter hides the boxList field; the index walks the same x-outer, y-inner order
        // that GetBoxList writes.
        int boxIndex = 0;
        for (int x = 0; x < MAX_X; x++)
        {
            for (int y = 0; y < MAX_Y; y++)
            {
                Box box = null;
                SaveBox data = boxList[boxIndex];
                switch (data.Type)
                {
                    case BoxType.Enemy:
                        box = EnemeyBoxFactory.Instance.Create(this, x, y);

                        EnemyBox enemy = (EnemyBox)box;
                        enemy.SetHealth(data.CurrentHealth, data.HealthMax, data.CurrentHealthBarColor);
                        enemy.AppearWave = data.AppearWave;
                        // Recovers the spawn multiplier from saved max health: 10 with AppearWave
                        // 4 gives 10 / 5 = 2, the value SpawnWave passed for the graphic.
                        int value = data.HealthMax / (data.AppearWave + 1);
                        enemy.SetGraphic(waveConfig.GetEnemyGraphic(data.AppearWave, value));
                        break;
                    case BoxType.Coin:
                        box = CoinBoxFactory.Instance.Create(this, x, y);
                        break;
                    case BoxType.Bullet:
                        box = BulletBoxFactory.Instance.Create(this, x, y);
                        break;
                    case BoxType.ChangeDirection:
                        box = ChangeDirectionBoxFactory.Instance.Create(this, x, y);
                        break;
                    case BoxType.Laser:
                        box = LaserBoxFactory.Instance.Create(this, x, y);
                        LaserBox laser = box as LaserBox;
                        laser.SetHorizontal(data.lazeHorizontal);
                        break;
                    case BoxType.Boom:
                        box = BoomBoxFactory.Instance.Create(this, x, y);
                        break;
                    case BoxType.None:
                        break;
                    default:
                        throw new Exception("Box type not exist");
                }

                if (box != null && OnCollsionBoxWithBullet != null)
                {
                    box.OnBoxCollsionWithBullet += OnCollsionBoxWithBullet;
                }

                boxIndex++;
            }


        }
    }

    /// <summary>
    /// Shows the counter at once, but the boxes freeze only after IceRoutine's delay.
    /// </summary>
    public void MakeIce(int turn)
    {
        iceParticle.Play();
        iceTurn = turn;
        IceImage.SetActive(true);
        iceTurnText.text = turn.ToString();
        StartCoroutine(IceRoutine());
    }

    IEnumerator IceRoutine()
    {
        iceParticle.Play();
        // Boxes freeze at 70% of the effect's duration; only boxes present at that moment are
        // frozen.
        yield return new WaitForSeconds(iceParticle.main.duration * 0.7f);
        for (int x = 0; x < MAX_X; x++)
        {
            for (int y = 0; y < MAX_Y; y++)
            {
                if (boxGrid[x, y] != null)
                {
                    boxGrid[x, y].MakeIce();
                }
            }
        }
    }

    /// <summary>
    /// SpawnWave calls this before creating the new row, so only existing boxes are unfrozen; the
    /// ice image hides a second later.
    /// </summary>
    private void ClearIce()
    {
        iceTurn = 0;
        iceTurnText.text = iceTurn.ToString();
        StartCoroutine(IceInactiveRoutine());
        for (int x = 0; x < MAX_X; x++)
        {
            for (int y = 0; y < MAX_Y; y++)
            {
                if (boxGrid[x, y] != null)
                {
                    boxGrid[x, y].ClearIce();
                }
            }
        }

    }
    IEnumerator IceInactiveRoutine()
    {
        yield return new WaitForSeconds(1.0f);
        IceImage.SetActive(false);
    }
}
