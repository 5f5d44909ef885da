// The host's commands: the player's touches and taps as typed lines, and the board as text.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    static string lastSaid = "";

    /// <summary>Registers the scenes and loads GamePlay.</summary>
    public static void Start()
    {
        Scenes.Register();
        Load(MGSceneManager.GAME_PLAY_SCENE);
    }

    /// <summary>Runs one command; false for quit.</summary>
    public static bool Execute(string line, Action<string> print)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "shoot":
                Shoot(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "press":
                if (!Press(argument)) print("no active button " + argument);
                break;
            case "wait":
                Wait(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "scene":
                Load(argument);
                break;
            case "board":
                print(Board());
                break;
            case "quit":
                return false;
            default:
                print("commands: shoot DEG, press NAME, wait S, scene NAME, board, quit");
                break;
        }
        return true;
    }

    /// <summary>The engine loads a scene at the end of a frame and starts its scripts on the next.</summary>
    static void Load(string scene)
    {
        MGSceneManager.LoadScene(scene);
        Frames(2);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame();
            Remember();
        }
    }

    public static void Wait(float seconds)
    {
        Frames(Mathf.RoundToInt(seconds / Engine.Step));
    }

    /// <summary>Presses, drags toward DEG degrees from the player (90 is straight up) and releases.</summary>
    public static void Shoot(float degrees)
    {
        if (Player.Instance == null || Camera.main == null) return;
        float angle = degrees * Mathf.Deg2Rad;
        Vector3 target = Player.Instance.transform.position + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle), 0) * 3;
        Vector3 screen = Camera.main.WorldToScreenPoint(target);
        Input.SetMouse(screen, true);
        Frames(2);
        Input.SetMouse(screen, false);
        Frames(1);
    }

    /// <summary>Taps the active button of that name.</summary>
    public static bool Press(string name)
    {
        Button button = Scenes.Buttons.Find(b => b != null && b.name == name && b.gameObject.activeInHierarchy);
        if (button == null) return false;
        button.onClick.Invoke();
        Remember();
        return true;
    }

    static void Remember()
    {
        if (GameController.Instance != null && GameController.Instance.playerSayText != null)
        {
            string said = GameController.Instance.playerSayText.GetComponentInChildren<Text>().text;
            if (said != "") lastSaid = said;
        }
    }

    /// <summary>The grid, top row first: E and health for an enemy, C coin, B bullet, L laser, X bomb, D direction.</summary>
    public static string Board()
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine("scene " + MGSceneManager.CurrentScene);
        GameController game = GameController.Instance;
        if (game != null && Grid.Instance != null)
        {
            for (int y = Grid.MAX_Y - 1; y >= 0; y--)
            {
                text.Append(y).Append(" |");
                for (int x = 0; x < Grid.MAX_X; x++)
                {
                    text.Append(Cell(Grid.Instance.boxGrid[x, y]).PadLeft(5));
                }
                text.AppendLine(" |");
            }
            text.AppendLine(string.Format("score {0}  best {1}  coins {2}  bullets {3}  wave {4}  speed x{5}{6}",
                game.Score, GameInfo.MHighScore.Value, GameInfo.MCoin.Value, game.player.CurrentBulletNumber,
                game.CurrentWave, game.xSpeed, game.IsPlayerTurn && !game.isPause ? "  your turn" : ""));
        }
        else
        {
            text.AppendLine("coins " + GameInfo.MCoin.Value);
        }
        StringBuilder dialogs = new StringBuilder();
        foreach (GameObject dialog in GameObject.FindGameObjectsWithTag("Dialog"))
        {
            dialogs.Append(' ').Append(dialog.name);
        }
        text.AppendLine("dialogs:" + dialogs);
        text.AppendLine("buttons:" + string.Concat(Scenes.Buttons.FindAll(b => b != null && b.gameObject.activeInHierarchy).ConvertAll(b => " " + b.name)));
        text.Append("player said: " + lastSaid);
        return text.ToString();
    }

    static string Cell(Box box)
    {
        if (box == null) return ".";
        switch (box.BoxType)
        {
            case BoxType.Enemy: return "E" + ((EnemyBox)box).Health;
            case BoxType.Coin: return "C";
            case BoxType.Bullet: return "B";
            case BoxType.Laser: return "L";
            case BoxType.Boom: return "X";
            case BoxType.ChangeDirection: return "D";
            default: return "?";
        }
    }
}
