/*
 * Plays whole GamePlay turns through the host. World.Start builds or restores a game, World.Board
 * lays out boxes at grid cells, Host.Shoot fires at an angle in degrees, and World.Press taps a
 * button by name. World.Until waits on a condition with a time bound, and World.Set and World.Get
 * reach private fields. The facts cover the tutorial, volleys, damage and kills, pickups, laser
 * and bomb reach, direction boxes, recall, game speed, the shield and the special skills. They
 * also cover losing and continuing, save and resume, pause, and sound.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The GamePlay jobs, played through the host's scene and commands.</summary>
public class GameTests
{
    [Fact]
    public void NewGameSpawnsFirstRowAndShowsTutorialOnFirstRunOnly()
    {
        // A first start must place the player at x 0, fill a row at MAX_Y - 2 and show the
        // tutorial. The three step buttons then walk through the tutorial and close it.
        GameController game = World.Start();
        Assert.Equal(0f, game.player.transform.position.x, 3);
        Assert.Contains(Enumerable.Range(0, Grid.MAX_X), x => Grid.Instance.boxGrid[x, Grid.MAX_Y - 2] != null);
        Assert.True(game.tutorialDialog.gameObject.activeSelf);
        World.Press("TutorialStep1");
        Assert.True(game.tutorialDialog.buttons[1].gameObject.activeSelf);
        World.Press("TutorialStep2");
        World.Press("TutorialStep3");
        Assert.False(game.tutorialDialog.gameObject.activeSelf);

        // A second start with arguments 1 and true must not show the tutorial again.
        game = World.Start(1, true);
        Assert.False(game.tutorialDialog.gameObject.activeSelf);
    }

    [Fact]
    public void ShotFiresAVolleyOfThePlayersBulletCount()
    {
        GameController game = World.Start();
        // On an empty board, a straight-up shot must spawn exactly CurrentBulletNumber bullets.
        // The test expects five ShootEffect entries and play to have left the player's turn.
        World.Board();
        Host.Shoot(90);
        World.Until(() => !game.player.isSpawning, 2);
        Assert.Equal(game.player.CurrentBulletNumber, World.Bullets().Count);
        Assert.Equal(5, World.Count("ShootEffect"));
        Assert.False(game.IsPlayerTurn);
    }

    [Fact]
    public void EnemyLosesHealthAndDiesWithPraiseAtFourKills()
    {
        GameController game = World.Start();
        // An enemy with health 3 straight above the shot must first drop to 2, then be
        // deactivated, with its grid cell cleared and a death particle showing kill number "1".
        World.Board((3, 8, BoxType.Enemy, 3));
        EnemyBox enemy = (EnemyBox)Grid.Instance.boxGrid[3, 8];
        Host.Shoot(90);
        World.Until(() => enemy.Health == 2, 2);
        World.Until(() => !enemy.gameObject.activeSelf, 2);
        Assert.Null(Grid.Instance.boxGrid[3, 8]);
        Assert.Contains(EnemyDeadParticleFactory.Instance.GetAllActive(), p => p.GetComponent<EnemyDeadParticle>().killNumberText.text == "1");

        game = World.Start();
        // Four enemies with health 1 sit in column 3, rows 2 to 5, all on a vertical shot's path.
        // Killing all four in one turn must raise the good or cool praise and count 4 kills.
        World.Board((3, 2, BoxType.Enemy, 1), (3, 3, BoxType.Enemy, 1), (3, 4, BoxType.Enemy, 1), (3, 5, BoxType.Enemy, 1));
        Host.Shoot(90);
        World.Until(() => GreatText.Instance.good.activeSelf || GreatText.Instance.cool.activeSelf, 3);
        Assert.Equal(4, game.KilledEnemyNumberTurn);
    }

    [Fact]
    public void CoinAndBulletBoxesAreCollected()
    {
        GameController game = World.Start();
        // A coin box and a bullet box are placed in the shot's column. The test expects both to be
        // collected: one coin gained and the bullet count at 6.
        World.Board((3, 3, BoxType.Coin, 0), (3, 6, BoxType.Bullet, 0));
        Host.Shoot(90);
        World.Until(() => GameInfo.MCoin.Value == 1 && game.player.CurrentBulletNumber == 6, 3);
        Assert.Equal(1, game.earnedGold);
    }

    /// <summary>
    /// Each row gives the special box type and the cells of two enemies with health 5. For the
    /// laser at (3,2), the enemies are on the same row at (0,2) and (5,2). For the bomb, the
    /// enemies are diagonal neighbours at (2,3) and (4,1). Both enemies must lose health within 2
    /// s.
    /// </summary>
    [Theory]
    [InlineData(BoxType.Laser, 0, 2, 5, 2)]
    [InlineData(BoxType.Boom, 2, 3, 4, 1)]
    public void LaserAndBombDamageTheBoxesTheyReach(BoxType type, int x1, int y1, int x2, int y2)
    {
        World.Start();
        World.Board((3, 2, type, 0), (x1, y1, BoxType.Enemy, 5), (x2, y2, BoxType.Enemy, 5));
        EnemyBox a = (EnemyBox)Grid.Instance.boxGrid[x1, y1], b = (EnemyBox)Grid.Instance.boxGrid[x2, y2];
        Host.Shoot(90);
        World.Until(() => a.Health < 5 && b.Health < 5, 2);
    }

    [Fact]
    public void DirectionBoxTurnsABulletAtTheSameSpeed()
    {
        GameController game = World.Start();
        World.Board((3, 2, BoxType.ChangeDirection, 0));
        Host.Shoot(90);
        // As soon as any bullet has sideways velocity the direction box has acted, and every
        // bullet must still move at BulletSpeed to two places.
        World.Until(() => World.Bullets().Exists(b => Math.Abs(b.CurrentVelocity.x) > 0.01f), 1);
        Assert.All(World.Bullets(), b => Assert.Equal(game.player.BulletSpeed, b.CurrentVelocity.magnitude, 2));
    }

    [Fact]
    public void EndlessWallBouncesPulseTheRecallButton()
    {
        GameController game = World.Start();
        World.Board();
        // A 2° shot is nearly horizontal, so the bullets keep bouncing between the side walls. The
        // recall button is expected to pulse above scale 1.01 within 15 s.
        Host.Shoot(2);
        Transform recall = game.callBackButton.transform;
        World.Until(() => recall.localScale.x > 1.01f, 15);
    }

    [Fact]
    public void TurnEndsWhenTheLastBulletIsBack()
    {
        GameController game = World.Start();
        World.Board();
        float firstX = float.NaN;
        // The handler keeps only the x of the first bullet to come back. After the turn, the
        // player must stand at that x.
        game.bottomCheckBulletBack.OnBulletBack += b => firstX = float.IsNaN(firstX) ? b.transform.position.x : firstX;
        Host.Shoot(60);
        World.Until(() => !float.IsNaN(firstX), 5);
        World.Until(() => game.IsPlayerTurn, 5);
        Host.Wait(1);
        Assert.Equal(firstX, game.player.transform.position.x, 2);
        // After one finished turn, the score must be 2, a new row must appear at MAX_Y - 2, and
        // the continue-save flag must be set with a saved score of 2.
        Assert.Equal(2, game.Score);
        Assert.Contains(Enumerable.Range(0, Grid.MAX_X), x => Grid.Instance.boxGrid[x, Grid.MAX_Y - 2] != null);
        Assert.True(GameInfo.MContinueSaveGame.Value);
        Assert.Equal(2, GameInfo.MSaveGame.Value.Score);
    }

    [Fact]
    public void RecallEndsTheTurnAtOnce()
    {
        GameController game = World.Start();
        World.Board();
        Host.Shoot(60);
        Host.Wait(0.25f);
        // A recall 0.25 s into the volley must clear all bullets and give the turn back within 0.8
        // s, and spawning must have stopped.
        World.Press("CallBackButton");
        World.Until(() => World.Bullets().Count == 0 && game.IsPlayerTurn, 0.8f);
        Assert.Equal(2, game.Score);
        Assert.False(game.player.isSpawning);

        // A recall stops the special gun's volley too.
        GameInfo.MCoin.Value = 100;
        // Skill two is bought with the 100 coins before the second shot. The extra wait shows that
        // no bullet of the special volley appears after the recall. The score reaches 3 and the
        // skill is switched off.
        World.Press("SkillTwoButton");
        Host.Shoot(60);
        Host.Wait(0.25f);
        World.Press("CallBackButton");
        World.Until(() => World.Bullets().Count == 0 && game.IsPlayerTurn, 0.8f);
        Host.Wait(1);
        Assert.Empty(World.Bullets());
        Assert.Equal(3, game.Score);
        Assert.False(game.player.IsUsingSpecialSkill);
    }

    [Fact]
    public void SpeedCyclesOneTwoThreeOne()
    {
        GameController game = World.Start();
        // Each press moves the speed 1 → 2 → 3 → 1, and both timeScale and the "x" label follow.
        foreach (int speed in new[] { 2, 3, 1 })
        {
            World.Press("SpeedButton");
            Assert.Equal(speed, Time.timeScale);
            Assert.Equal("x" + speed, game.speedButton.GetComponentInChildren<Text>().text);
        }
    }

    [Fact]
    public void ShieldIsBoughtWhenChargedReflectsAndGoesBack()
    {
        GameController game = World.Start();
        World.Board();
        // With no coins the player is told so. With 100 coins the press still costs nothing until
        // the private currentWave is set to 10.
        World.Press("SkillOneButton");
        Assert.Equal("Not enough money!", game.playerSayText.GetComponentInChildren<Text>().text);
        GameInfo.MCoin.Value = 100;
        World.Press("SkillOneButton");
        Assert.Equal(100, GameInfo.MCoin.Value);

        World.Set(game.skillOne, "currentWave", 10);
        // This press charges 10 coins (100 → 90), raises the next price to 15, and moves the
        // shield to the height of row 5.
        World.Press("SkillOneButton");
        Assert.Equal(90, GameInfo.MCoin.Value);
        Assert.Equal(15, game.skillOneCoin);
        World.Until(() => game.skillOne.IsUsing, 1);
        Assert.Equal(Grid.Instance.GetRowY(5), game.skillOne.transform.position.y, 3);

        Host.Shoot(90);
        Text countdown = World.Get<Text>(game.skillOne, "coolDownText");
        // After a shot the cooldown text must count down to "9". The shield must later sink below
        // y -6.99 and stop being in use.
        World.Until(() => countdown.text == "9", 3);
        World.Until(() => game.skillOne.transform.position.y < -6.99f && !game.skillOne.IsUsing, 12);
    }

    /// <summary>
    /// Each row gives a player type, the bullets its special volley should fire, and each bullet's
    /// damage.
    /// </summary>
    [Theory]
    [InlineData(PlayerType.Cowboy, 15, 1)]
    [InlineData(PlayerType.Hunter, 8, 1)]
    [InlineData(PlayerType.ScaryGirl, 5, 2)]
    [InlineData(PlayerType.SungTrau, 3, 100000)]
    [InlineData(PlayerType.IceGirl, 8, 1)]
    [InlineData(PlayerType.IceKing, 8, 1)]
    public void SpecialSkillArmsThePlayersGun(PlayerType type, int bullets, int damage)
    {
        // Saved preferences are cleared so that the chosen player type is the only setting that
        // carries into the start.
        PlayerPrefs.DeleteAll();
        GameInfo.MCurrentPlayer.Value = type;
        GameController game = World.Start(1, true);
        World.Board((0, 5, BoxType.Enemy, 50));
        GameInfo.MCoin.Value = 100;
        World.Press("SkillTwoButton");
        Assert.True(game.player.IsUsingSpecialSkill);
        // The skill costs 5 coins and raises the next price to 8. Only the Hunter shows its top
        // gun.
        Assert.Equal(95, GameInfo.MCoin.Value);
        Assert.Equal(8, game.skillTwoCoin);
        Assert.Equal(type == PlayerType.Hunter, game.player.topGun.activeSelf);
        // IceGirl must set iceTurn to 2 and IceKing to 3. For every other type, Math.Max turns any
        // value of -1 or below into -1, so the check requires iceTurn ≤ -1.
        Assert.Equal(type == PlayerType.IceGirl ? 2 : type == PlayerType.IceKing ? 3 : -1, Math.Max(-1, Grid.Instance.iceTurn));
        // A second press while the skill is active must not charge again.
        World.Press("SkillTwoButton");
        Assert.Equal(95, GameInfo.MCoin.Value);
        Host.Wait(0.5f);
        // This takes the first non-null box in grid order as the lone enemy. It must still be on
        // row 5 after half a second, except for SungTrau, whose skill leaves it on row 7.
        Assert.Equal(type == PlayerType.SungTrau ? 7 : 5, ((EnemyBox)Array.Find(Grid.Instance.boxGrid.Cast<Box>().ToArray(), b => b != null)).y);

        Host.Shoot(80);
        World.Until(() => !game.player.isSpawning, 2);
        // Every bullet of the volley must carry the row's damage, and the skill must be switched
        // off once the turn comes back.
        Assert.Equal(bullets, World.Bullets().Count);
        Assert.All(World.Bullets(), b => Assert.Equal(damage, b.Damage));
        World.Until(() => game.IsPlayerTurn, 10);
        Assert.False(game.player.IsUsingSpecialSkill);
    }

    /// <summary>An enemy on row 1 moves down to row 0 when the turn ends.</summary>
    static void LoseGame(GameController game)
    {
        // An enemy with health 9 on row 1 survives a quickly recalled turn, and the game must then
        // pause. The extra second of waiting is there so the dialog can appear.
        World.Board((2, 1, BoxType.Enemy, 9), (4, 6, BoxType.Enemy, 9));
        Host.Shoot(60);
        Host.Wait(0.2f);
        World.Press("CallBackButton");
        World.Until(() => game.isPause, 2);
        Host.Wait(1);
    }

    [Fact]
    public void GameOverContinuesOnceByTheRewardedVideo()
    {
        GameController game = World.Start();
        LoseGame(game);
        // The first loss shows the continue dialog and clears the continue-save flag. Continuing
        // hides the dialog, unpauses the game, reaches score 3 and leaves the lowest box row at
        // MAX_Y - 2.
        Assert.True(game.continueDialog.gameObject.activeSelf);
        Assert.False(GameInfo.MContinueSaveGame.Value);
        World.Press("ContinueButton");
        Assert.False(game.continueDialog.gameObject.activeSelf);
        Assert.False(game.isPause);
        World.Until(() => game.Score == 3, 3);
        Assert.Equal(Grid.MAX_Y - 2, Grid.Instance.GetBelowestBoxY());

        // A second loss in the same game must go to the total dialog instead of offering another
        // continue.
        LoseGame(game);
        Assert.True(game.totalDialog.gameObject.activeSelf);
    }

    [Fact]
    public void TotalDialogShowsBestGivesRewardRanksAndRestarts()
    {
        GameController game = World.Start();
        // With firstContinue already true, the loss must go straight to the total dialog, showing
        // a best of 2.
        game.firstContinue = true;
        LoseGame(game);
        Assert.Equal("BEST:2", game.totalDialog.bestText.text);
        World.Press("RewardButton");
        // The reward gives 5 coins, and the rank button must log the leaderboard line with the
        // best score.
        Assert.Equal(5, GameInfo.MCoin.Value);
        World.Press("RankButton");
        Assert.Contains("leaderboard YOUR_LEADERBOARD_ID: best 2", World.Log.ToString());

        // A restart replaces the GameController, and the new game must reach its first player turn
        // with score 1.
        World.Press("TotalRestartButton");
        Host.Frames(1);
        Assert.NotSame(game, GameController.Instance);
        World.Until(() => GameController.Instance.IsPlayerTurn, 3);
        Assert.Equal(1, GameController.Instance.Score);
    }

    /// <summary>
    /// Joins every grid cell (type, health, maximum, bar colour, sprite, and for lasers the
    /// orientation and Direction rotation) with the player's and game's state and the background.
    /// Two games give the same string only when all of these match.
    /// </summary>
    static string Snapshot(GameController game)
    {
        string text = "";
        foreach (Box box in Grid.Instance.boxGrid)
        {
            text += box == null ? "." : box.BoxType + (box is EnemyBox e ? e.Health + "/" + e.HealthMax + e.GetHealthBarColor() + e.Graphic.sprite : "")
                + (box is LaserBox l ? l.isHorizontal + "" + World.Get<Transform>(l, "Direction").rotation.eulerAngles : "") + ";";
        }
        Player p = game.player;
        return text + p.transform.position + p.CurrentBulletNumber + p.playerType + game.Score + "/" + game.CurrentWave + "/" + game.skillOneCoin + "/"
            + game.skillTwoCoin + "/" + Grid.Instance.iceTurn + "/" + RandomBackground.Instance.backgroundIndex + World.Get<SpriteRenderer>(RandomBackground.Instance, "backgroundRender").sprite;
    }

    [Fact]
    public void ResumeBringsTheSavedGameBackTheSame()
    {
        GameController game = World.Start(3);
        World.Board((0, 6, BoxType.Laser, 0), (1, 6, BoxType.Laser, 0), (5, 7, BoxType.Enemy, 40), (4, 5, BoxType.Coin, 0));
        ((LaserBox)Grid.Instance.boxGrid[0, 6]).SetHorizontal(true);
        game.skillOneCoin = 20;
        Grid.Instance.MakeIce(3);
        Host.Shoot(80);
        World.Until(() => game.IsPlayerTurn, 10);
        string saved = Snapshot(game);

        for (int run = 0; run < 2; run++)
        {
            // The game is started twice with different first arguments and true, and both must
            // rebuild exactly the saved state.
            game = World.Start(10 + run, true);
            Assert.Equal(saved, Snapshot(game));
        }
        // The restored game must still play a full turn: it leaves the player's turn, then comes
        // back to it.
        Host.Shoot(80);
        World.Until(() => !game.IsPlayerTurn, 1);
        World.Until(() => game.IsPlayerTurn, 10);
    }

    [Fact]
    public void PauseStopsTimeUntilResumeAndRestartStartsANewGame()
    {
        GameController game = World.Start();
        World.Press("PauseButton");
        // While paused, a second of waiting must not move Time.time, and a PauseDialog tagged
        // Dialog must exist.
        float time = Time.time;
        Host.Wait(1);
        Assert.Equal(time, Time.time);
        Assert.True(game.transform.parent == null && GameObject.FindGameObjectsWithTag("Dialog").Any(d => d.name == "PauseDialog"));
        World.Press("ResumeButton");
        // Resume must put timeScale back to 1.
        Assert.Equal(1, Time.timeScale);

        Host.Wait(0.1f);
        World.Press("PauseButton");
        // Restarting from the pause dialog must also give a new controller whose first turn has
        // score 1.
        World.Press("PauseRestartButton");
        World.Until(() => GameController.Instance != game && GameController.Instance.IsPlayerTurn, 3);
        Assert.Equal(1, GameController.Instance.Score);
    }

    [Fact]
    public void SoundSettingMutesTheMusicAndTheEffects()
    {
        World.Start();
        AudioSource music = BackGroundMusic.Instance.GetComponent<AudioSource>();
        // Turning sound off must mute the music at once, and a click must log no "[sound]" entry.
        // Turning it back on must unmute the music, and the next click must log "[sound] clickHit"
        // exactly once.
        GameInfo.MSound.Value = false;
        Assert.True(music.mute);
        World.Press("SpeedButton");
        Assert.Equal(0, World.Count("[sound]"));
        GameInfo.MSound.Value = true;
        Assert.False(music.mute);
        World.Press("SpeedButton");
        Assert.Equal(1, World.Count("[sound] clickHit"));
    }
}
