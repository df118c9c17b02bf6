using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the editor's part: lays out the scenes in code, feeds the player's input from text lines
/// and prints what the screen would show.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Play(Console.In);
    }

    public static void Play(TextReader input)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        SceneManager.buildList = new() { ("Level Select", LevelSelect), ("Level 0", Level), ("Level 1", Level) };
        SceneManager.LoadScene("Level Select");
        SceneManager.LoadPending();
        Step(1);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float x = 0, y = 0;
            if (words.Length == 2 && words[0] == "step" && int.TryParse(words[1], out int frames))
            {
                Step(frames);
            }
            else if (words.Length == 3 && words[0] == "mouse" && float.TryParse(words[1], out x) && float.TryParse(words[2], out y))
            {
                Input.mousePosition = new Vector3(x, y, 0);
            }
            else if (line.Trim() == "click")
            {
                Input.mouseButtonsDown.Add(0);
            }
            else if (words.Length == 2 && "Horizontal Jump Restart Exit".Split(' ').Contains(words[0]) && float.TryParse(words[1], out x))
            {
                Input.axes[words[0]] = x;
            }
            else
            {
                Console.WriteLine("commands: Horizontal|Jump|Restart|Exit VALUE, mouse X Y, click, step N");
            }
        }
    }

    static void Step(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame();
        }
        Console.WriteLine("== " + SceneManager.GetActiveScene().name);
        foreach (GameObject o in GameObject.all.Where(o => o.activeSelf))
        {
            string line = o.name + " " + o.transform.position;
            float angle = o.transform.rotation.eulerAngles.z;
            line += angle != 0 ? $" angle {angle:F0}" : "";
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
            line += sprite != null && sprite.enabled ? $" sprite {sprite.sprite?.name ?? "blank"} {sprite.color}" : "";
            TextMeshProUGUI text = o.GetComponent<TextMeshProUGUI>();
            line += text != null ? $" \"{text.text}\" {text.color}" : "";
            line += o.GetComponent<Rigidbody2D>() is Rigidbody2D body ? " velocity " + body.velocity : "";
            Console.WriteLine(line);
        }
    }

    static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        GameObject o = new GameObject(name);
        if (parent != null)
        {
            o.transform.SetParent(parent.transform, false);
        }
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static GameObject Box(string name, float x, float y, bool isTrigger, float width = 1, float height = 1)
    {
        GameObject o = Make(name, x, y);
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.isTrigger = isTrigger;
        box.size = new Vector2(width, height);
        return o;
    }

    static void Label(GameObject o, string text)
    {
        Make("label", 0, 0, Make("canvas", 0, 0, o)).AddComponent<TextMeshProUGUI>().text = text;
    }

    static void GroundAndPlayer()
    {
        Box("ground", 0, -1, false, 40).tag = "Ground";
        GameObject o = Box("player", 0, 0, false);
        o.tag = "Player";
        o.AddComponent<Rigidbody2D>();
        player p = o.AddComponent<player>();
        p.speed = 5;
        p.jumpForce = 400;
        p.onGroundDis = 0.15f;
        Make("arrow", 0, 0, o);
    }

    static void LevelSelect()
    {
        new GameObject("global").AddComponent<Global>();
        GroundAndPlayer();
        for (int level = 0; level < 2; level++)
        {
            GameObject button = Box("button " + level, 3 + 3 * level, 0, true);
            button.AddComponent<SpriteRenderer>();
            button.AddComponent<Animator>();
            button.AddComponent<LevelButton>().level = level;
            Label(button, "Level ");
        }
        GameObject lever = Box("lever", -3, 0, true);
        lever.AddComponent<SpriteRenderer>();
        RetryLever retryLever = lever.AddComponent<RetryLever>();
        // Serialized fields are set by name, as Unity's scene loader does.
        foreach (string field in new[] { "up", "down" })
        {
            typeof(RetryLever).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(retryLever, new Sprite { name = field });
        }
        Label(lever, "Repeat");
    }

    static void Level()
    {
        GroundAndPlayer();
        Box("spikes", -4, 0, false).AddComponent<death>();
        Box("ceiling", 0, 8, false, 40);
        GameObject o = Box("bubble", 0, 3, true, 1.5f, 1.5f);
        o.AddComponent<Rigidbody2D>().gravityScale = 0;
        SpriteRenderer sprite = o.AddComponent<SpriteRenderer>();
        o.AddComponent<Animator>().clips["pop"] = () => sprite.enabled = false;
        o.AddComponent<bubble>();
        GameObject star = Box("star", 6, 6, true);
        star.AddComponent<Star>();
        Make("sprite", 0, 0, star).AddComponent<SpriteRenderer>();
    }
}
