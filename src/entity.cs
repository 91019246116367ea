/*
 * Runs a sprite character of one of three kinds. Good and bad entities react when the player
 * touches them: they show a random happy or angry bubble sprite and play a sound from the shared
 * speechBubbleManager, unless a sound is already playing. The bubble follows speechBubblePos while
 * the player stays and hides when the player leaves. The player's companion instead fades in after
 * it is enabled, waits for Interact, then becomes transparent, deactivates itself and switches
 * player movement back.
 */
using UnityEngine;

public class entity : MonoBehaviour
{
    public enum entityType
    {
        good,
        bad,
        playerEntity
    }


    public entityType myEntity;
    public GameObject speechBubblePos;
    /// <summary>
    /// minimum and maximum set the alpha range of the fades, and duration sets their length in
    /// seconds; fadedIn is set only when alpha reaches 1, so maximum must be at least 1.
    /// </summary>
    public float minimum = 0.0F;
    public float maximum = 1.0F;
    public float duration = 5.0F;



    /// <summary>
    /// Both fades measure time from this value, which Start and OnEnable set.
    /// </summary>
    private float startTime;
    private bool fadedIn;
    private SpriteRenderer sprite;








    // Start is called before the first frame update
    void Start()
    {
        // Cached for the fade methods, which replace the colour with white at the computed alpha.
        sprite = GetComponent<SpriteRenderer>();
        startTime = Time.time;


        if (myEntity == entityType.playerEntity)
        {
            // The companion starts fully transparent before its fade-in.
            GetComponent<SpriteRenderer>().color = new Color(GetComponent<SpriteRenderer>().color.r, GetComponent<SpriteRenderer>().color.g, GetComponent<SpriteRenderer>().color.b, 0);
        }

    }

    private void OnEnable()
    {
        // player.Update shows the companion again each time energy runs out, so its fade-in starts
        // from then, not from Start.
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (myEntity == entityType.playerEntity)
        {
            if (!fadedIn)
            {
                fadeEntityIn();
            }
            else if (fadedIn && Input.GetButtonDown("Interact"))
            {
                // The fade-out measures time from the same startTime as the fade-in, which is more
                // than duration seconds ago by now, so SmoothStep returns minimum at once and the
                // companion vanishes in this frame.
                fadeEntityOut();
                GameObject.Find("Player").GetComponent<player>().togglePlayerMovement();
            }
        }




    }




    /// <summary>
    /// Runs on every physics step while the player overlaps, so the single shared bubble keeps
    /// following this entity's speechBubblePos.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {


        if (collision.tag == "Player")
        {
            speechBubbleManager.Instance.textBox.transform.position = speechBubblePos.transform.position;
            speechBubbleManager.Instance.textBox.SetActive(true);
        }


    }


    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // All entities share one bubble, so leaving any entity hides it.
            speechBubbleManager.Instance.textBox.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.tag == "Player")
        {
           

            switch (myEntity)
            {

                case entityType.good:
                    // Skipping while a sound plays stops several entities from reacting over each
                    // other.
                    if (!speechBubbleManager.Instance.sound.isPlaying)
                    {

                        speechBubbleManager.Instance.textBox.GetComponent<SpriteRenderer>().sprite = speechBubbleManager.Instance.happy[Random.Range(0, speechBubbleManager.Instance.happy.Length)];
                        speechBubbleManager.Instance.sound.PlayOneShot(speechBubbleManager.Instance.uplifting, 1);
                    }
                    break;
                case entityType.bad:

                    if (!speechBubbleManager.Instance.sound.isPlaying)
                    {

                        speechBubbleManager.Instance.textBox.GetComponent<SpriteRenderer>().sprite = speechBubbleManager.Instance.angry[Random.Range(0, speechBubbleManager.Instance.angry.Length)];
                        speechBubbleManager.Instance.sound.PlayOneShot(speechBubbleManager.Instance.scaryBoi, 1);
                    }
                    break;
            }
        }
    }

    void fadeEntityIn()
    {
        // Example: with duration 5, 2.5 seconds after enabling, t is 0.5 and SmoothStep(0, 1, 0.5)
        // gives alpha 0.5; from t of 1 onward alpha stays at maximum.
        var t = (Time.time - startTime) / duration;
        sprite.color = new Color(1, 1, 1, Mathf.SmoothStep(minimum, maximum, t));
        if (sprite.color.a >= 1)
        {
            fadedIn = true;
        }
    }


    void fadeEntityOut()
    {
        // Same timing as the fade-in, with the alpha range reversed.
        var t = (Time.time - startTime) / duration;
        sprite.color = new Color(1, 1, 1, Mathf.SmoothStep(maximum, minimum, t));

        if (sprite.color.a <= 0)
        {
            fadedIn = false;
            gameObject.SetActive(false);
        }
    }

}
