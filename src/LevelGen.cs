/*
 * Builds a level when the scene starts. It places one random start chunk, several random middle
 * chunks and one random end chunk side by side along x from 0. Each chunk goes at the running
 * edge, which then moves right by that chunk's chunkWidth.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LevelGen : MonoBehaviour
{

    public GameObject[] StartChunk;
    public GameObject[] MiddleChunks;
    public GameObject[] endChunk;

    float lastChunkEdge;

    // Start is called before the first frame update
    void Start()
    {
        lastChunkEdge = 0;


        spawnChunks();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void spawnChunks()
    {
        spawn(StartChunk);
        // The int form of Random.Range leaves out the maximum, so Range(4, 5) always returns 4,
        // which gives six chunks in total.
        int numberOfChunks = Random.Range(4, 5);

        for (int i = 0; i < numberOfChunks; i++)
        {
            spawn(MiddleChunks);
        }
        spawn(endChunk);
       
    }

    void spawn(GameObject[] list)
    {
       

        int listRandomiser = Random.Range(0, list.Length);

        Vector3 position = new Vector3(lastChunkEdge, 0);
        GameObject chunk = Instantiate(list[listRandomiser], position, Quaternion.identity);

        // Example: with widths 20 and then 30, the first chunk sits at x 0, the second at 20 and
        // the third at 50.
        lastChunkEdge += chunk.GetComponent<chunk>().chunkWidth;

    }

}
