/*
 * Runs a turn-based round. Start wires the grid, bottom-checker and button events, then after a
 * short delay either restores a saved game or starts a new one. When bullets return at the bottom
 * they are disabled, and the first one's x position moves the player. Once no bullet is active,
 * the next wave spawns and the per-turn counters reset. When the grid finishes moving boxes, the
 * player gets the turn, scores unless ice is active, and the state is saved; a box reaching the
 * bottom ends the game, with one continue offered.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake; bullets and dialogs reach the controller through it, and the last
    /// instance to wake replaces any earlier one.
    /// </summary>
    public static GameController Instance;
    [Header("Coin Skill")]
    public int skillOneCoin = 10, skillTwoCoin = 5, upSkillOneCoin = 5, upSkillTwoCoin = 3;
    
    /// <summary>
    /// Also used as Time.timeScale; cycles 1, 2, 3 and back to 1.
    /// </summary>
    public int xSpeed = 1;
    public bool isPause = true;

    public int CurrentWave
    {
        get { return grid.currentWave; }
        set { grid.currentWave = value; }
    }

    public int KilledEnemyNumberTurn;

    /// <summary>
    /// The setter raises the stored high score when it is exceeded and notifies OnScoreChange.
    /// LoadGame assigns through this setter, so a restored score also fires the event.
    /// </summary>
    public int Score
    {
        set
        {
            score = value;
            if (score > GameInfo.MHighScore.Value)
            {
                GameInfo.MHighScore.Value = score;
            }
            if (OnScoreChange != null)
            {
                OnScoreChange.Invoke(score);
            }
        }
        get { return score; }
    }

    public TutorialDialog tutorialDialog;
    public WaveConfig waveConfig;
    public GameObject tutorial;
    public bool firstContinue;
    public Button skillOneButton, skillTwoButton;
    public PlayerSayText playerSayText;
    public Text skillOneCoinText, skillTwoCoinText;
    private const int MaxXSpeed = 3;
    public PlayerManager playerManager;
    public TotalDialog totalDialog;
    public ContinueDialog continueDialog;
    private int bulletBackNumber;
    private int score;
    public int earnedGold = 0;
    public bool IsPlayerTurn;
    public System.Action<int> OnScoreChange;
    public BottomCheckCollision bottomChecker;
    public CheckBulletBack bottomCheckBulletBack;
    public Grid grid;
    public Player player;
    public Button speedButton, callBackButton;
    public SkillOne skillOne;
    [SerializeField]
    private Image callBulletImage;
    bool isInfinityWarning = false;
    bool bulletCalling = false;
    int zombieKilled = 0;
    public GameObject RemoveAdsGo;

    void Awake()
    {
        Instance = this;
    }

    IEnumerator Start()
    {
        if (GameInfo.MAdsRemoved.Value)
        {
            Image removeAdsImage = RemoveAdsGo.GetComponent<Image>();
            if (removeAdsImage)
            {
                removeAdsImage.color = new UnityEngine.Color(1, 1, 1, 0.5f);
            }
        }

        if (!GameInfo.MFirstTutorial.Value)
        {
            GameInfo.MFirstTutorial.Value = true;
            Debug.Log("first tutorial");
            tutorialDialog.Show();
        }

        // WaitForSeconds runs on scaled time, so the scale set here decides the real length of the
        // 0.2 second delay below.
        Time.timeScale = 1f;
        grid.OnMoveBoxEnd += Grid_OnMoveBoxEnd;
        grid.OnCollsionBoxWithBullet += Grid_OnCollsionBoxWithBullet;
        bottomCheckBulletBack.OnBulletBack += OnBulletBackBottom;
        bottomChecker.OnBoxCollison += GameOver;

        speedButton.onClick.AddListener(OnSpeedButtonClicked);
        callBackButton.onClick.AddListener(CallBulletBack);
        skillOneButton.onClick.AddListener(OnSkillOneButtonClicked);
        skillTwoButton.onClick.AddListener(OnSkillTwoButtonClicked);


        // This uses the currently selected player; LoadGame may replace it with the saved player
        // type.
        PlayerInfo playerInfo = GetCurrentPlayerInfo();
        player.SetPlayerInfo(playerInfo);

        yield return new WaitForSeconds(.2f);
        StartGame();
    }

    void OnSkillOneButtonClicked()
    {
        GamePlaySound.Instance.PlayOneShot(GamePlaySound.Instance.clickHitClip);
        if (skillOne.IsUsing)
        {
            Say("Using!");
            return;
        }

        // The price is checked first but only charged when MoveAuto reports success. After each
        // paid use the price rises; with the defaults it goes 10, then 15, then 20.
        if (GameInfo.MCoin.Value >= skillOneCoin)
        {
            if (skillOne.MoveAuto())
            {
                GameInfo.MCoin.Value -= skillOneCoin;
                skillOneCoin += upSkillOneCoin;

                int count = ++GameInfo.MUsedSKillOne.Value;
                MGGooglePlayservice.Instance.PostUsedSkillOneNumber(count);
            }
        }
        else
        {
            Say("Not enough money!");
        }
    }

    void OnSkillTwoButtonClicked()
    {
        GamePlaySound.Instance.PlayOneShot(GamePlaySound.Instance.clickHitClip);
        if (player.IsUsingSpecialSkill)
        {
            Say("Used!");
            return;
        }

        // Same pay-on-success rule; with the defaults the price goes 5, then 8, then 11.
        if (GameInfo.MCoin.Value >= skillTwoCoin)
        {
            if (player.UsingSpecialGun())
            {
                GameInfo.MCoin.Value -= skillTwoCoin;
                skillTwoCoin += upSkillTwoCoin;

                int count = ++GameInfo.MUsedSkillTwo.Value;
                MGGooglePlayservice.Instance.PostUsedSkillTwoNumber(count);
            }
        }
        else
        {
            Say("Not enough money!");
        }
    }

    void OnValueDropDownChange(int index)
    {
        PlayerInfo playerInfo = playerManager.playerList[index];
        player.SetPlayerInfo(playerInfo);
    }

    void StartGame()
    {
        xSpeed = 1;
        Time.timeScale = xSpeed;
        speedButton.GetComponentInChildren<Text>().text = "x" + xSpeed;
        // A saved game restores the wave config at the saved wave with the flag true and reloads
        // the grid and player. Otherwise the game starts at wave 0 after the player's entrance
        // animation.
        if (GameInfo.MContinueSaveGame.Value)
        {

            GameSave gs = GameInfo.MSaveGame.Value;
            waveConfig.Reset(gs.CurrentWave, true);
            LoadGame(gs);
        }
        else
        {
            skillOneCoinText.text = skillOneCoin.ToString();
            skillTwoCoinText.text = skillTwoCoin.ToString();
            waveConfig.Reset(0, false);
            StartCoroutine(NewGameRoutine());
        }

        // Counted and posted for both new and resumed games.
        int count = ++GameInfo.MPlayedNumber.Value;
        MGGooglePlayservice.Instance.PostPlayedNumber(count);
    }

    IEnumerator NewGameRoutine()
    {
        yield return null;

        // isPause stays true until the player has slid to x = 0 and the first wave has spawned.
        player.transform.DOMoveX(0f, .5f).SetEase(Ease.InOutSine).OnComplete(() =>
        {
            //FIRST APPEAR
            tutorial.SetActive(true);
            grid.SpawnWave(0);
            OnPlayerAppearDone();
        });
    }

    void OnSpeedButtonClicked()
    {
        GamePlaySound.Instance.PlayOneShot(GamePlaySound.Instance.clickHitClip);

	    xSpeed ++;
        // For example, pressing at x3 makes 4, which exceeds MaxXSpeed and wraps to 1.
        if (xSpeed > MaxXSpeed)
        {
            xSpeed = 1;
        }

        speedButton.GetComponentInChildren<Text>().text = "x" + xSpeed;

        Time.timeScale = xSpeed;
    }

    void Grid_OnCollsionBoxWithBullet(Box box)
    {
        // GetType is compared for exact equality, so only these three concrete box types are
        // handled; any other type reaches the exception.
        Type type = box.GetType();

        if (type == typeof(CoinBox))
        {
            GameInfo.MCoin.Value += 1;
            earnedGold++;
            return;
        }

        if (type == typeof(EnemyBox))
        {
            return;
        }

        if (type == typeof(BulletBox))
        {
            player.AddMoreBullet(1);
            return;
        }

        throw new System.Exception("Not exist box type for this collision");
    }

    public void ZombieKilled()
    {
        // Counts kills within the current turn. Praise plays exactly on the 4th, 8th and 12th
        // kill, and OnFinalBulletBack resets the count.
        zombieKilled++;
        if (zombieKilled == 4)
        {
            if (UnityEngine.Random.value > .5f)
            {
                GreatText.Instance.Play(GreatText.Instance.good);
            }
            else
            {
                GreatText.Instance.Play(GreatText.Instance.cool);
            }
        }

        if (zombieKilled == 8)
        {
            GreatText.Instance.Play(GreatText.Instance.awesome);
        }

        if (zombieKilled == 12)
        {
            GreatText.Instance.Play(GreatText.Instance.divine);
        }
    }

    private void GameOver()
    {
        // Clearing the save flag keeps the next StartGame from resuming a lost game.
        GameInfo.MContinueSaveGame.Value = false;
        isPause = true;
        // firstContinue is set by Continue, so a second game over goes straight to the totals.
        if (firstContinue)
        {
            totalDialog.Show(Score, earnedGold);
        }
        else
        {
            continueDialog.Show();
        }
    }

    private void Grid_OnMoveBoxEnd()
    {
        IsPlayerTurn = true;

        if (!grid.IsIceing)
        {
            // One point per completed grid move, skipped while the grid is iced.
            Score++;
        }

        // The state is saved at every grid move end, so a resumed game starts at the beginning of
        // the player's turn.
        SaveGame();
        Debug.Log("Score: " + Score);
    }

    private void OnBulletBackBottom(Bullet bullet)
    {
        // While CallBulletRoutine runs, it disables the bullets itself and ends the turn, so
        // bottom returns are ignored here.
        if (bulletCalling)
        {
            return;
        }

        // Only the first bullet back in a turn decides where the player moves.
        if (bulletBackNumber == 0)
        {
            Debug.Log(bullet.transform.position + "bullet  pos");
            player.PlayerMoveX(bullet.transform.position.x);
        }

        bulletBackNumber++;
        bullet.DeActive();

        // The turn ends here only when spawning has finished. PlayeShotComplete makes the same
        // empty check without the spawning condition.
        if (BulletFactory.Instance.GetAllActive().Count == 0 && !player.isSpawning)
        {
            OnFinalBulletBack();
        }
    }

    public void PlayeShotComplete()
    {
        if (BulletFactory.Instance.GetAllActive().Count == 0)
        {
            OnFinalBulletBack();
        }
    }

    private void OnFinalBulletBack()
    {
        Debug.LogWarning("OnFinalBulletBack");
        skillOneCoinText.text = skillOneCoin.ToString();
        skillTwoCoinText.text = skillTwoCoin.ToString();
        // The wave is spawned from the score, not from CurrentWave.
        grid.SpawnWave(Score);
        bulletBackNumber = 0;
        player.OnFinalBulletBack();
        KilledEnemyNumberTurn = 0;
        zombieKilled = 0;
    }

    PlayerInfo GetCurrentPlayerInfo()
    {
        return playerManager.GetPlayerInfo(GameInfo.MCurrentPlayer.Value);
    }

    public void OnPlayerAppearDone()
    {
        isPause = false;
    }

    public void CallBulletBack()
    {
        GamePlaySound.Instance.PlayOneShot(GamePlaySound.Instance.clickHitClip);
        if (bulletCalling)
        {
            return;
        }
        StartCoroutine(CallBulletRoutine(.2f));
    }

    IEnumerator CallBulletRoutine(float duration)
    {
        List<GameObject> actives = BulletFactory.Instance.GetAllActive();
        // With no active bullets nothing happens, and bulletCalling is never set.
        if (actives.Count == 0)
        {
            yield break;
        }

        bulletCalling = true;
        player.StopAll();
        skillOne.CallBack();
        IsPlayerTurn = false;
        foreach (var o in actives)
        {
            var bullet = o.GetComponent<Bullet>();
            // Each bullet flies on the BulletCallBack layer and is put back on Bullet before it is
            // disabled, so a reused bullet starts on its normal layer.
            bullet.gameObject.layer = LayerMask.NameToLayer("BulletCallBack");
            Vector2 direction = player.transform.position - bullet.transform.position;
            bullet.Rotate(direction);
            bullet.transform.DOMove(player.transform.position, duration)
                .OnComplete(() =>
                {
                    bullet.gameObject.layer = LayerMask.NameToLayer("Bullet");
                    bullet.DeActive();
                });
        }

        // Waits slightly longer than the tweens (0.25 seconds of scaled time for 0.2) so every
        // deactivation has run before the turn ends.
        yield return new WaitForSeconds(duration + .05f);

        bulletCalling = false;
        OnFinalBulletBack();
    }

    public void BulletInfinityWarning()
    {
        // Repeated warnings are ignored while the pulse runs: 6 yoyo loops of 0.2 seconds, about
        // 1.2 seconds of scaled time, after which the flag clears.
        if (isInfinityWarning)
        {
            return;
        }
        isInfinityWarning = true;
        callBulletImage.DOKill();
        callBulletImage.transform
            .DOScale(1.1f, .2f)
            .SetLoops(6, LoopType.Yoyo).SetEase(Ease.InOutSine)
            .OnComplete(() => isInfinityWarning = false);
    }

    public void Say(string text)
    {
        playerSayText.Show(text);
    }

    void SaveGame()
    {
        // Setting this flag makes the next StartGame take the LoadGame path.
        GameInfo.MContinueSaveGame.Value = true;
        Debug.Log("Save Game");
        GameSave gameSave = new GameSave();
        gameSave.boxList = grid.GetBoxList();

        
        Debug.LogWarning("SaveGame: " + gameSave.boxList.Count);
        for (int i = 0; i < gameSave.boxList.Count; i++)
        {
            Debug.Log(gameSave.boxList[i].Type);
        }

        gameSave.CurrentBullet = player.CurrentBulletNumber;
        gameSave.Score = score;
        gameSave.playerType = player.playerInfo.playerAttribute.playerType;
        gameSave.PlayerPosition = player.transform.position;
        gameSave.BackgroundIndex = RandomBackground.Instance.backgroundIndex;
        gameSave.CurrentWave = CurrentWave;
        gameSave.isSaved = true;
        // Saving firstContinue keeps a resumed game from offering a second continue.
        gameSave.firstContinue = firstContinue;
        gameSave.IceTurn = grid.iceTurn;
        gameSave.skillOneCoin = skillOneCoin;
        gameSave.skillTwoCoin = skillTwoCoin;
        //Save to safe
        GameInfo.MSaveGame.Value = gameSave;
    }

    void LoadGame(GameSave gameSave)
    {
        IsPlayerTurn = true;
        isPause = false;
        firstContinue = gameSave.firstContinue;
        grid.Load(gameSave.boxList);

        //Player
        PlayerInfo info = playerManager.GetPlayerInfo(gameSave.playerType);
        player.SetPlayerInfo(info);
        // The display count is copied from the restored count so the shown bullets match the save.
        player.CurrentBulletNumber = gameSave.CurrentBullet;
        player.ToDisplayBullet = player.CurrentBulletNumber;
        player.transform.position = gameSave.PlayerPosition;
        RandomBackground.Instance.SetBackGround(gameSave.BackgroundIndex);
        CurrentWave = gameSave.CurrentWave;
        Score = gameSave.Score;
        skillOneCoin = gameSave.skillOneCoin;
        skillTwoCoin = gameSave.skillTwoCoin;
        skillOneCoinText.text = skillOneCoin.ToString();
        skillTwoCoinText.text = skillTwoCoin.ToString();
        Debug.Log("Load Save Game Current bullet: " + player.CurrentBulletNumber);
        // Ice is restored only when saved ice turns remain.
        if (gameSave.IceTurn > 0)
        {
            grid.MakeIce(gameSave.IceTurn);
        }
    }

    public void Continue()
    {
        // Marks the single continue as used before pushing enemies back and returning the turn to
        // the player.
        firstContinue = true;
        grid.PushBackEnemy();
        isPause = false;
        IsPlayerTurn = true;
    }

    void ClearBulletBoxEarned()
    {
        // Only bullet boxes whose Collider2D is disabled are hidden; those with an active collider
        // stay.
        GameObject[] bulletBoxes = GameObject.FindGameObjectsWithTag(TAGS.BulletBox);
        foreach (var bulletBox in bulletBoxes)
        {
            if (!bulletBox.GetComponent<Collider2D>().enabled)
            {
                bulletBox.gameObject.SetActive(false);
            }
        }
    }
}
