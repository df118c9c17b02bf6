/*
 * Update latches clicks. FixedUpdate handles the restart and exit keys, then either follows a
 * grabbing bubble and aims a launch arrow at the mouse, or does ground checks, walking and
 * jumping. The bubble calls Grabbed and Droped to switch physics off and on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class player : MonoBehaviour
{
    [SerializeField]
    public float speed;
    public float jumpForce;

    Rigidbody2D rb;

    Transform arrowTransform;

    public float onGroundDis;
    bool onGround;

    /// <summary>
    /// Seconds spent held or standing on ground; both branches gate input on it.
    /// </summary>
    float time;

    GameObject grabber;

    /// <summary>
    /// Set by a launch and cleared on landing, so horizontal input cannot overwrite launch velocity
    /// midair.
    /// </summary>
    bool launched;

    // Keeps a rendered frame's click for the next physics step.
    bool clicked;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        arrowTransform = transform.GetChild(0);
        arrowTransform.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        clicked |= Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1);
    }

    public void Grabbed(GameObject grabber)
    {
        time = 0;
        rb.simulated = false;
        this.grabber = grabber;
    }

    public void Droped()
    {
        rb.simulated = true;
        grabber = null;
        arrowTransform.gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        if (Input.GetAxis("Restart") > 0.001f)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        if (Input.GetAxis("Exit") > 0.001f)
        {
            SceneManager.LoadScene("Level Select");
        }

        if (grabber != null)
        {
            // Moves 10 × deltaTime of the way toward a point slightly ahead of the bubble along
            // its velocity.
            transform.position += 10 * Time.deltaTime *
                (grabber.transform.position - transform.position + (Vector3)grabber.GetComponent<Rigidbody2D>().velocity * 0.1f);

            
            time += Time.deltaTime;
            arrowTransform.gameObject.SetActive(true);
            Vector3 pos = Input.mousePosition;
            Vector3 screenPos = Camera.main.WorldToScreenPoint(arrowTransform.position);
            pos.z = 0;
            pos.x -= screenPos.x;
            pos.y -= screenPos.y;
            // Subtracting 90 degrees makes a cursor straight above give rotation 0.
            float angle = Mathf.Atan2(pos.y, pos.x) * Mathf.Rad2Deg - 90;
            arrowTransform.rotation = Quaternion.Euler(new Vector3(0f, 0f, angle));

            if (time > 0.4 && ((int)Input.GetAxis("Jump") != 0 || clicked))
            {
                launched = true;
                grabber.GetComponent<bubble>().Pop();
                // Launch speed is always 18 toward the cursor, whatever its distance; Pop runs
                // first, so Droped has re-enabled physics before the velocity is set.
                rb.velocity = pos / pos.magnitude * 18;
                arrowTransform.gameObject.SetActive(false);
            }
        }
        else
        {
            var hit = Physics2D.BoxCast(transform.position, new Vector2(0.8f, 0.8f), 0, Vector2.down);
            // Grounded only when the downward box cast's first hit is tagged Ground and lies
            // within onGroundDis.
            onGround = hit && hit.collider.CompareTag("Ground") && hit.distance <= onGroundDis;
            
            if (onGround)
            {
                launched = false;
                time += Time.deltaTime;
            }
            else
                time = 0;

            float x = Input.GetAxis("Horizontal") * speed;
            if (!launched)
                rb.velocity = new Vector2(x, rb.velocity.y);

            // Jumping needs more than 0.1 seconds of continuous ground contact.
            if (onGround && time > 0.1f)
            {
                if ((int)Input.GetAxis("Jump") != 0 || clicked)
                {
                    time = 0;
                    rb.AddForce(new Vector2(0f, jumpForce));
                }
                
            }
        }
        clicked = false;
    }
}
