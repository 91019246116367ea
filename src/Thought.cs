/*
 * A pickup that, once the player stands in its trigger and presses Interact, freezes the player,
 * shows a thought bubble with its text, and waits for a mouse button to settle the outcome. Update
 * carries Interact presses into FixedUpdate, which sets interactInStep for OnTriggerStay2D to
 * read. Update also takes the mouse answer and, for a negative thought on left click, a later key
 * 1–3 choice. Every path that destroys the pickup gives movement back to the player and changes
 * their energy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Thought : MonoBehaviour {
    /// <summary>
    /// Set on first activation so that standing in the trigger can't spawn a second bubble.
    /// </summary>
    private bool hasBeenUsed = false;

    /// <summary>
    /// An Interact press seen by Update, kept for the next physics step, since a frame may have no
    /// step to catch it.
    /// </summary>
    private bool interactPressed = false;
    /// <summary>
    /// True for the physics step that took a press, so Update doesn't store that same press again.
    /// </summary>
    private bool interactInStep = false;

    public GameObject ThoughtBubble;
    public GameObject ChoiceBubble;
    /// <summary>
    /// InUse waits for a mouse button on the thought bubble; IsChoice waits for keys 1–3 on the
    /// choice bubble.
    /// </summary>
    private bool InUse = false;
    private bool IsChoice = false;

    /// <summary>
    /// Decides whether each mouse button gains or loses energy.
    /// </summary>
    public bool positive;
    public string thoughtText;
    public GameObject ThoughtBubbleInstant;
    public GameObject ChoiceBubbleInstant;
    private player _player;
    private GameObject manager;

    /// <summary>
    /// The first three entries fill the choice buttons, so a negative thought needs at least three
    /// or indexing throws.
    /// </summary>
    public List<string> choices = new List<string>();

    private void Start()
    {
        // Needs objects named "Player" and "GameManager" in the scene.
        _player = GameObject.Find("Player").GetComponent<player>();
        manager = GameObject.Find("GameManager");
    }

    private void Update()
    {
        // Kept unless a physics step in this frame has already taken the press.
        if (Input.GetButtonDown("Interact") && !interactInStep)
        {
            interactPressed = true;
        }

        if (InUse)
        {
            // Held-button checks tested in order, so left wins when both buttons are down.
            if (Input.GetButton("MouseLeft") && positive)
            {
                _player.togglePlayerMovement();
                _player.currentEnergy -= _player.negativeEnergy;
                _player.transform.Find("-15Particle").GetComponent<ParticleSystem>().Play();
                InUse = false;
                Destroy(ThoughtBubbleInstant);
                Destroy(gameObject);
            }
            else if (Input.GetButton("MouseLeft") && !positive)
            {
                InUse = false;
                // Placed 2 units above the thought bubble: a bubble at y 3.5 puts the choices at y
                // 5.5.
                ChoiceBubbleInstant = Instantiate(ChoiceBubble, new Vector3(ThoughtBubbleInstant.transform.position.x, ThoughtBubbleInstant.transform.position.y + 2, ThoughtBubbleInstant.transform.position.z), transform.rotation);
                // Assumes the prefab's first child holds the buttons, each with a Text as its
                // first child.
                ChoiceBubbleInstant.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<Text>().text = choices[0];
                ChoiceBubbleInstant.transform.GetChild(0).transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text = choices[1];
                ChoiceBubbleInstant.transform.GetChild(0).transform.GetChild(2).transform.GetChild(0).GetComponent<Text>().text = choices[2];
                // Movement stays off until a key 1–3 is pressed below.
                IsChoice = true;
            }
            else if (Input.GetButton("MouseRight") && positive)
            {
                _player.togglePlayerMovement();
                _player.currentEnergy += _player.positiveEnergy;
                _player.transform.Find("+10Particle").GetComponent<ParticleSystem>().Play();
                InUse = false;
                manager.GetComponent<GameManager>().positivesKept++;
                Destroy(ThoughtBubbleInstant);
                Destroy(gameObject);
            }
            else if (Input.GetButton("MouseRight") && !positive)
            {
                _player.togglePlayerMovement();
                _player.currentEnergy -= _player.negativeEnergy;
                _player.transform.Find("-15Particle").GetComponent<ParticleSystem>().Play();
                manager.GetComponent<GameManager>().negativeKept++;
                Destroy(ThoughtBubbleInstant);
                Destroy(gameObject);
            }
        }

        if (IsChoice)
        {
            // All three keys give the same result, an energy gain.
            if (Input.GetKeyDown("1") || Input.GetKeyDown("2") || Input.GetKeyDown("3"))
            {
                _player.togglePlayerMovement();
                _player.currentEnergy += _player.positiveEnergy;
                _player.transform.Find("+10Particle").GetComponent<ParticleSystem>().Play();
                Destroy(ThoughtBubbleInstant);
                Destroy(ChoiceBubbleInstant);
                Destroy(gameObject);
            }
        }
    }

    private void FixedUpdate()
    {
        // A press in this frame, or in an earlier frame that had no physics step.
        interactInStep = interactPressed || Input.GetButtonDown("Interact");
        // Clearing here lets only one step consume a press.
        interactPressed = false;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        // OnTriggerStay2D runs every physics step, which need not fall on the frame of a press, so
        // the press is taken from FixedUpdate.
        if(collision.tag == "Player" && interactInStep && !hasBeenUsed)
        {
            hasBeenUsed = true;
            manager.GetComponent<GameManager>().addToLetterAmount();
            // Spawned far off-screen, then moved beside the player once its text is set.
            ThoughtBubbleInstant = Instantiate(ThoughtBubble, new Vector3(500,500,500), this.gameObject.transform.rotation);
            // Alpha 0 hides the pickup while it stays alive so Update can take the answer.
            this.gameObject.GetComponent<SpriteRenderer>().color = new Color(0,0,0,0);
            //Disable Player Movement and show text
            collision.GetComponent<player>().togglePlayerMovement();
            ThoughtBubbleInstant.transform.GetChild(0).transform.Find("Text").GetComponent<Text>().text = thoughtText;
            // 1.5 units above the player.
            ThoughtBubbleInstant.transform.position = new Vector3(collision.transform.position.x, collision.transform.position.y + 1.5f, collision.transform.position.z);
            InUse = true;
        }
    }
}
