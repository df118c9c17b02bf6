/*
 * Goal pickup that bobs its child sprite. When the player reaches it, it marks the current level
 * beaten and reloads the same scene or loads the next level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Unity.Mathematics;

public class Star : MonoBehaviour
{
    Transform star;

    // Start is called before the first frame update
    void Start()
    {
        star = transform.GetChild(0);
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the bob at 1.5 radians per second with a 0.1 unit amplitude.
        star.localPosition = new Vector3(0, math.sin(Time.realtimeSinceStartup * 1.5f) * 0.1f, 0);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            // Scene names take the form "Level N"; in "Level 3", index 3 is marked beaten and
            // level becomes 4.
            int level = int.Parse(SceneManager.GetActiveScene().name.Split(' ')[1]) + 1;
            Global.Singleton.setBeat(level - 1);
            if (Global.Singleton.RepeatOnWin)
            {
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
            else
            {
                SceneManager.LoadScene("Level " + level.ToString());
            }
        }
    }
}
