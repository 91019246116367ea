/*
 * Moves the attached UI element upward every frame and, once its y position reaches maxHeight,
 * puts it back at startingHeight, so the credits scroll in a loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsScrolling : MonoBehaviour
{

    public float speed;
    public float maxHeight;
    public float startingHeight;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(GetComponent<RectTransform>().position.y < maxHeight)
        {
            // Scaling by Time.deltaTime makes speed a rate per second: with speed 50 the element
            // rises 50 units each second at any frame rate.
            GetComponent<RectTransform>().position = new Vector3(GetComponent<RectTransform>().position.x, GetComponent<RectTransform>().position.y+ Time.deltaTime * speed, GetComponent<RectTransform>().position.z);
        }
        else
        {
            GetComponent<RectTransform>().position = new Vector3(GetComponent<RectTransform>().position.x, startingHeight, GetComponent<RectTransform>().position.z);
        }
    }
}
