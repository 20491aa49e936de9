/*
 * Drives comic reading. Strips advance or rewind through the integer "strip" parameter on the
 * Animator under the active page, and page turns are handed to Pagination. In manual mode each
 * action disables every control button and re-enables them with a delayed Invoke, so they stay
 * inactive during the transition. Auto-play begins in Start and schedules nextStrip after the
 * current audio clip ends. stopAutoMode cancels pending Invokes here and in Pagination and
 * silences the page audio.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ComicController : MonoBehaviour
{
    public Pagination pagination;

    public GameObject activePageController;

    public Button btnPlay;
    public Button btnPause;
    public Button btnNextStrip;
    public Button btnPreviousStrip;
    public Button btnNextPage;
    public Button btnPreviousPage;

    /// <summary>
    /// While true, navigation skips the button lock-out, and previousStrip never turns back a page.
    /// </summary>
    public bool autoMode;
    /// <summary>
    /// Cleared by stopAutoMode; when null, playAutoMode advances at once.
    /// </summary>
    public AudioSource currentAudio;
    public TMP_InputField pageInput;

    public GameObject popup;

    void Start()
    {
        autoMode = false;
        playAutoMode();
    }

    /// <summary>
    /// Schedules nextStrip by name, so stopAutoMode's CancelInvoke drops it.
    /// </summary>
    public void nextStripWithDelay(float delay)
    {
        Invoke("nextStrip", delay);
        Debug.LogWarning("Invocando en " + delay);
    }

    public void nextStrip()
    {
        if (!autoMode)
        {
            disableAllControlButtons();
            Invoke("enableAllControlButtons", 0.5f);
        }

        Animator animator = activePageController.GetComponentInChildren<Animator>();
        int nextStrip = animator.GetInteger("strip") + 1;
        int actualPage = pagination.activePage;
        Debug.Log("Siguiente viñeta COMIC CONTROLLER");

        // PAGE_STRIPS is indexed from zero while pages start at 1. When the next strip equals that
        // entry, the page turns instead. Example: page 3 with entry 4 at strip 3 gives nextStrip
        // 4, so Pagination.nextPage runs.
        if (Properties.PAGE_STRIPS[actualPage - 1] == nextStrip)
        {
            pagination.nextPage();
        }
        else
        {
            animator.SetInteger("strip", nextStrip);
        }
    }

    public void previousStrip()
    {
        if (!autoMode)
        {
            disableAllControlButtons();
            Invoke("enableAllControlButtons", 0.5f);
        }
        Animator animator = activePageController.GetComponentInChildren<Animator>();
        // Here nextStrip is the current strip plus one, so the test checks for strip 0 and the
        // else sets the current strip minus one. Example: strip 2 gives 3, and the animator goes
        // to strip 1.
        int nextStrip = animator.GetInteger("strip") + 1;
        if (nextStrip == 1 && !autoMode)
        { 
            pagination.previousPage();
        }
        else
        {
            animator.SetInteger("strip", nextStrip - 2);
        }
    }

    /// <summary>
    /// Runs on input edits. Text that fails to parse becomes 0 and clamps to 1, and numbers stay
    /// within 1 to TOTAL_PAGES. Example: 999 with 50 pages shows 50.
    /// </summary>
    public void onPageChange() {
		if (pageInput.text.Length > 0) {
			int number;
			Int32.TryParse (pageInput.text, out number);
			number = Mathf.Clamp (number, 1, Properties.TOTAL_PAGES);
			pageInput.text = number.ToString ();
		}
	}

	/// <summary>
	/// Shows the popup, stops auto-play and locks the buttons for three seconds; the page itself
	/// loads one second later while the popup is shown.
	/// </summary>
	public void loadCustomPage()
    {
        this.popup.SetActive(true);
        stopAutoMode();
        disableAllControlButtons();
        Invoke("enableAllControlButtons", 3);
        Invoke("loadCustomPageWithDelay", 1);
	}

    private void loadCustomPageWithDelay()
    {
        // Empty input loads page 1; otherwise the parsed number is passed on, or 0 if parsing
        // fails.
        int pageNumber;
        if (pageInput.text.Length > 0)
        { 
            Int32.TryParse(pageInput.text, out pageNumber);
        }
        else {
            pageNumber = 1;
        }
        pagination.loadCustomPage(pageNumber);
        popup.SetActive(false);
    }

    /// <summary>
    /// In manual mode a page turn locks the buttons for two seconds, against half a second for a
    /// strip.
    /// </summary>
    public void nextPage()
    {
        if (!autoMode)
        {
            disableAllControlButtons();
            Invoke("enableAllControlButtons", 2);
        }
        pagination.nextPage();
    }

    public void previousPage() { 
        if (!autoMode)
        {
            disableAllControlButtons();
            Invoke("enableAllControlButtons", 2);
        }
        pagination.previousPage();
    }

    void enableAllControlButtons() {
        this.btnPause.interactable = true;
        this.btnPlay.interactable = true;
        this.btnNextStrip.interactable = true;
        this.btnPreviousStrip.interactable = true;
        this.btnNextPage.interactable = true;
        this.btnPreviousPage.interactable = true;
    }
    void disableAllControlButtons() {
        this.btnPause.interactable = false;
        this.btnPlay.interactable = false;
        this.btnNextStrip.interactable = false;
        this.btnPreviousStrip.interactable = false;
        this.btnNextPage.interactable = false;
        this.btnPreviousPage.interactable = false;
    }

    /// <summary>
    /// Disables every button except Pause. With no audio it advances at once. With audio still
    /// playing it waits for the rest of the clip plus 0.5 s, so a 10 s clip at 4 s waits 6.5 s.
    /// With audio stopped it steps back one strip and advances again after 0.1 s.
    /// </summary>
    public void playAutoMode()
    {
        autoMode = true;
        this.btnPlay.interactable = false;
        this.btnNextStrip.interactable = false;
        this.btnPreviousStrip.interactable = false;
        this.btnNextPage.interactable = false;
        this.btnPreviousPage.interactable = false;
        if (currentAudio == null)
        {
            nextStrip();
        }
        else if (currentAudio.isPlaying)
        {
            nextStripWithDelay(currentAudio.clip.length - currentAudio.time + 0.5f);
        }
        else
        {
            previousStrip();
            nextStripWithDelay(0.1f);
        }
    }

    /// <summary>
    /// Clears the audio reference so the next playAutoMode advances at once. It also stops every
    /// AudioSource under the active page and re-enables the buttons that playAutoMode disabled.
    /// </summary>
    public void stopAutoMode() {
        currentAudio = null;
        autoMode = false;
        CancelInvoke();
        pagination.cancelInvoke();
        AudioSource[] audios = activePageController.GetComponentsInChildren<AudioSource>();
        for (int a = 0; a < audios.Length; a++)
        {
            audios[a].Stop();
        }
        this.btnPlay.interactable = true;
        this.btnNextStrip.interactable = true;
        this.btnPreviousStrip.interactable = true;
        this.btnNextPage.interactable = true;
        this.btnPreviousPage.interactable = true;
    }
}
