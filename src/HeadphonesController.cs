/*
 * Loads the MainMenu scene five seconds after start, or at once through SkipLogo; ModeSelect
 * starts the same five-second coroutine again by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class HeadphonesController : MonoBehaviour
{
    public void SkipLogo() {
        SceneManager.LoadSceneAsync("MainMenu", LoadSceneMode.Single);
    }

    public void ModeSelect() {
        StartCoroutine("Start");
    }
    IEnumerator Start()
    {
        yield return new WaitForSeconds(5);
        SceneManager.LoadSceneAsync("MainMenu", LoadSceneMode.Single);
    }
}
