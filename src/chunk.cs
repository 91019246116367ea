/*
 * A level piece that, when hasLetters is set, fills some of its letter slots with thoughts drawn
 * from the GameManager's chosen scenario. Each free slot gets a random roll to be used, then a
 * second roll chooses a negative or a positive thought. The chosen thought is removed from the
 * scenario, so no thought is placed twice. The GameManager's nLetters counts letters across all
 * chunks and limits the level to 10. LevelGen reads chunkWidth to place the next chunk.
 */
using UnityEngine;

public class chunk : MonoBehaviour
{

    /// <summary>
    /// LevelGen adds this to its running edge, so it must equal the chunk's width in world units.
    /// </summary>
    public float chunkWidth;
    public bool hasLetters;
    /// <summary>
    /// The number of letters this chunk aims for; it places fewer if the 10-letter limit is reached
    /// or the scenario runs out of thoughts.
    /// </summary>
    public int minLetters;
    /// <summary>
    /// Each slot must have a Thought component.
    /// </summary>
    public GameObject[] letters;

    private GameObject manager;

    // Start is called before the first frame update
    void Start()
    {
        // manager stays null without a GameManager, and spawnLetters uses it, so a chunk with
        // letters depends on one being present.
        if (GameObject.Find("GameManager"))
        {
            manager = GameObject.Find("GameManager");
        }
       


        if (hasLetters)
        {
            spawnLetters();
        }








    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void spawnLetters()
    {

        // A slot's active state marks it as used, so every slot starts hidden and active slots are
        // skipped later.
        foreach (GameObject letter in letters)
        {
            letter.SetActive(false);
        }


        // i only advances when a letter is placed, so passes over the slots repeat until
        // minLetters are shown, the shared cap of 10 is reached, or nothing is left to place.
        for(int i = 0; i < minLetters;)
        {





           
            foreach (GameObject letter in letters)
            {
                // Range(0, 100) gives 0 to 99, so the test below passes for 51 to 99, which is 49
                // out of 100 rolls.
                int chanceToSpawn = UnityEngine.Random.Range(0, 100);


                if (chanceToSpawn > 50 && !letter.activeSelf)
                {

                    // Once the shared count reaches 10, the break ends this pass, and the check
                    // after the pass then stops all passes.
                    if (manager.GetComponent<GameManager>().nLetters < 10)
                    {
                        int chanceNegativeOrPositive = UnityEngine.Random.Range(0, 100);
                        int randomNegative = 0;
                        Debug.Log("in the while");

                        // A negative thought is chosen on a roll above 50 only while negatives
                        // remain; otherwise the else branch tries a positive, so an empty negative
                        // list turns every choice into a positive one.
                        if (chanceNegativeOrPositive > 50 && manager.GetComponent<GameManager>().chosenScenario.L_NegativeHolder.Count > 0)
                        {

                            letter.SetActive(true);


                            letter.GetComponent<Thought>().positive = false;
                            randomNegative = Random.Range(0, manager.GetComponent<GameManager>().chosenScenario.L_NegativeHolder.Count);
                            letter.GetComponent<Thought>().thoughtText = manager.GetComponent<GameManager>().chosenScenario.L_NegativeHolder[randomNegative].negativeThought;

                            // Each behaviour of the chosen negative thought is added as a choice
                            // on the letter, after any choices the letter already holds.
                            for (int j = 0; j <manager.GetComponent<GameManager>().chosenScenario.L_NegativeHolder[randomNegative].L_NegativeBehaviours.Count; j++)
                            {

                                letter.GetComponent<Thought>().choices.Add(manager.GetComponent<GameManager>().chosenScenario.L_NegativeHolder[randomNegative].L_NegativeBehaviours[j].behaviour);
                            }

                            // Removing the thought after copying it keeps thoughts unique across
                            // every chunk that shares this scenario.
                            manager.GetComponent<GameManager>().chosenScenario.L_NegativeHolder.RemoveAt(randomNegative);
                            manager.GetComponent<GameManager>().nLetters += 1;
                            i++;
                        }
                        else
                        {
                            // If positives have also run out, nothing is placed and i does not
                            // advance.
                            if (manager.GetComponent<GameManager>().chosenScenario.L_PositiveHolder.Count > 0) {

                                letter.SetActive(true);

                                letter.GetComponent<Thought>().positive = true;
                                int randomPositive = Random.Range(0, manager.GetComponent<GameManager>().chosenScenario.L_PositiveHolder.Count);
                                letter.GetComponent<Thought>().thoughtText = manager.GetComponent<GameManager>().chosenScenario.L_PositiveHolder[randomPositive].positiveThought;
                                manager.GetComponent<GameManager>().chosenScenario.L_PositiveHolder.RemoveAt(randomPositive);
                                manager.GetComponent<GameManager>().nLetters += 1;
                                i++;
                            }




                        }

                    }
                    else
                    {
                        break;
                    }

                   
                    
                    // Ends the pass as soon as this chunk has placed minLetters letters.
                    if(i >= minLetters)
                    {
                        break;
                    }

                }
            }

            // Stops further passes once the level-wide cap is reached, or once no thought or free
            // slot is left, as no later pass could place a letter.
            if (manager.GetComponent<GameManager>().nLetters >= 10 || manager.GetComponent<GameManager>().chosenScenario.L_PositiveHolder.Count + manager.GetComponent<GameManager>().chosenScenario.L_NegativeHolder.Count == 0 || System.Array.TrueForAll(letters, letter => letter.activeSelf))
            {
                break;
            }

        }


    }

}
