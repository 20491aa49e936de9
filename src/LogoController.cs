/*
 * Loads the Headphones scene five seconds after start, or at once through SkipLogo; ModeSelect
 * starts the same five-second coroutine again by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LogoController : MonoBehaviour
{
    public void SkipLogo()
    {
        SceneManager.LoadSceneAsync("Headphones", LoadSceneMode.Single);
    }

    public void ModeSelect()
    {
        StartCoroutine("Start");
    }
    IEnumerator Start()
    {
        yield return new WaitForSeconds(5);
        SceneManager.LoadSceneAsync("Headphones", LoadSceneMode.Single);
    }
}
