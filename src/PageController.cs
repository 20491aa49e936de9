/*
 * Swaps the page prefab shown under this transform: loadPage instantiates Resources Pages/Page
 * N/PageN as a child, then destroys the old page.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PageController : MonoBehaviour
{
    public GameObject page;

    public void loadPage (int numPage) {
        // If no page is assigned yet, nothing loads.
        if (page != null) {
            GameObject oldPage = page;
            page = Instantiate(Resources.Load<GameObject>("Pages/Page " + numPage + "/Page" + numPage), transform);
            // On the last page, the new page's first Button is rewired after one second to open
            // the Store scene.
            if (numPage == Properties.TOTAL_PAGES)
            {
                Invoke("addButtonListener",1);
            } 
            
            Vector3 auxImgPosition = page.GetComponentInChildren<Image>().transform.position;
            // Sets the first Image's world z to 0 and keeps x and y.
            page.GetComponentInChildren<Image>().transform.position = new Vector3(auxImgPosition.x, auxImgPosition.y, 0);
            Destroy(oldPage);
        }
    }

    private void addButtonListener() {
        page.GetComponentInChildren<Button>().onClick.RemoveAllListeners();
        page.GetComponentInChildren<Button>().onClick.AddListener(delegate () {
            SceneManager.LoadSceneAsync("Store", LoadSceneMode.Single);
        });
    }
}
