/*
 * Sizes a UI RectTransform once at Start to cover the screen, based on the tk2d camera's native
 * resolution.
 */
using UnityEngine;

namespace MiniGame
{
    // 캔버스 스케일
    public class CanvasScalerForTk2dCamera : MonoBehaviour
    {

        public tk2dCamera sourceTk2dCamera;    // 카메라

        RectTransform rectTransform;

        void Awake()
        {
            rectTransform = GetComponent<RectTransform>();
        }

        void Start()
        {
            SetScale();
        }

        private void SetScale()
        {
            // If the native height/width ratio is larger than the screen's, height stays native
            // and width follows the screen aspect with a floor of 960. Otherwise width stays
            // native and height follows, capped at 720.
            if ((float)sourceTk2dCamera.nativeResolutionHeight / (float)sourceTk2dCamera.nativeResolutionWidth > (float)Screen.height / (float)Screen.width)
            {
                float width = sourceTk2dCamera.nativeResolutionHeight * (float)Screen.width / Screen.height;
                if (width < 960f) width = 960f;

                // Example: native 960x720 on a 1920x1080 screen gives 720*1920/1080 = 1280 wide,
                // so sizeDelta becomes 1282 by 722.
                rectTransform.sizeDelta = new Vector2(width + 2, sourceTk2dCamera.nativeResolutionHeight + 2);
            }
            else
            {
                float height = sourceTk2dCamera.nativeResolutionWidth / (float)Screen.width * Screen.height;
                if (height > 720f) height = 720f;

                rectTransform.sizeDelta = new Vector2(sourceTk2dCamera.nativeResolutionWidth + 2, height + 2);
            }
        }

        void Update()
        {

        }
    }
}
