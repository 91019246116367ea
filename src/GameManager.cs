/*
 * Holds the player's choices, thought counters and chosen scenario in one object that survives
 * scene loads. Menu buttons write the choices. selectScenario asks the ThoughtHolder on the same
 * object for a scenario and then loads the level scene, where chunks take thoughts from that
 * scenario. When the game ends, endGame writes the counters onto the player's end screen, clears
 * them with resetValues and then shows the screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// MenuManager.setAnimal casts a button's int straight to this enum, so the order of these
    /// values must match the ints the buttons pass.
    /// </summary>
    public enum playerAnimal
    {
        dog,    //0
        bunny,  //1 
        cat,    //2
        horse   //3
    }

    /// <summary>
    /// MenuManager.setGender casts an int to this enum in the same way, so 0 and 1 must keep this
    /// order.
    /// </summary>
    public enum playerGender
    {
        male,   //0
        female  //1
    }

    public static GameManager GM_Instance = null;

    public string PlayerName;
    public playerGender _playerGender;
    public playerAnimal _playerAnimal;

    /// <summary>
    /// Counts the letters placed across all chunks in a level; chunk.spawnLetters stops placing
    /// once this reaches 10.
    /// </summary>
    public int nLetters;

    public int positivesKept;
    public int negativeKept;
    /// <summary>
    /// bed ends the game only when this equals exactly 10.
    /// </summary>
    public int lettersPickedUp;





    /// <summary>
    /// chunk.spawnLetters removes each thought from this scenario's lists as it places it, so the
    /// scenario is used up during a level.
    /// </summary>
    public Scenario chosenScenario = new Scenario();

    private Scenario emptyScenario = new Scenario();



    private void Awake()
    {

        // The first GameManager to wake becomes the shared instance; a later one destroys its own
        // object, so only the first keeps running.
        if (GM_Instance == null)
        {
            GM_Instance = this;
        }
        else
        if (GM_Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(this.gameObject);


    }



    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {

    }


    

    public void selectScenario()
    {

    
        // The scenario must be chosen before the scene load, because the new scene's chunks read
        // it in their Start.
        chosenScenario = this.gameObject.GetComponent<ThoughtHolder>().chooseScenario();

        SceneManager.LoadScene("TalvanixGenLand");
    }





    public void addToLetterAmount()
    {
        lettersPickedUp++;
        GameObject.Find("LettersSoFar").GetComponent<Text>().text = lettersPickedUp.ToString();
    }


    public void endGame()
    {
        string reflectionText = "";

        // Keeping even one negative thought selects the advice text.
        if (negativeKept > 0)
        {
            reflectionText = "You kept some negative thoughts." +
                "Try to change how you think about a situation to avoid holding onto " +
                "those next time.";
        }
        else
        {
            reflectionText = "You checked all of your thoughts and changed your reaction to them!  " +
                "Well done.  Keep it up.";
        }

        // Finds the labels by position: children 2 and 3 of EndScreen must hold the count labels,
        // so reordering them breaks these lookups.
        GameObject.Find("Player").GetComponent<player>().EndScreen.transform.GetChild(2).Find("PositiveThoughtNum").GetComponent<Text>().text = positivesKept.ToString();
        GameObject.Find("Player").GetComponent<player>().EndScreen.transform.GetChild(3).Find("NegativeThoughtNum").GetComponent<Text>().text = negativeKept.ToString();
        GameObject.Find("Player").GetComponent<player>().EndScreen.transform.Find("ThoughtReflection").GetComponent<Text>().text = reflectionText;
        // The counts are written before resetValues sets them to zero.
        resetValues();
        GameObject.Find("Player").GetComponent<player>().EndScreen.SetActive(true);
    }

    public void resetValues()
    {
        chosenScenario = emptyScenario;

        nLetters = 0;

        positivesKept = 0;
        negativeKept = 0;
        lettersPickedUp = 0;
        PlayerName = string.Empty;
        // Sets time back to normal speed, because Pausing sets it to 0 while paused.
        Time.timeScale = 1;
    }



}
