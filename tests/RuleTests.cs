/*
 * Checks the wave rules of WaveConfig, the Grid board and PlayerManager lookups. Each random test
 * seeds UnityEngine.Random first, so the draws it asserts on repeat from run to run. Config builds
 * a WaveConfig with its own sprites and Appear markers. The grid tests start the game through
 * World and lay out a board with World.Board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that the jobs rest on: waves, the grid and the players.</summary>
public class RuleTests
{
    /// <summary>
    /// Gives four plain enemy sprites and three x3 sprites, so the graphic test can read which list
    /// and index was picked from the sprite name; x3Enemy starts at wave 1000, beyond every wave
    /// these tests reach until one sets it.
    /// </summary>
    static WaveConfig Config()
    {
        WaveConfig config = ScriptableObject.CreateInstance<WaveConfig>();
        config.enemySprites = Enumerable.Range(0, 4).Select(i => new Sprite("enemy" + i)).ToList();
        config.x3EnemySprites = Enumerable.Range(0, 3).Select(i => new Sprite("x3enemy" + i)).ToList();
        config.boomAppear = new Appear();
        config.laserAppear = new Appear();
        config.changeDiretionAppear = new Appear();
        config.coinAppear = new Appear();
        config.x3Enemy = new Appear { appearIndex = 1000 };
        return config;
    }

    [Fact]
    public void RowMakeUpFollowsTheWave()
    {
        UnityEngine.Random.InitState(1);
        WaveConfig config = Config();
        config.Reset(0, false);
        // Reset(0, false) redraws the markers: boom falls in 5..9 and x3 in 40..59.
        Assert.InRange(config.boomAppear.appearIndex, 5, 9);
        Assert.InRange(config.x3Enemy.appearIndex, 40, 59);
        for (int wave = 0; wave < 200; wave++)
        {
            // A row is Grid.MAX_X cells wide, which is six.
            BoxTypeWrapper[] row = config.GetBoxTypeRow(Grid.MAX_X, wave);
            Assert.Equal(6, row.Length);
            // Up to wave 50 a row holds at most five enemies and at least two filled cells; after
            // that up to six enemies and at least three filled cells.
            Assert.InRange(row.Count(b => b.boxType == BoxType.Enemy), 0, wave <= 50 ? 5 : 6);
            Assert.True(row.Count(b => b.boxType != BoxType.None) >= (wave <= 50 ? 2 : 3));
            bool bullet = row.Any(b => b.boxType == BoxType.Bullet);
            // Waves 151 to 159 give no bullet, and every other wave not ending in 9 gives one;
            // waves ending in 9 are left unchecked.
            if (wave > 150 && wave < 160) Assert.False(bullet);
            else if (wave % 10 != 9) Assert.True(bullet);
        }
        // Reset(10, true) moves the windows up, to 15..19 for boom and 55..59 for x3.
        config.Reset(10, true);
        Assert.InRange(config.boomAppear.appearIndex, 15, 19);
        Assert.InRange(config.x3Enemy.appearIndex, 55, 59);
    }

    [Fact]
    public void AppearMatchesOnlyItsWaveThenMovesOn()
    {
        UnityEngine.Random.InitState(2);
        WaveConfig config = Config();
        Appear appear = new Appear { appearIndex = 5 };
        // A marker fires only on its own wave, then jumps 5 to 9 waves ahead (here from 5 to
        // 10..14); a wave that misses leaves it where it is.
        Assert.False(config.CheckAppear(appear, 4));
        Assert.True(config.CheckAppear(appear, 5));
        Assert.InRange(appear.appearIndex, 10, 14);
        int next = appear.appearIndex;
        Assert.False(config.CheckAppear(appear, next + 1));
        Assert.Equal(next, appear.appearIndex);
    }

    [Theory]
    [InlineData(10, 5, 9)]
    [InlineData(60, 5, 9)]
    [InlineData(90, 4, 7)]
    [InlineData(110, 2, 5)]
    [InlineData(140, 1, 2)]
    public void X3GapsShrinkAsWavesRise(int wave, int min, int max)
    {
        WaveConfig config = Config();
        // Twenty seeds test the whole gap range; for example, at wave 90 the next x3 wave lands on
        // 94..97.
        for (int seed = 0; seed < 20; seed++)
        {
            UnityEngine.Random.InitState(seed);
            Appear appear = new Appear { appearIndex = wave };
            Assert.True(config.CheckAppearX3(appear, wave));
            Assert.InRange(appear.appearIndex - wave, min, max);
        }
    }

    [Fact]
    public void HealthMultiplierAndGraphicsByWave()
    {
        UnityEngine.Random.InitState(3);
        WaveConfig config = Config();
        // Wave 10 always gives a health multiplier of 1, while forty draws at wave 30 give both 1
        // and 2.
        Assert.All(Enumerable.Range(0, 20), i => Assert.Equal(1, config.GetXHealth(10)));
        HashSet<int> late = new HashSet<int>(Enumerable.Range(0, 40).Select(i => config.GetXHealth(30)));
        Assert.Equal(new HashSet<int> { 1, 2 }, late);
        config.x3Enemy.appearIndex = 45;
        // On the x3 wave the first call gives 3, and the second call on that same wave does not.
        Assert.Equal(3, config.GetXHealth(45));
        Assert.NotEqual(3, config.GetXHealth(45));

        // The name shows which sprite list and which index the wave and health values select.
        Assert.Equal("x3enemy1", config.GetEnemyGraphic(4, 3).name);
        Assert.Equal("enemy0", config.GetEnemyGraphic(23, 1).name);
        Assert.Equal("enemy1", config.GetEnemyGraphic(5, 2).name);
    }

    [Fact]
    public void IceHoldsTheRowsForItsTurns()
    {
        World.Start();
        World.Board((1, 4, BoxType.Enemy, 5));
        Grid grid = Grid.Instance;
        // Ice lasts three turns: the first two spawns only count iceTurn down to 2 and then 1 and
        // keep currentWave, and the third melts the ice and moves on to the next wave.
        grid.MakeIce(3);
        int turnEnds = 0;
        grid.OnMoveBoxEnd += () => turnEnds++;
        Host.Wait(0.5f);
        Assert.True(grid.boxGrid[1, 4].Ice.activeSelf);
        int wave = grid.currentWave;
        foreach (int left in new[] { 2, 1 })
        {
            grid.SpawnWave(wave + 1);
            Assert.Equal(left, grid.iceTurn);
            Assert.True(grid.IsIceing);
            Assert.Equal(wave, grid.currentWave);
        }
        grid.SpawnWave(wave + 1);
        Assert.False(grid.IsIceing);
        Assert.False(grid.boxGrid[1, 4].Ice.activeSelf);
        Assert.Equal(wave + 1, grid.currentWave);
        // After the thaw the enemy from row 4 is in row 3, and OnMoveBoxEnd has fired once for
        // each of the three turns.
        Host.Wait(1);
        Assert.NotNull(grid.boxGrid[1, 3]);
        Assert.Equal(3, turnEnds);
    }

    [Fact]
    public void GridListsCellsColumnByColumnAndFindsTheLowestRow()
    {
        World.Start();
        Grid grid = Grid.Instance;
        World.Board();
        Assert.Equal(Grid.MAX_Y, grid.GetBelowestBoxY());
        // GetBoxList goes column by column, so cell (x, y) sits at x * 10 + y: (2, 3) is 23 and
        // (4, 7) is 47.
        World.Board((2, 3, BoxType.Coin, 0), (1, 0, BoxType.Bullet, 0), (4, 7, BoxType.Enemy, 5));
        List<SaveBox> list = grid.GetBoxList();
        Assert.Equal(60, list.Count);
        Assert.Equal(BoxType.Coin, list[23].Type);
        Assert.Equal(BoxType.Enemy, list[47].Type);
        Assert.Equal(3, grid.GetBelowestBoxY());
        Assert.Equal(-1f, grid.GetRowY(3));
    }

    [Fact]
    public void PlayerInfoIsFoundByTypeOrRefused()
    {
        // A player type in the list returns that same PlayerInfo; a type that is not listed
        // throws.
        PlayerManager manager = ScriptableObject.CreateInstance<PlayerManager>();
        PlayerInfo info = ScriptableObject.CreateInstance<PlayerInfo>();
        info.playerAttribute = new PlayerAttribute { playerType = PlayerType.Hacker };
        manager.playerList = new List<PlayerInfo> { info };
        Assert.Same(info, manager.GetPlayerInfo(PlayerType.Hacker));
        Assert.Throws<Exception>(() => manager.GetPlayerInfo(PlayerType.Cowboy));
    }
}
