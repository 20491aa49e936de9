/*
 * Stops the comic's auto-play and saves the active page number each time the app loses focus.
 */
using UnityEngine;

public class ApplicationQuitController : MonoBehaviour
{
    public ComicController comicController;
    void OnApplicationFocus(bool hasFocus)
    {
            if(!hasFocus)
        {
            Debug.Log("Pierde foco");
            comicController.stopAutoMode();
            StorageController.savePage(comicController.pagination.activePage);
        }
    }
}
