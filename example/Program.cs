/*
 * Builds the scenes in code, then reads input lines, runs frames and prints the active scene with
 * every active object. Play registers the build list, lays out scene 0 and runs one frame before
 * it reads anything. Step and frame lines call Step, which runs Engine.RunFrame and then prints.
 * Mouse, click and axis lines only set Input's static fields for the frames that follow.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

// The editor's part: lays out the scenes in code, feeds input lines and prints the screen.
public static class Program
{
    public static void Main() => Play(Console.In);

    public static void Play(TextReader input)
    {
        // Invariant culture makes float.TryParse expect a dot, and makes printed vectors and
        // colours use dots whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Both level entries run the same Level layout and differ only in name and build index.
        SceneManager.buildList = new() { ("Level Select", LevelSelect), ("Level 0", Level), ("Level 1", Level) };
        SceneManager.LoadScene(0);
        // LoadScene only records the index; LoadPending lays the scene out now. Each Play call
        // does this again and drops objects not kept by DontDestroyOnLoad, but Input.axes keeps
        // whatever earlier calls set.
        SceneManager.LoadPending();
        Step(1, true);
        for (string line; (line = input.ReadLine()) != null;)
        {
            string[] words = line.Split(' ');
            // step N runs N frames with FixedUpdate and physics, frame N runs them without; a
            // count that is not an integer falls through to the usage line.
            if (words is ["step" or "frame", _] && int.TryParse(words[1], out int frames))
            {
                Step(frames, words[0] == "step");
            }
            else if (words is ["mouse", _, _] && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
            {
                Input.mousePosition = new Vector3(x, y, 0);
            }
            else if (words is ["click"])
            {
                Input.mouseButtonsDown.Add(0);
            }
            else if (words is ["Horizontal" or "Jump" or "Restart" or "Exit", _] && float.TryParse(words[1], out float value))
            {
                Input.axes[words[0]] = value;
            }
            else
            {
                Console.WriteLine("commands: Horizontal|Jump|Restart|Exit VALUE, mouse X Y, click, step N, frame N");
            }
        }
    }

    static void Step(int frames, bool fixedStep)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.RunFrame(fixedStep);
        }
        Console.WriteLine("== " + SceneManager.GetActiveScene().name);
        foreach (GameObject o in GameObject.all.Where(o => o.activeSelf))
        {
            float angle = o.transform.rotation.eulerAngles.z;
            SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
            TextMeshProUGUI text = o.GetComponent<TextMeshProUGUI>();
            Rigidbody2D body = o.GetComponent<Rigidbody2D>();
            // A body at rest at (2, -1) prints as name (2.00, -1.00) velocity (0.00, 0.00); a
            // nonzero z angle is rounded to whole degrees, and an enabled renderer without a
            // sprite shows as blank.
            Console.WriteLine($"{o.name} {o.transform.position}{(angle != 0 ? $" angle {angle:F0}" : "")}"
                + (sprite?.enabled == true ? $" sprite {sprite.sprite?.name ?? "blank"} {sprite.color}" : "")
                + (text != null ? $" \"{text.text}\" {text.color}" : "") + (body != null ? $" velocity {body.velocity}" : ""));
        }
    }

    static GameObject Make(string name, float x, float y, bool isTrigger = true, float width = 1, float height = 1)
    {
        GameObject o = new GameObject(name);
        o.transform.localPosition = new Vector3(x, y, 0);
        BoxCollider2D box = o.AddComponent<BoxCollider2D>();
        box.isTrigger = isTrigger;
        box.size = new Vector2(width, height);
        return o;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent.transform, false);
        return o;
    }

    static GameObject Sign(string name, float x, string text)
    {
        GameObject o = Make(name, x, 0);
        o.AddComponent<SpriteRenderer>();
        // Tests reach the label as child 0 of child 0, so canvas must stay the sign's first child
        // and label the canvas's first.
        Child("label", Child("canvas", o)).AddComponent<TextMeshProUGUI>().text = text;
        return o;
    }

    static void GroundAndPlayer()
    {
        // The 40-wide ground has its top at -0.5, level with the bottom of the 1-high player at y
        // 0, so they start edge to edge.
        Make("ground", 0, -1, false, 40).tag = "Ground";
        GameObject o = Make("player", 0, 0, false);
        o.tag = "Player";
        o.AddComponent<Rigidbody2D>();
        player p = o.AddComponent<player>();
        p.speed = 5;
        p.jumpForce = 400;
        p.onGroundDis = 0.15f;
        Child("arrow", o);
    }

    static void LevelSelect()
    {
        new GameObject("global").AddComponent<Global>();
        GroundAndPlayer();
        for (int level = 0; level < 2; level++)
        {
            GameObject button = Sign("button " + level, 3 + 3 * level, "Level ");
            button.AddComponent<Animator>();
            button.AddComponent<LevelButton>().level = level;
        }
        RetryLever retryLever = Sign("lever", -3, "Repeat").AddComponent<RetryLever>();
        // Set by field name, as Unity's scene loader does.
        foreach (string field in new[] { "up", "down" })
        {
            // If either field is renamed, GetField returns null and SetValue throws, so RetryLever
            // needs instance fields named exactly up and down.
            typeof(RetryLever).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(retryLever, new Sprite { name = field });
        }
    }

    static void Level()
    {
        GroundAndPlayer();
        Make("spikes", -4, 0, false).AddComponent<death>();
        Make("ceiling", 0, 8, false, 40);
        GameObject o = Make("bubble", 0, 3, true, 1.5f, 1.5f);
        o.AddComponent<Rigidbody2D>().gravityScale = 0;
        SpriteRenderer sprite = o.AddComponent<SpriteRenderer>();
        o.AddComponent<Animator>().clips["pop"] = () => sprite.enabled = false;
        o.AddComponent<bubble>();
        // The star has no rigidbody, so Physics2D pairs it only with colliders that have one, such
        // as the player.
        GameObject star = Make("star", 6, 6);
        star.AddComponent<Star>();
        Child("sprite", star).AddComponent<SpriteRenderer>();
    }
}
