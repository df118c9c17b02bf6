/*
 * Capturable bubble: a touching player is grabbed, and anything else pops it. Popping turns off
 * physics, releases any held player and plays the pop animation.
 */
using UnityEngine;

public class bubble : MonoBehaviour
{
    Animator ani;
    SpriteRenderer sprite;

    GameObject holding;

    bool isPopped;

    // Start is called before the first frame update
    void Start()
    {
        ani = GetComponent<Animator>();
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // The object is destroyed only once it is popped and its sprite renderer is disabled,
        // which this script never does itself.
        if(isPopped && !sprite.enabled)
        {
            Destroy(gameObject);
        }
    }

    public void Pop()
    {
        isPopped = true;
        GetComponent<Rigidbody2D>().simulated = false;

        if (holding != null)
        {
            holding.GetComponent<player>().Droped();
        }

        ani.SetTrigger("pop");
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (isPopped)
        {
            return;
        }
        if (collider.gameObject.CompareTag("Player"))
        {
            ani.SetTrigger("player enter");
            holding = collider.gameObject;
            holding.GetComponent<player>().Grabbed(gameObject);
            if(GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
            {
                // A dynamic bubble keeps 80% of its own velocity plus 30% of the player's; for
                // example, player (10,0) and bubble (0,2) give (3,1.6).
                GetComponent<Rigidbody2D>().velocity = holding.GetComponent<Rigidbody2D>().velocity * 0.3f + GetComponent<Rigidbody2D>().velocity * 0.8f;
            }
        }
        else
            Pop();
    }
}
