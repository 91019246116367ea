/*
 * Shows or hides the pause canvas on the first child and sets Time.timeScale to 0 or 1 to freeze
 * or resume the game; player calls togglePause when the Pause button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pausing : MonoBehaviour
{

    public GameObject _canvas;
    // Start is called before the first frame update
    void Start()
    {
         // The canvas must be the first child, and it starts hidden.
         _canvas = transform.GetChild(0).gameObject;
        _canvas.GetComponent<Canvas>().enabled = false;
    }

    public void togglePause()
    {
        Debug.Log("toggle pause");
        _canvas.GetComponent<Canvas>().enabled = !_canvas.GetComponent<Canvas>().enabled;
        // Any timeScale other than 1 becomes 1, so a toggle from 0 resumes the game.
        Time.timeScale = Time.timeScale == 1 ? 0 : 1;

    }


    public void pause()
    {
        _canvas.GetComponent<Canvas>().enabled = true;
        Time.timeScale = 0;

    }

    public void unPause()
    {
        _canvas.GetComponent<Canvas>().enabled = false;
        Time.timeScale = 1;

    }
}
