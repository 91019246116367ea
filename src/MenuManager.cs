/*
 * Handles menu and in-game buttons. It writes the player's animal, gender and name into the
 * persistent GameManager and changes the preview sprites to match. It shows one of four menu
 * panels at a time and starts play through GameManager.selectScenario. When returning to the menu
 * or quitting, it destroys the GameManager object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{

    private GameManager GM;
    private GameObject manager;

    public GameObject PlayMenu;
    public GameObject HelpMenu;
    public GameObject ResourcesMenu;
    public GameObject CreditsMenu;

    public Sprite MaleSprite;
    public Sprite FemaleSprite;

    public Sprite HorseSprite;
    public Sprite BunnySprite;
    public Sprite CatSprite;
    public Sprite DogSprite;

    // Start is called before the first frame update
    void Start()
    {
        // Needs an object named GameManager in the scene; every button handler uses these
        // references, so Start must run first.
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        manager = GameObject.Find("GameManager");
    }

    // Update is called once per frame
    void Update()
    {
      
    }

    /// <summary>
    /// The button passes an int from 0 to 3 that follows the order of GameManager.playerAnimal; any
    /// other value is still cast and stored but changes no sprite.
    /// </summary>
    public void setAnimal(int animal)
    {

        GM._playerAnimal = (GameManager.playerAnimal)animal;
        if(animal == 0)
        {
            GameObject.Find("AnimalChosen").GetComponent<Image>().sprite = DogSprite;
        }
        if (animal == 1)
        {
            GameObject.Find("AnimalChosen").GetComponent<Image>().sprite = BunnySprite;
        }
        if (animal == 2)
        {
            GameObject.Find("AnimalChosen").GetComponent<Image>().sprite = CatSprite;
        }
        if (animal == 3)
        {
            GameObject.Find("AnimalChosen").GetComponent<Image>().sprite = HorseSprite;
        }

    }



    public void setName(string name)
    {
        GM.PlayerName = name;
    }

    /// <summary>
    /// 0 selects male and 1 selects female; any other value is stored in the enum but leaves the
    /// preview sprite as it is.
    /// </summary>
    public void setGender(int gender)
    {

        GM._playerGender = (GameManager.playerGender)gender;
        if (gender == 0)
        {
            GameObject.Find("PlayerChosen").GetComponent<Image>().sprite = MaleSprite;
        } else if(gender == 1)
        {
            GameObject.Find("PlayerChosen").GetComponent<Image>().sprite = FemaleSprite;
        }
      

    }

    /// <summary>
    /// GameManager picks the scenario and loads the level scene.
    /// </summary>
    public void playGame()
    {
        GM.selectScenario();
    }

    /// <summary>
    /// Each of the four panel buttons shows its own panel and hides the other three.
    /// </summary>
    public void PlayGameMenuButton()
    {
        PlayMenu.SetActive(true);
        HelpMenu.SetActive(false);
        ResourcesMenu.SetActive(false);
        CreditsMenu.SetActive(false);
    }

    public void HelpMenuButton()
    {
        PlayMenu.SetActive(false);
        HelpMenu.SetActive(true);
        ResourcesMenu.SetActive(false);
        CreditsMenu.SetActive(false);
    }

    public void ResourcesMenuButton()
    {
        PlayMenu.SetActive(false);
        HelpMenu.SetActive(false);
        ResourcesMenu.SetActive(true);
        CreditsMenu.SetActive(false);
    }

    public void CreditsMenuButton()
    {
        PlayMenu.SetActive(false);
        HelpMenu.SetActive(false);
        ResourcesMenu.SetActive(false);
        CreditsMenu.SetActive(true);
    }

    /// <summary>
    /// Clears the counters first and then removes the persistent GameManager before the Menu scene
    /// loads.
    /// </summary>
    public void PauseMenuButton()
    {
        GM.resetValues();
        Destroy(manager);
        SceneManager.LoadScene("Menu");
    }


    /// <summary>
    /// Removes the scenario intro screen and lets the player move; player_CanMove starts false, so
    /// the player cannot move before this runs.
    /// </summary>
    public void StartScenario()
    {
        Destroy(GameObject.Find("ScenarioScreen"));
        GameObject.Find("Player").GetComponent<player>().player_CanMove = true;

    }

    /// <summary>
    /// Application.Quit has no effect inside the editor.
    /// </summary>
    public void quitGame()
    {
        Destroy(manager);
        Application.Quit();


    }

}
