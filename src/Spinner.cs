/*
 * Animates a loading spinner once the level has been loaded for a second. Each frame it rotates
 * the Image and grows or shrinks its fill, switching direction at the limits.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spinner : MonoBehaviour 
{
    private RectTransform rectComponent;
    private Image progress;
    private bool increment;
    private float rotateSpeed = 400f;

    // Start is called before the first frame update
    void Start()
    {
        rectComponent = GetComponent<RectTransform>();
        progress = GetComponent<Image>();
        increment = true;
    }

    // Update is called once per frame
    void Update()
    {
        if(Time.timeSinceLevelLoad >= 1) { 
            if (increment)
            {
                // The fill grows by 2% of its current value per frame, so a fill of exactly 0
                // would never change.
                progress.fillAmount += progress.fillAmount * 0.02f;
            }
            else
            {
                progress.fillAmount -= progress.fillAmount * 0.02f;
            }

            // Limit fillAmount.  
            if (progress.fillAmount >= 1.0f)
            {
                increment = false;
            }

            // Reversing at 0.02 keeps the proportional shrink from creeping toward zero, where the
            // fill would stop visibly changing.
            if (progress.fillAmount <= 0.02f)
            {
                increment = true;
            }

            // Rotation is scaled by deltaTime, giving 400 degrees per second at any frame rate,
            // while the fill change is per frame.
            rectComponent.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
        }

    }
}
