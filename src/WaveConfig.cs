/*
 * A ScriptableObject that decides what each new grid row holds for a wave and which enemy sprite
 * to show. Special boxes follow Appear schedules: Reset seeds each appearIndex, and CheckAppear
 * fires when the wave reaches it and pushes it forward. Calls should therefore come with rising
 * wave numbers. GetBoxTypeRow first places enemies in empty slots, then may overwrite any slot
 * with special boxes and usually a bullet box.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "WaveSpriteConfig", menuName = "Oblatra/WaveSpriteConfig", order = -1)]
public class WaveConfig : ScriptableObject
{
    [Serializable]
    public class RateItem
    {
        public BoxType type;
        public int rate;
        [HideInInspector]
        public int startIndex;
    }

    public List<Sprite> enemySprites;
    public List<Sprite> x3EnemySprites;
    public Appear boomAppear;
    public Appear laserAppear;
    public Appear changeDiretionAppear;
    public Appear coinAppear;
    public Appear x3Enemy;

    /// <summary>
    /// Number of consecutive waves that share one enemy sprite; see GetSpriteWithWave.
    /// </summary>
    public int DistanceChangeSprite = 5;

    /// <summary>
    /// With isLoad false, schedules are seeded from zero. With isLoad true, they are offset from
    /// the given wave so a loaded game schedules ahead of it.
    /// </summary>
    public void Reset(int wave, bool isLoad)
    {
        if(isLoad == false)
        {
            boomAppear.appearIndex = UnityEngine.Random.Range(boomAppear.randomMin, boomAppear.randomMax);
            laserAppear.appearIndex = UnityEngine.Random.Range(laserAppear.randomMin, laserAppear.randomMax);
            changeDiretionAppear.appearIndex = UnityEngine.Random.Range(changeDiretionAppear.randomMin, changeDiretionAppear.randomMax);
            coinAppear.appearIndex = UnityEngine.Random.Range(coinAppear.randomMin, coinAppear.randomMax);
            // On a fresh start, x3 enemies first appear between waves 40 and 59, ignoring their
            // own randomMin and randomMax.
            x3Enemy.appearIndex = UnityEngine.Random.Range(40, 60);
            Debug.LogWarning("x2Enemy: " + x3Enemy.appearIndex);
        }
        else
        {
            boomAppear.appearIndex = wave + UnityEngine.Random.Range(boomAppear.randomMin, boomAppear.randomMax);
            laserAppear.appearIndex = wave + UnityEngine.Random.Range(laserAppear.randomMin, laserAppear.randomMax);
            changeDiretionAppear.appearIndex = wave + UnityEngine.Random.Range(changeDiretionAppear.randomMin, changeDiretionAppear.randomMax);
            coinAppear.appearIndex = wave + UnityEngine.Random.Range(coinAppear.randomMin, coinAppear.randomMax);
            // This raises only the x3 base: loading at wave 20 with defaults places x3 at wave 55
            // to 59.
            if(wave < 50)
            {
                wave = 50;
            }
            x3Enemy.appearIndex = wave + UnityEngine.Random.Range(x3Enemy.randomMin, x3Enemy.randomMax);
            Debug.LogWarning("@@@@@@x2Enemy: " + x3Enemy.appearIndex);
        }
    }


    public BoxTypeWrapper[] GetBoxTypeRow(int number, int wave)
    {
        // Every slot gets a parameterless wrapper so later checks never meet null; its boxType is
        // the enum's default value.
        BoxTypeWrapper[] boxs = new BoxTypeWrapper[Grid.MAX_X];
        for (int i = 0; i < Grid.MAX_X; i++)
        {
            boxs[i] = new BoxTypeWrapper();
        }

        int minRandom = 2;
        int maxRandom = 5;

        // Enemy count is 2 to 5 up to wave 50 and 3 to 6 after it; the +1 makes the upper bound
        // inclusive.
        if (wave <= 50)
        {
            minRandom = 2;
            maxRandom = 5;            
        }
        else if (wave > 50)
        {
            minRandom = 3;
            maxRandom = 6;
        }        

        int RandomEnemyNumber = UnityEngine.Random.Range(minRandom, maxRandom + 1);


        Debug.LogWarning("EnemyRandomNumber: " + RandomEnemyNumber);

        // Enemies only fill empty slots, so they never replace one another.
        for (int i = 0; i < RandomEnemyNumber && i < boxs.Length; i++)
        {
            InsertToNoneBox(ref boxs, new BoxTypeWrapper(BoxType.Enemy, GetXHealth(wave)));     
        }



        // Each special box overwrites a random slot, possibly an enemy or an earlier special box.
        // Its schedule advances whenever the check matches, even if the box is later overwritten.
        if( CheckAppear(boomAppear, wave))
        {
            InsertToOverlapBox(ref boxs, new BoxTypeWrapper(BoxType.Boom));
        }
        if (CheckAppear(changeDiretionAppear, wave))
        {
            InsertToOverlapBox(ref boxs, new BoxTypeWrapper(BoxType.ChangeDirection));
        }
        if (CheckAppear(laserAppear, wave))
        {
            InsertToOverlapBox(ref boxs, new BoxTypeWrapper(BoxType.Laser));
        }
        
        if(CheckAppear(coinAppear, wave))
        {
            InsertToOverlapBox(ref boxs, new BoxTypeWrapper(BoxType.Coin));
        }

        // No bullet box for waves 151 to 159, or on about half of the waves ending in 9.
        var randomBul = true;
        if(wave > 150 && wave < 160)
        {
            randomBul = false;
        }
        else if (wave % 10 == 9 && RandomBool())
        {
            randomBul = false;
        }
        if (randomBul)
        {
            InsertToOverlapBox(ref boxs, new BoxTypeWrapper(BoxType.Bullet));
        }

        return boxs;
    }

    /// <summary>
    /// Matches only the exact wave, then moves the index forward by randomMin to randomMax-1 waves,
    /// 5 to 9 with defaults.
    /// </summary>
    public bool CheckAppear(Appear appear, int wave)
    {
        if (wave == appear.appearIndex)
        {
            int add = UnityEngine.Random.Range(appear.randomMin, appear.randomMax);
            appear.appearIndex += add;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Like CheckAppear, but the gap shrinks as waves rise because Random.Range excludes its
    /// maximum: 5 to 9 below wave 80, 4 to 7 up to 99, 2 to 5 up to 129, and 1 to 2 from 130.
    /// </summary>
    public bool CheckAppearX3(Appear appear, int wave)
    {
        if (wave == appear.appearIndex)
        {            
            int minRanndom = 0;
            int maxRandom = 0;
            if(wave < 50)
            {
                minRanndom = 5;
                maxRandom = 10;
            }
            else if(wave >= 50 && wave < 80)
            {
                minRanndom = 5;
                maxRandom = 10;
            }
            else if(wave >= 80 && wave < 100)
            {
                minRanndom = 4;
                maxRandom = 8;
            }
            else if(wave >= 100 && wave < 130)
            {
                minRanndom = 2;
                maxRandom = 6;
            }
            else if(wave >= 130)
            {
                minRanndom = 1;
                maxRandom = 3;
            }

            int add = UnityEngine.Random.Range(minRanndom, maxRandom);
            appear.appearIndex += add;
            return true;
        }

        return false;
    }

    void InsertToNoneBox(ref BoxTypeWrapper[] boxs, BoxTypeWrapper type)
    {
        // Collecting the empty indexes makes the pick uniform among them.
        List<int> nonBoxIndex = new List<int>();
        for (int i = 0; i < boxs.Length; i++)
        {
            if (boxs[i].boxType == BoxType.None)
            {
                nonBoxIndex.Add(i);
            }
        }

        if (nonBoxIndex.Count == 0)
        {
            return;
        }

        int indexList = UnityEngine.Random.Range(0, nonBoxIndex.Count);
        int index = nonBoxIndex[indexList];
        boxs[index] = type;
    }

    void InsertToOverlapBox(ref BoxTypeWrapper[] boxs, BoxTypeWrapper type)
    {
        // Any slot may be chosen, including occupied ones.
        int index = UnityEngine.Random.Range(0, boxs.Length);
        boxs[index] = type;
    }

    bool RandomBool()
    {
        int randomNumber = UnityEngine.Random.Range(0, 2);
        if(randomNumber == 0)
        {
            return false;
        }
        return true;
    }

    public int GetXHealth(int wave)
    {
        int xhealth = 1;

        // A multiplier of 2 becomes possible once the wave exceeds a threshold drawn anew each
        // call from 10 to 19; after that, 1 and 2 are equally likely.
        List<int> listRandom = new List<int>();
        listRandom.Add(1);
        if(wave > UnityEngine.Random.Range(10, 20))
        {
            listRandom.Add(2);
        }


        int indexList = UnityEngine.Random.Range(0, listRandom.Count);
        xhealth = listRandom[indexList];


        // A scheduled x3 overrides the draw. The first match advances the schedule, so at most one
        // enemy per matching wave gets 3.
        if (CheckAppearX3(x3Enemy, wave))
        {
            xhealth = 3;
        }


        return xhealth;
    }

    public Sprite GetEnemyGraphic(int wave, int xHealth)
    {
        Sprite graphics;
        // x3 sprites cycle by wave modulo 3, so x3EnemySprites needs at least three entries.
        if(xHealth == 3)
        {
            int index = wave % 3;
            graphics = x3EnemySprites[index];
        }
        else
        {
            graphics = GetSpriteWithWave(wave);
        }
        return graphics;
        
    }

    Sprite GetSpriteWithWave(int wave)
    {
        // With the default 5 and four sprites, wave 23 gives 23/5 = 4, then 4 % 4 = 0, the first
        // sprite.
        int index = (wave / DistanceChangeSprite) % enemySprites.Count;
        return enemySprites[index];
    }

}

[Serializable]
public class Appear
{
    /// <summary>
    /// The wave at which the box next appears.
    /// </summary>
    public int appearIndex;
    public int randomMin = 5;
    public int randomMax = 10;
}

public class BoxTypeWrapper
{
    public BoxType boxType;
    /// <summary>
    /// Enemy health multiplier of 1 to 3 from GetXHealth; stays 1 for other boxes.
    /// </summary>
    public int xHealthEnemy = 1;

    public BoxTypeWrapper()
    {

    }
    public BoxTypeWrapper(BoxType type)
    {
        boxType = type;
    }

    public BoxTypeWrapper(BoxType type, int xhealth)
    {
        boxType = type;
        xHealthEnemy = xhealth;
    }
}
