using UnityEngine;
using UnityEngine.UI;

namespace RecyclingIsMurder
{
    /// <summary>
    /// While showFPS is set, writes the frames per second measured since it was shown into its Text.
    /// </summary>
    public class FPSCounter : MonoBehaviour
    {
        public bool showFPS;

        private Text fpsText;
        private int frames;
        private float elapsed;

        void Awake()
        {
            fpsText = GetComponent<Text>();
        }

        void Update()
        {
            if (showFPS)
            {
                frames++;
                elapsed += Time.deltaTime;
                fpsText.text = string.Format("{0:0} FPS", frames / elapsed);
            }
        }

        // Starts a new measurement; hidden, the counter shows nothing.
        public void Show()
        {
            frames = 0;
            elapsed = 0f;
            fpsText.text = string.Empty;
        }
    }
}
