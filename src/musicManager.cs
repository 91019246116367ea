/*
 * Plays one music clip per scene, chosen by the scene's build index, and survives scene loads.
 * Each frame it compares the active scene with the last one. When the scene changes, it fades the
 * current clip out. Whenever the source is idle, it starts a fade-in of the current scene's clip.
 * Setting canPlay to false stops the source on every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class musicManager : MonoBehaviour
{

    public AudioSource source;
    /// <summary>
    /// Indexed by build index, so it needs an entry for every scene up to the highest index that
    /// gets loaded.
    /// </summary>
    public AudioClip[] music;
    public float volume;
    public float maxVolume;
    public float fadeTime;
    private int currentScene;
    private int lastScene;

    public bool canPlay = true;


    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        lastScene = SceneManager.GetActiveScene().buildIndex;

    }


    // Update is called once per frame
    void Update()
    {
        currentScene = SceneManager.GetActiveScene().buildIndex;
        // Copies the source volume into a field that can be viewed in the inspector.
        volume = source.volume;

        if (canPlay)
        {
            handleMusic();
        }
        else
        {
            source.Stop();
        }
      
        
    }

    IEnumerator fadeMusicIn(AudioSource source, float fadeTime)
    {
        source.clip = music[currentScene];
        source.Play();
        source.volume = 0;
        // Volume rises by deltaTime / fadeTime each time the coroutine resumes, so at one step per
        // frame a full rise of 1 takes about fadeTime seconds, and maxVolume 0.5 takes about half
        // that.
        while (source.volume < maxVolume)
        {
            source.volume += Time.deltaTime / fadeTime;
            yield return new WaitForSeconds(0.01f);
        }
    }


    IEnumerator fadeMusicOut(AudioSource source, float fadeTime)
    {

        while (source.volume > 0)
        {
            source.volume -= Time.deltaTime / fadeTime;
            // Stopping at silence sets isPlaying to false, which makes handleMusic start the new
            // scene's fade-in.
            if (source.volume <= 0)
            {
                source.Stop();
                yield break;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    void changeMusic()
    {

        // Updating lastScene at once means a scene change starts only one fade-out.
        lastScene = currentScene;


        // Fades run one at a time: handleMusic fades the new clip in once this fade-out stops the
        // source.
        StopAllCoroutines();
        StartCoroutine(fadeMusicOut(source, fadeTime));

    }



    void handleMusic()
    {

        if (lastScene != currentScene)
        {
            changeMusic();
        }


        // This also runs when a clip ends by itself, so the same clip fades in again.
        if (!source.isPlaying)
        {
            StartCoroutine(fadeMusicIn(source, fadeTime));
        }




    }







}
