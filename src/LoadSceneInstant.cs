/*
 * Once this object starts, it waits delayTime seconds and then loads the scene named sceneName in
 * place of the open scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneInstant : MonoBehaviour
{
    public string sceneName;
    public float delayTime;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(loadScene());
    }

    IEnumerator loadScene()
    {
        // This counts scaled game time, so a timeScale of zero holds the load indefinitely.
        yield return new WaitForSeconds(delayTime);
        SceneManager.LoadScene(sceneName);
    }
}
