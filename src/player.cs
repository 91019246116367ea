/*
 * Controls the player character: it reads input to set horizontal velocity and to jump, flips the
 * sprite toward the direction of movement and drives the walking animation. Start reads the
 * GameManager's choices to fill the scenario labels, the companion's sprite and message, and the
 * gender animation flag, and creates a hidden companion from the entity prefab. When currentEnergy
 * falls to 0, the companion appears, movement is switched off until the companion switches it
 * back, and 30 energy is added. The energy bar is redrawn whenever energy has changed since the
 * last frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class player : MonoBehaviour
{


    /// <summary>
    /// Multiplied by the Horizontal axis to give the horizontal velocity directly.
    /// </summary>
    public float player_Speed = 100f;
    /// <summary>
    /// 1 faces right and -1 faces left; the starting value of 0 also flips the sprite, so the
    /// player faces left until input arrives.
    /// </summary>
    public int player_Facing = 0;
    public int player_JumpHeight = 0;

    public bool player_Grounded = true;
    /// <summary>
    /// Stays false until MenuManager.StartScenario sets it to true.
    /// </summary>
    public bool player_CanMove = false;

    public LayerMask groundMask;


    public float maxEnergy = 100;
    public float currentEnergy;

    public float positiveEnergy = 10f;
    public float negativeEnergy = 15f;

    /// <summary>
    /// The energy value from the previous frame, so the bar is redrawn only on a change.
    /// </summary>
    public float lastEnergyVal;

    public Sprite energyBar_Happy;
    public Sprite energyBar_Sad;
    public GameObject energyBar;
    public float energyBarTopOriginal;

    /// <summary>
    /// Holds the prefab until Start replaces it with the spawned companion.
    /// </summary>
    public GameObject entity;
    public Transform entitySpawn;

    private GameManager GM;
    private Animator playerAnim;

    public Sprite DogSprite;
    public Sprite CatSprite;
    public Sprite BunnySprite;
    public Sprite HorseSprite;

    public List<GameObject> ScenarioText = new List<GameObject>();

    public GameManager manager;

    /// <summary>
    /// GameManager.endGame writes into this screen's children by index and then shows it.
    /// </summary>
    public GameObject EndScreen;


    // Start is called before the first frame update
    void Start()
    {
        EndScreen.SetActive(false);

        // manager and GM refer to the same component; both stay null when there is no GameManager.
        if (GameObject.Find("GameManager"))
        {
            manager = GameObject.Find("GameManager").GetComponent<GameManager>();
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        foreach (GameObject textObject in ScenarioText)
        {
            // Without a GameManager there is no scenario, so the text is left as it is.
            if (GM)
            {
                textObject.transform.GetComponent<Text>().text = GM.chosenScenario.name;
            }
        }

        // From here on, entity refers to the new instance, not to the prefab.
        entity = Instantiate<GameObject>(this.entity);


        // Without a manager the value is null, so no case matches and the companion keeps the
        // prefab's sprite.
        switch (manager?._playerAnimal)
        {
            case GameManager.playerAnimal.dog:

                entity.GetComponent<SpriteRenderer>().sprite = DogSprite;
                break;
            case GameManager.playerAnimal.cat:
                entity.GetComponent<SpriteRenderer>().sprite = CatSprite;
                break;
            case GameManager.playerAnimal.bunny:
                entity.GetComponent<SpriteRenderer>().sprite = BunnySprite;
                break;
            case GameManager.playerAnimal.horse:
                entity.GetComponent<SpriteRenderer>().sprite = HorseSprite;
                break;
        }
        // Falls back to "Friend" when no name was entered or there is no GameManager.
        string playerName = manager?.PlayerName == string.Empty || manager?.PlayerName == null ? "Friend" : manager.PlayerName;

        // Depends on the prefab's layout: the text sits under the first child of the first child.
        entity.transform.GetChild(0).transform.GetChild(0).Find("EntityThoughtBubbleText").GetComponent<Text>().text = "Don't worry, you can keep going!  You can do this," +
            " you can get through this, "+playerName+"!";
        // Stays hidden until energy runs out.
        entity.SetActive(false);


        playerAnim = GetComponent<Animator>();

        // Sets the animator's IsFemale parameter; with no GameManager the value is null and the
        // parameter is left as it is.
        switch (GM?._playerGender)
        {

            case GameManager.playerGender.male:
               playerAnim.SetBool("IsFemale", false);
               break;
            case GameManager.playerGender.female:
                playerAnim.SetBool("IsFemale", true);
                break;

        }




    }

    // Update is called once per frame
    void Update()
    {

        // x stays 0 while movement is locked, so the player cannot move sideways.
        Vector3 velocity = Vector3.zero;

        if (player_CanMove)
        {
            velocity.x = Input.GetAxis("Horizontal") * player_Speed;
        }
   
        // Facing still follows input while movement is locked; an axis value of exactly 0 keeps
        // the last facing.
        player_Facing = Input.GetAxis("Horizontal") > 0 ? 1 : Input.GetAxis("Horizontal") == 0 ? player_Facing : -1;


        if (Input.GetButtonDown("Jump") && player_CanMove)
        {

            do_PlayerJump();


        }


        // Keeps the vertical velocity from physics, so gravity and jumps survive the velocity
        // being overwritten below.
        velocity.y = GetComponent<Rigidbody2D>().velocity.y;

      
      


        _move(velocity);

        //flip character
        transform.GetComponent<SpriteRenderer>().flipX = (player_Facing == 1 ? false : true);

        // Sets the y and z rotation to 0 and keeps x.
        transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, 0, 0);



        // Example: at -5 energy, the companion appears at entitySpawn, movement is switched (off
        // if it was on), and energy becomes 25, so this does not run again on the next frame.
        if (currentEnergy <= 0)
        {

            entity.transform.position = entitySpawn.position;
            entity.SetActive(true);
            togglePlayerMovement();
            currentEnergy += 30;
        }

        if (lastEnergyVal != currentEnergy)
        {
            setEnergyBar();
        }

        lastEnergyVal = currentEnergy;



        // Uses the whole velocity, so falling or jumping faster than 0.5 also plays the walking
        // animation.
        if (GetComponent<Rigidbody2D>().velocity.magnitude > 0.5f)
        {
            playerAnim.SetBool("IsWalking", true);
        }
       else
        {
            playerAnim.SetBool("IsWalking", false);
        }



        if (Input.GetButtonDown("Pause"))
        {
            Debug.Log("pause");
            // Needs an object named PauseMenu that has a Pausing component.
            GameObject.Find("PauseMenu").GetComponent<Pausing>().togglePause();


        }


        



    }


    void do_PlayerJump()
    {
        // Casts a ray 1.5 units down from the pivot against groundMask; only a hit tagged Ground
        // counts as grounded.
        RaycastHit2D hitGround = Physics2D.Raycast(transform.position, Vector3.down, 1.5f, groundMask);
        if (hitGround.collider != null)
        {

            if (hitGround.collider.tag == "Ground")
            {
                player_Grounded = true;

            }
            else
            {
                player_Grounded = false;
            }
        }
        else
        {
            player_Grounded = false;
        }

        if (player_Grounded)
        {
            // An impulse of player_JumpHeight along transform.up; the default of 0 gives no jump.
            transform.GetComponent<Rigidbody2D>().AddForce(transform.up * player_JumpHeight, ForceMode2D.Impulse);


        }

    }

    void _move(Vector3 velocity)
    {

        transform.GetComponent<Rigidbody2D>().velocity = velocity;

    }

    void spawnEntity()
    {
        switch (GM._playerAnimal)
        {
            case GameManager.playerAnimal.bunny:

               


                break;
            case GameManager.playerAnimal.dog:




                break;
            case GameManager.playerAnimal.cat:




                break;
            case GameManager.playerAnimal.horse:




                break;
        }




    }

    /// <summary>
    /// Called from Update whenever currentEnergy has changed since the last frame.
    /// </summary>
    public void setEnergyBar()
    {

        // Bar height is 90 * current / max + 52, with current at most 100; 50 of 100 gives 97, full
        // gives 142, and 0 gives 52 because 90 / infinity is 0.
        energyBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(energyBar.GetComponent<RectTransform>().anchoredPosition.x, (90 / (maxEnergy / Mathf.Min(currentEnergy, 100))) + 52);

        // Below 50 energy the bar uses the sad sprite, and from 50 up it uses the happy one.
        if (currentEnergy < 50)
        {
            energyBar.GetComponent<Image>().sprite = energyBar_Sad;
        }
        else
        {
            energyBar.GetComponent<Image>().sprite = energyBar_Happy;
        }


        // Caps energy at 100, as the bar above is placed.
        if (currentEnergy >= 100)
        {
            currentEnergy = 100;
        }


    }

    /// <summary>
    /// Called by Update when energy runs out and by the companion on Interact, so the two calls
    /// form a pair.
    /// </summary>
    public void togglePlayerMovement()
    {
        player_CanMove = !player_CanMove;

        if (!player_CanMove)
        {
            // Clears vertical velocity as well, so a player in the middle of a jump stops rising
            // at once; Update then keeps x at 0 while movement is locked.
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            GetComponent<Rigidbody2D>().angularDrag = 0;
            GetComponent<Rigidbody2D>().angularVelocity = 0;
        }
    }



}
