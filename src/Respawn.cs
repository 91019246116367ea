using UnityEngine;
using UnityEngine.SceneManagement;


public class Respawn : MonoBehaviour
{

    


    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Any object tagged Player that enters moves the object named "Player" to "respawnPoint"; its
    /// velocity is unchanged.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {

        if (collision.tag == "Player")
        {

            GameObject.Find("Player").transform.position = GameObject.Find("respawnPoint").transform.position;

        }


    }

}
