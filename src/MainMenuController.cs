/*
 * Menu actions that each load one scene by name in single mode, replacing the current scene; one
 * opens a news page in the browser.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{
    public GameObject popup;

    /// <summary>
    /// Set once when the menu starts, this keeps the screen from dimming for the rest of the run.
    /// </summary>
    void Start() {
        // Updating the sleep timeout to NERVER SLEEP
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void SkipLogo() {
        SceneManager.LoadSceneAsync("MainMenu", LoadSceneMode.Single);
    }
    /// <summary>
    /// The popup is shown before the asynchronous load begins, and it stays up until the Comic
    /// scene replaces this one.
    /// </summary>
    public void LoadComicScene() {
        popup.SetActive(true);
        SceneManager.LoadSceneAsync("Comic", LoadSceneMode.Single);
    }

    public void LoadMenuScene() {
        SceneManager.LoadSceneAsync("MainMenu", LoadSceneMode.Single);
    }

    public void LoadDonationScene()
    {
        SceneManager.LoadSceneAsync("Store", LoadSceneMode.Single);
    }

    public void LoadSosScene()
    {
        SceneManager.LoadSceneAsync("Sos", LoadSceneMode.Single);
    }

    public void LoadPrologoScene()
    {
        SceneManager.LoadSceneAsync("Prologo", LoadSceneMode.Single);
    }

    public void OpenNews() {
        Application.OpenURL("https://news.example/");
    }
}
