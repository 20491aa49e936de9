/*
 * Holds the active page number, writes it to the page text field on every set, and keeps three
 * PageControllers loaded with the previous, active and next pages. nextPage and previousPage
 * change the number and set the animator's "page" parameter to 1 or -1. reloadPages refills the
 * controllers, and relocate sets the parameter back to 0.
 */
using TMPro;
using UnityEngine;

public class Pagination : MonoBehaviour
{
    public PageController previousPageController;
    public PageController activePageController;
    public PageController nextPageController;
    public TMP_InputField pageText;

    private Animator movementAnimator;

    private int _activePage;

    public int activePage
    {
        get
        {
            return _activePage;
        }
        private set
        {
            _activePage = value;
            pageText.text = _activePage.ToString ();
        }
    }

    void Start()
    {
        // Resumes from the page StorageController saved; pageText must be assigned, because the
        // setter writes to it.
        activePage = StorageController.loadPage();
        movementAnimator = GetComponent<Animator>();
    }

    public void nextStrip(){
        Animator animator = activePageController.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.SetInteger("strip", animator.GetInteger("strip") + 1);
            Debug.Log("Siguiente vineta PAGINATION");
        }
    }

    public void nextPage()
    {
        // At TOTAL_PAGES here, or at 1 in previousPage, nothing changes and no movement is
        // triggered.
        if (activePage == Properties.TOTAL_PAGES) { 
            return;
        }
        Debug.Log("Siguiente pagina");
        activePage++;
        movementAnimator.SetInteger("page", 1);
    }

    public void previousPage()
    {
        if (activePage == 1)
        {
            return;
        }
        activePage--;
        movementAnimator.SetInteger("page", -1);
    }

    /// <summary>
    /// Neighbours load only when they exist, so on page 1 the previous controller keeps its old
    /// page and on the last page the next controller does. One second later the active page's strip
    /// is stepped up by one.
    /// </summary>
    public void reloadPages() {
        activePageController.loadPage(activePage);
        if (activePage >= 1) {
            Invoke("nextStrip", 1);
        }
        if (activePage-1 >= 1)
        {
            previousPageController.loadPage(activePage - 1);
        }
        if (activePage+1 <= Properties.TOTAL_PAGES) { 
            nextPageController.loadPage(activePage + 1);
        }
    }

    public void relocate() {
        movementAnimator.SetInteger("page", 0);
    }

    public void cancelInvoke() {
        CancelInvoke();
    }

    /// <summary>
    /// The page is used as given, with no range check, and then all three pages reload.
    /// </summary>
    public void loadCustomPage(int page) {
        activePage = page;
        reloadPages();
    }
}
