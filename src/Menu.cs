using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using UnityEngine.EventSystems;

namespace RecyclingIsMurder
{
    public class Menu : MonoBehaviour
    {
        float startRotation;

        bool visible = false;

        // Gameobjects
        [SerializeField]
        private GameObject menu;
        // Menu screen objects
        [SerializeField]
        private GameObject main;
        [SerializeField]
        private GameObject options;
        [SerializeField]
        private GameObject credits;

        [SerializeField]
        private Movement movement;

        // Buttons in main menu
        [SerializeField]
        private GameObject startButton;
        [SerializeField]
        private GameObject restartButton;
        [SerializeField]
        private GameObject effectsButton;
        [SerializeField]
        private GameObject fpsButton;

        Quaternion rotationOnShow;

        Controller character;
        UnityEngine.Camera camera;
        GraphicRaycaster grc;
        FPSCounter fpsCounter;
        bool cursorLocked;

        void Start()
        {
            character = GameObject.FindGameObjectWithTag("Player").GetComponent<Controller>();
            camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            fpsCounter = GameObject.FindGameObjectWithTag("FPSCounter").GetComponent<FPSCounter>();
            startRotation = character.transform.rotation.eulerAngles.y;
            visible = true;
            // Game.paused is set from visible wherever visible changes in this class, so showing
            // the menu and pausing go together.
            Game.paused = visible;
            menu.SetActive(visible);
        }

        void OnGui()
        {
        }

        void LateUpdate()
        {
            if (Input.GetKeyDown(KeyCode.P))
            {
                ToggleCameraEffects();
            }
            if (Input.GetKeyDown(KeyCode.I))
            {
                ToggleFPSCounter();
            }
            // The cursor is hidden every frame, including while the menu is open.
            Cursor.visible = false;
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                visible = !visible;
                menu.SetActive(visible);
                Game.paused = visible;

                if (visible)
                {
                    // Yaw is captured only when the menu opens, so turning while it is open
                    // doesn't move it.
                    startRotation = character.transform.rotation.eulerAngles.y;
                }
            }

            if(visible)
            {
                this.transform.rotation = Quaternion.Euler(0, startRotation, 0);
            }
        }

        #region Menu Tabs
        /// <summary>
        /// The tabs are exclusive: each Show method enables one of main, options and credits and
        /// disables the other two.
        /// </summary>
        public void ShowMain()
        {
            main.SetActive(true);
            options.SetActive(false);
            credits.SetActive(false);
        }

        public void ShowOptions()
        {
            options.SetActive(true);
            main.SetActive(false);
            credits.SetActive(false);
        }

        public void ShowCredits()
        {
            credits.SetActive(true);
            main.SetActive(false);
            options.SetActive(false);
        }

        #endregion
        #region Control methods
        public void StartGame()
        {
            visible = false;
            Game.paused = visible;
            menu.SetActive(visible);
            // The label sits on the start button's first child; after the first start it reads
            // Resume and the restart button appears.
            Text startButtonText = startButton.transform.GetChild(0).GetComponent<Text>();
            startButtonText.text = "Resume";

            restartButton.SetActive(true);
            Cursor.visible = false;
        }

        public void RestartGame()
        {
            // Reloads the scene at build index 0.
            Application.LoadLevel(0);
        }

        public void ResumeGame()
        {
            visible = false;
            Game.paused = visible;
            menu.SetActive(visible);
            startButton.SetActive(false);
            restartButton.SetActive(true);
            Cursor.visible = false;
        }

        public void ToggleComfortMode(bool comfort)
        {
            movement.comfortMode = comfort;
            Debug.Log("Comfort mode set to "+ comfort);
        }

        public void ToggleFPSCounter()
        {
            // Flips showFPS and then calls Show; the label then names what the next click will do.
            fpsCounter.showFPS = fpsCounter.showFPS ? false : true;
            fpsCounter.Show();

            Text fpsButtonText = fpsButton.transform.GetChild(0).GetComponent<Text>();
            if (fpsCounter.showFPS)
            {
                fpsButtonText.text = "Hide FPS Count";
            }
            else
            {
                fpsButtonText.text = "Show FPS Count";
            }
        }

        /// <summary>
        /// Sets only the pause flag; the menu's visibility is left as it is.
        /// </summary>
        public void TogglePause(bool pause)
        {
            Game.paused = pause;
            Debug.Log("Game mode pause is " + pause);
        }

        public void Exit()
        {
            Application.Quit();
        }
        #endregion

        public void CheckMenuButtons(RaycastHit hit)
        {
        }

        public void ToggleCameraEffects()
        {
            // Toggles the camera's PostProcessingBehaviour and relabels the effects button; if the
            // camera has no such component, nothing changes.
            PostProcessingBehaviour pbehavior = camera.GetComponent<PostProcessingBehaviour>();
            Text effectButtonText = effectsButton.transform.GetChild(0).GetComponent<Text>();

            if (pbehavior != null)
            {
                if (pbehavior.enabled)
                {
                    pbehavior.enabled = false;
                    effectButtonText.text = "Effect on";
                }
                else
                {
                    pbehavior.enabled = true;
                    effectButtonText.text = "Effects off";
                }
            }
        }
    }
}
