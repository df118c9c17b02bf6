/*
 * A lever that shows and flips the shared RepeatOnWin flag: a down sprite with green text means
 * won levels repeat, and an up sprite with white text means winning advances.
 */
using UnityEngine;
using TMPro;

public class RetryLever : MonoBehaviour
{
    SpriteRenderer sprite;
    [SerializeField]
    Sprite up;
    [SerializeField]
    Sprite down;

    TextMeshProUGUI text;

    // Start is called before the first frame update
    void Start()
    {

        // The label lives on the first child's first child, the same layout LevelButton uses.
        text = transform.GetChild(0).GetChild(0).gameObject.GetComponent<TextMeshProUGUI>();

        sprite = GetComponent<SpriteRenderer>();
        if (Global.Singleton.RepeatOnWin)
        {
            sprite.sprite = down;
            text.color = Color.green;
        }
        else
        {
            sprite.sprite = up;
            text.color = Color.white;
        }

    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Player"))
        {
            // Each player entry flips the flag and the visuals together, so the lever stays in
            // step with Global.
            if (Global.Singleton.RepeatOnWin)
            {
                sprite.sprite = up;
                text.color = Color.white;
                Global.Singleton.RepeatOnWin = false;
            }
            else
            {
                sprite.sprite = down;
                text.color = Color.green;
                Global.Singleton.RepeatOnWin = true;
            }
        }
    }
}
