using UnityEngine;
using UnityEngine.SceneManagement;

public class bed : MonoBehaviour
{

    public GameManager GM;

    // Start is called before the first frame update
    void Start()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();

    }


    // Update is called once per frame
    void Update()
    {

    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            // The level ends only with exactly 10 letters picked up; touching the bed earlier does
            // nothing.
            if (GM.lettersPickedUp == 10)
            {
                GM.endGame();
            }
           
        }



    }
}
