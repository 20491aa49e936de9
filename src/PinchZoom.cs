using UnityEngine;

/// <summary>
/// A two-finger pinch scales the whole canvas; any other touch count does nothing.
/// </summary>
public class PinchZoom : MonoBehaviour {
    public Canvas canvas;

    public float zoomSpeed = 0.5f;

    void Update () {
        if (Input.touchCount == 2)
        {
            // Store both touches.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            // Find the position in the previous frame of each touch.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            // Distances are in screen pixels. For example, fingers going from 200 to 220 px apart
            // give a diff of -20, and at zoomSpeed 0.5 the scale factor grows by 10.
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;


            // ... change the canvas size based on the change in distance between the touches.
            canvas.scaleFactor -= deltaMagnitudeDiff * zoomSpeed;

            // Make sure the scale factor never drops below 0.1.
            canvas.scaleFactor = Mathf.Max(canvas.scaleFactor, 0.1f);
        }    
    }
}
