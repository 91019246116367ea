using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps the speech bubble box, mood sprites and sounds, and survives scene loads once Start has
/// run.
/// </summary>
public class speechBubbleManager : MonoBehaviour
{
    public GameObject textBox;
    public Sprite[] happy;
    public Sprite[] angry;
    public AudioClip uplifting;
    public AudioClip scaryBoi;
    public AudioSource sound;

    #region Singleton instance
    private static speechBubbleManager instance;
    
    public static speechBubbleManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The first access looks the scene up once and caches the result; it stays null if
                // no such component exists.
                instance = FindObjectOfType<speechBubbleManager>();
            }

            return instance;
        }
    }
   
    
    private void Awake()
    {
        // Hides the prefab before Start clones it, so the clone also starts hidden.
        textBox.gameObject.SetActive(false);
    }
    #endregion
    void Start()
    {
        textBox = Instantiate(textBox);
        // The box is kept with the manager, which Instance keeps using in later levels.
        DontDestroyOnLoad(textBox);
        DontDestroyOnLoad(this.gameObject);

    }

    // Update is called once per frame
    void Update()
    {

    }


}
