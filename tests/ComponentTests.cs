/*
 * Checks the game's small components one at a time inside a freshly started GamePlay world. Each
 * fact calls World.Start, builds or fetches a component, and drives simulated time with Host.Wait
 * or Host.Frames. It then asserts on the state the component leaves behind. The areas covered are
 * object pools, hold-to-speed time scaling, clicks on a collider, texts and bars, camera sizing,
 * scene names, movers, and the light and loading animations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's small components, each in the running GamePlay world.</summary>
public class ComponentTests
{
    /// <summary>
    /// A deactivated instance must be handed out again before anything new is made, and a pool with
    /// no free object must grow by exactly one child.
    /// </summary>
    [Fact]
    public void PoolsReuseFreeObjectsAndGrow()
    {
        World.Start();
        BulletFactory bullets = BulletFactory.Instance;
        Bullet a = bullets.GetInstance(), b = bullets.GetInstance();
        Assert.NotSame(a, b);
        a.gameObject.SetActive(false);
        Assert.Same(a, bullets.GetInstance());
        int count = bullets.transform.childCount;
        // Instances are drawn until every existing child of the factory is active, so the next
        // GetInstance has no free object and has to add one.
        while (bullets.GetAllActive().Count < count)
        {
            bullets.GetInstance();
        }
        bullets.GetInstance();
        Assert.Equal(count + 1, bullets.transform.childCount);

        HitEnemyEffect effect = HitEnemyEffectFactory.Instance.GetInstance();
        // A quarter second of game time passes, and by then the hit effect is expected to have
        // switched itself off.
        Host.Wait(0.25f);
        Assert.False(effect.gameObject.activeSelf);

        GameObject prefab = EnemeyBoxFactory.Instance.instacePrefab;
        EnemyBoxEnumFactory enemies = new GameObject("Enemies").AddComponent<EnemyBoxEnumFactory>();
        enemies.enumList = new List<EnemyBoxType> { EnemyBoxType.Normal };
        enemies.prefabList = new List<EnumToPrefab> { new EnumToPrefab { prefab = prefab, StartIntPool = 1 } };
        // One frame lets the enum factory build its pools from enumList and prefabList.
        // StartIntPool = 1 gives a pool of one object, so the first request returns it and the
        // second request grows the list to 2.
        Host.Frames(1);
        List<GameObject> pool = enemies.poolDiction[EnemyBoxType.Normal].poolList;
        Assert.Same(pool[0], enemies.GetInstance(EnemyBoxType.Normal).gameObject);
        enemies.GetInstance(EnemyBoxType.Normal);
        Assert.Equal(2, pool.Count);

        TestEnum mismatched = new GameObject("Mismatched").AddComponent<TestEnum>();
        mismatched.enumList = new List<BoxType> { BoxType.Enemy, BoxType.Coin };
        // Two enums are paired with a single prefab, so the factory is expected to log the
        // mismatch message.
        mismatched.prefabList = new List<EnumToPrefab> { new EnumToPrefab { prefab = prefab } };
        Host.Frames(1);
        Assert.Contains("Need match correct enum to prefab", World.Log.ToString());
    }

    [Fact]
    public void PressDownUpSpeedsTimeWhileHeld()
    {
        World.Start();
        PressDownUp press = new GameObject("Press").AddComponent<PressDownUp>();
        // Holding for 0.5 s must push timeScale above 1.4. Release must drop it to exactly 0.5,
        // and 1.5 s later it must be back at 1.
        press.OnPointerDown(null);
        Host.Wait(0.5f);
        Assert.True(Time.timeScale > 1.4f);
        press.OnPointerUp(null);
        Assert.Equal(0.5f, Time.timeScale);
        Host.Wait(1.5f);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SpeedButtonBoxAnswersAMouseDownOnItsCollider()
    {
        World.Start();
        Host.Execute("scene CoinShop", null);
        GameObject go = new GameObject("SpeedBox", typeof(BoxCollider2D));
        Text text = new GameObject("Speed").AddComponent<Text>();
        SpeedButtonBox box = go.AddComponent<SpeedButtonBox>();
        World.Set(box, "speedNumberText", text);
        int clicks = 0;
        box.OnSpeedButtonClicked += () => clicks++;
        // The mouse is held over the screen point of the world origin, where the box's collider
        // sits, for two frames and then released. Exactly one click event is expected.
        Input.SetMouse(Camera.main.WorldToScreenPoint(Vector3.zero), true);
        Host.Frames(2);
        Input.SetMouse(Vector3.zero, false);
        Host.Frames(1);
        Assert.Equal(1, clicks);
        box.DisplaySpeed(3);
        Assert.Equal("x3", text.text);
    }

    [Fact]
    public void TextsAndBarsShowAndClear()
    {
        GameController game = World.Start();
        // The speech text must be empty again after 1.6 s.
        game.playerSayText.Show("Hi");
        Text say = game.playerSayText.GetComponentInChildren<Text>();
        Assert.Equal("Hi", say.text);
        Host.Wait(1.6f);
        Assert.Equal("", say.text);

        EnemyHealthBar bar = EnemeyBoxFactory.Instance.GetInstance().GetComponentInChildren<EnemyHealthBar>();
        // Health 3 of a maximum of 12 gives a foreground scale of 3 / 12 = 0.25, and the number
        // "3" is shown.
        bar.DisplayEnemyHealthBar(3, 12);
        Assert.Equal(0.25f, bar.foreGroundHealthBar.localScale.x);
        Assert.Equal("3", bar.GetComponentInChildren<Text>().text);

        // A background index of 3 is expected to throw.
        Assert.Throws<Exception>(() => RandomBackground.Instance.SetBackGround(3));
    }

    [Fact]
    public void CameraWidthAndSceneNames()
    {
        World.Start();
        Assert.Equal(5.69f, Camera.main.orthographicSize, 2);
        // The size is read after the height is restored, so it is the value computed during the
        // frame at 2160. The numbers fit a size proportional to screen height: 5.69 × 2160 / 1920
        // ≈ 6.40.
        Screen.height = 2160;
        Host.Frames(1);
        Screen.height = 1920;
        Assert.Equal(6.4f, Camera.main.orthographicSize, 2);

        MGSceneManager.LoadScene(MGSceneManager.COIN_SHOP);
        // Loading a scene records the scene it replaced as LastScene.
        Assert.Equal(MGSceneManager.GAME_PLAY_SCENE, MGSceneManager.LastScene);
        Assert.Equal(MGSceneManager.COIN_SHOP, MGSceneManager.CurrentScene);
    }

    [Fact]
    public void MovingComponentsReachTheirTargets()
    {
        World.Start();
        Host.Execute("scene CoinShop", null);
        GameObject gift = new GameObject("Gift", typeof(Rigidbody2D), typeof(MoveGift));
        // Gravity is switched off so that only the components' own motion moves the bodies.
        gift.GetComponent<Rigidbody2D>().gravityScale = 0;
        MoveEffect effect = new GameObject("Effect").AddComponent<MoveEffect>();
        effect.endTarget = new GameObject("Target").transform;
        effect.endTarget.position = new Vector3(2, 3, 0);
        // A 0.5 s move finishes inside the 0.6 s wait, so the effect must sit exactly on the
        // target with its x scale shrunk to 0.1.
        effect.duration = 0.5f;

        RayPhysic ray = new GameObject("Ray").AddComponent<RayPhysic>();
        ray.StartPos = new GameObject("Start").transform;
        ray.EndPos = new GameObject("End").transform;
        ray.EndPos.position = new Vector3(1, 0, 0);
        ray.cirlcePrefab = Engine.Prefab(new GameObject("Circle", typeof(Rigidbody2D)));
        ray.cirlcePrefab.GetComponent<Rigidbody2D>().gravityScale = 0;
        // MaxCircle 2 with a spawn every 0.1 s must leave exactly two circles after 0.6 s. Each
        // circle moves at ray.speed toward End on +x, and the x bound allows a little over two
        // spawn intervals of travel.
        ray.MaxCircle = 2;
        ray.spawnRate = 0.1f;

        Host.Wait(0.6f);
        Assert.Equal(new Vector2(100, 500) * Engine.Step, gift.GetComponent<Rigidbody2D>().velocity);
        Assert.Equal(new Vector3(2, 3, 0), effect.transform.position);
        Assert.Equal(0.1f, effect.transform.localScale.x, 3);
        Assert.Equal(2, ray.transform.childCount);
        foreach (Transform circle in new[] { ray.transform.GetChild(0), ray.transform.GetChild(1) })
        {
            Assert.Equal(new Vector2(ray.speed, 0), circle.GetComponent<Rigidbody2D>().velocity);
            Assert.InRange(circle.position.x, 0, ray.speed * ray.spawnRate * 2.1f);
        }
    }

    [Fact]
    public void LightAndLoadingStayInTheirRanges()
    {
        World.Start();
        Light light = new GameObject("Light").AddComponent<Light>();
        light.gameObject.AddComponent<LightScale>().mLight = light;
        Transform loading = new GameObject("Loading").AddComponent<Loading>().transform;
        Host.Wait(1);
        // Intensity must follow 0.2 + 0.1·sin(Time.time), and range must stay within 0.05 of 1.
        Assert.Equal(0.2f + 0.1f * Mathf.Sin(Time.time), light.intensity, 4);
        Assert.InRange(light.range, 0.95f, 1.05f);
        float z = loading.localRotation.eulerAngles.z;
        // The loading spinner's z angle must lie within 30° of zero, with the test checking both
        // sides of the 0/360 wrap.
        Assert.True(z < 30 || z > 330);
    }
}
