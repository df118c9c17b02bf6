/*
 * Keeps a single instance across scene loads that records which level indices are beaten and
 * whether winning a level should replay it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Global : MonoBehaviour
{
    public static Global Singleton { get; private set; }

    public bool RepeatOnWin;

    Dictionary<int, bool> levelsBeat;

    public bool isBeat(int level)
    {
        // Levels never passed to setBeat have no key, so they read as not beaten instead of
        // throwing.
        return levelsBeat.ContainsKey(level) && levelsBeat[level];
    }

    public void setBeat(int level)
    {
        levelsBeat[level] = true;
    }

    void Awake()
    {
        if (Singleton != null && Singleton != this)
        {
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(gameObject);
        levelsBeat = new Dictionary<int, bool>();
        Singleton = this;
    }
}
