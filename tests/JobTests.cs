/*
 * Plays scripted input through Program.Play and checks the scene and object state it leaves. xUnit
 * makes a new instance for each test, so the constructor clears the object list, the input axes
 * and Global's singleton before each test. Within one test, held axes and the singleton carry over
 * between Play calls, and each call starts again at the level select.
 */
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Each step frame advances 0.02 s, so step 45 is 0.9 s of walking right; ToLever walks left
    /// for 0.5 s toward the lever at x -3.
    /// </summary>
    const string ToLevel0 = "Horizontal 1\nstep 45\nHorizontal 0\n";
    const string IntoBubble = ToLevel0 + "Jump 1\nstep 20\nJump 0\n";
    const string ToStar = IntoBubble + "mouse 6 6\nstep 25\nclick\nframe 1\nstep 30\n";
    const string ToLever = "Horizontal -1\nstep 25\nHorizontal 0\n";
    static readonly Color Grey = new Color(0.7450981f, 0.7450981f, 0.7450981f);

    public JobTests()
    {
        GameObject.all.Clear();
        Input.axes.Clear();
        // Singleton is a static property, so SetValue takes a null target.
        typeof(Global).GetProperty("Singleton").SetValue(null, null);
    }

    static string Play(string lines)
    {
        Program.Play(new StringReader(lines));
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// Last picks the newest object with that name, because objects kept across scenes, such as the
    /// global object, stay ahead of the ones laid out again by later Play calls.
    /// </summary>
    static T Get<T>(string name) => GameObject.all.Last(o => o.name == name).GetComponent<T>();

    static TextMeshProUGUI Label(string name) => Get<Transform>(name).GetChild(0).GetChild(0).GetComponent<TextMeshProUGUI>();

    [Fact]
    public void LevelButtons()
    {
        Assert.Equal("Level Select", Play("Horizontal 1\nstep 35\n"));
        Assert.Equal("Level 2", Label("button 1").text);
        Assert.Equal(Grey, Get<SpriteRenderer>("button 0").color);
        Assert.Equal(new Color(0.7843137f, 0.7843137f, 0.7843137f), Label("button 0").color);
        // Horizontal is still 1 from the first Play, so this second call walks right again from a
        // freshly laid out level select.
        Assert.Equal("Level 0", Play("step 45\n"));
    }

    [Fact]
    public void Progress()
    {
        Assert.Equal("Level Select", Play(ToStar + "Exit 1\nstep 1\nExit 0\nstep 1\n"));
        Assert.Equal(new Color(1, 0.8431373f, 0), Label("button 0").color);
        Assert.Equal(Grey, Get<SpriteRenderer>("button 1").color);
        // The global object made by the newest level select holds no Global, and the singleton
        // lives on the first object in the list.
        Assert.Null(Get<Global>("global"));
        Assert.Same(GameObject.all[0], Global.Singleton.gameObject);
    }

    [Fact]
    public void RepeatLever()
    {
        // The singleton survives between these calls, so the second, with no input, keeps the
        // repeat state and the third turns it off.
        foreach ((string lines, bool repeat) in new[] { (ToLever, true), ("", true), (ToLever, false) })
        {
            Play(lines);
            Assert.Equal(repeat, Global.Singleton.RepeatOnWin);
            Assert.Equal(repeat ? "down" : "up", Get<SpriteRenderer>("lever").sprite.name);
            Assert.Equal(repeat ? Color.green : Color.white, Label("lever").color);
        }
    }

    [Fact]
    public void Star()
    {
        Assert.Equal("Level 1", Play(ToStar));
        Play(ToLever);
        // With repeat on after the lever, the star sends the player back to Level 0.
        Assert.Equal("Level 0", Play(ToStar));
    }

    [Fact]
    public void Bubble()
    {
        Play(IntoBubble);
        Assert.False(Get<Rigidbody2D>("player").simulated);
        Assert.True(Get<Transform>("arrow").gameObject.activeSelf);
        Assert.InRange(Get<Transform>("bubble").position.y - Get<Transform>("player").position.y, 0, 0.5f);
        Assert.Equal(Get<Rigidbody2D>("player").velocity * 0.3f, Get<Rigidbody2D>("bubble").velocity);
        Play(IntoBubble + "step 150\n");
        Assert.True(Get<Rigidbody2D>("player").simulated);
        Assert.DoesNotContain(GameObject.all, o => o.name == "bubble");
    }

    [Fact]
    public void Spikes()
    {
        Assert.Equal("Level 0", Play(ToLevel0 + "Horizontal -1\nstep 40\n"));
        Assert.True(Get<Transform>("player").position.x > -2);
    }

    [Fact]
    public void Player()
    {
        Play("Horizontal 0.5\nJump 1\nstep 3\nJump 0\n");
        Assert.Equal(new Vector2(2.5f, 0), Get<Rigidbody2D>("player").velocity);
        Play("step 10\nRestart 1\nstep 1\nRestart 0\n");
        Assert.Equal(0, Get<Transform>("player").position.x);
        // The first click is too early; the launch then ignores Horizontal 0.
        Play(IntoBubble + "mouse 0 -9\nclick\nstep 20\nmouse 6 6\nclick\nstep 2\n");
        Vector2 velocity = Get<Rigidbody2D>("player").velocity;
        Assert.InRange(((Vector3)velocity).magnitude, 17.5f, 18);
        Assert.InRange(velocity.y, 1, velocity.x);
    }
}
