/*
 * Fits the camera viewport to a 9:16 portrait ratio (0.5625) by shrinking and centring its rect;
 * screens whose ratio rounds to 0.75 keep the full view.
 */
using UnityEngine;

public class CustomCamera : MonoBehaviour {
    
    void Start() {
        float desiredRatio = 0.5625f;
        float screenRatio = (float) Screen.width / Screen.height;
        Debug.LogWarning("aspect ratio -- "+screenRatio);
        Debug.LogWarning("4:3 -- "+(float) 3/4);
        Debug.LogWarning("4:3 -- "+ System.Math.Round(screenRatio,2));
        // Example: 1080x2400 gives 0.45, so scaleheight is 0.8, the height becomes 0.8 and y is
        // 0.1. At 1080x1920 scaleheight is exactly 1, so the width branch keeps the full width.
        float scaleheight = screenRatio / desiredRatio;
        Camera c = GetComponent<Camera>();

        if (System.Math.Round(screenRatio,2) == 0.75) { 
            return;
        }
        else { 
            if (scaleheight < 1.0f){
                Rect rect = c.rect;
                rect.width = 1.0f;
                rect.height = scaleheight;
                rect.x = 0;
                rect.y = (1.0f - scaleheight) / 2.0f;
                c.rect = rect;
            } else { 
                float scalewidth = 1f / scaleheight;
                Rect rect = c.rect;
                rect.width = scalewidth;
                rect.height = 1.0f;
                rect.x = (1.0f - scalewidth) / 2.0f;
                rect.y = 0;
                c.rect = rect;
            }
        }
    }
}
