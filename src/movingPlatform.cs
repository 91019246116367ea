/*
 * Moves a platform back and forth between two marker objects, along x when horizontal is set and
 * along y otherwise. In each LateUpdate it switches target when it is within 0.5 units of an end,
 * then moves part of the way toward the target with Lerp, so it slows near each end. A Player that
 * touches it becomes its child and rides along, and is released when contact ends.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class movingPlatform : MonoBehaviour
{

    public GameObject leftPos;
    public GameObject rightPos;
    public bool horizontal;
    public Transform target;
    public float speed;


    // Start is called before the first frame update
    void Start()
    {
        // The platform first heads toward rightPos, which must have the larger coordinate on the
        // moving axis.
        target = rightPos.transform;
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    void LateUpdate()
    {

        if (horizontal)
        {
            // Lerp closes a fraction of the gap each frame and never quite arrives, so the 0.5
            // margin is what makes the platform turn around; with speed 2 and a frame of 0.02
            // seconds, it closes 4 percent of the gap.
            if (transform.position.x >= rightPos.transform.position.x - 0.5)
            {
                target = leftPos.transform;
            }
            else if (transform.position.x <= leftPos.transform.position.x + 0.5)
            {
                target = rightPos.transform;
            }
            // The two-argument Vector3 constructor sets z to 0.
            transform.position = new Vector3(Mathf.Lerp(transform.position.x, target.position.x, Time.deltaTime * speed), transform.position.y);
        }
        else
        {
            if (transform.position.y >= rightPos.transform.position.y - 0.5)
            {
                target = leftPos.transform;
            }
            else if (transform.position.y <= leftPos.transform.position.y + 0.5)
            {
                target = rightPos.transform;
            }
            transform.position = new Vector3(transform.position.x, Mathf.Lerp(transform.position.y, target.position.y, Time.deltaTime * speed));
        }
    }


    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // As a child, the player moves with the platform's transform.
            coll.gameObject.transform.SetParent(this.gameObject.transform);
        }
    }

    private void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            coll.gameObject.transform.parent = null;
        }
    }

}
