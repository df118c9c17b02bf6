/*
 * Level-select entry that tints itself by whether its level is beaten. When the player enters its
 * trigger, it plays an animation and loads that level's scene after a short delay.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class LevelButton : MonoBehaviour
{
    public int level;
    Animator ani;

    float loadCountDown;
    bool doLoadCountDown;

    // Start is called before the first frame update
    void Start()
    {
        TextMeshProUGUI textComponent = transform.GetChild(0).GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();
        if (!Global.Singleton.isBeat(level))
        {
            GetComponent<SpriteRenderer>().color = new Color(0.7450981f, 0.7450981f, 0.7450981f);
            textComponent.color = new Color(0.7843137f, 0.7843137f, 0.7843137f);
        }
        else
        {
            GetComponent<SpriteRenderer>().color = Color.white;
            textComponent.color = new Color(1, 0.8431373f, 0);
        }
        ani = GetComponent<Animator>();
        // Labels are one-based while level indices are zero-based, so level 0 appends "1".
        textComponent.text += (level + 1).ToString();
    }

    // Update is called once per frame
    void Update()
    {
        if (doLoadCountDown)
        {
            loadCountDown += Time.deltaTime;
            // Once 0.4 seconds of frame time have accumulated, the scene named from the index
            // loads; for example, level 2 loads "Level 2".
            if (loadCountDown > 0.4f)
            {
                SceneManager.LoadScene("Level " + level.ToString());
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            ani.SetTrigger("player enter");
            doLoadCountDown = true;
        }
    }
}
