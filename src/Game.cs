/*
 * Holds game-wide static switches that other classes read, copying two inspector toggles into them
 * in Awake, before this object's Start. Start fills the required LevelLoader's scene name list
 * with four fixed test scene names. The Halted property reads and writes a private static flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using RecyclingIsMurder;

namespace RecyclingIsMurder
{
    [RequireComponent(typeof (LevelLoader))]
    public class Game : MonoBehaviour
    {
        public LevelLoader levelLoader;

        // Set in inspector
        public bool autoHideRooms = true;
        public bool showLogMessages = true;

        #region Static to be used other places
        /// <summary>
        /// Statics are shared by every Game instance for the whole run, so the last Awake to run
        /// decides hideRoomsOnStart and log.
        /// </summary>
        public static bool hideRoomsOnStart = true;
        public static bool testMode = true;
        public static bool shaderHighLighting = true;
        public static bool paused = false;
        public static bool log = true;
        public static bool useAnimators = false;
        private static bool gameHalted = false;
        #endregion



        private void Awake()
        {
            // RequireComponent guarantees a LevelLoader on this object, so this lookup finds one.
            levelLoader = GetComponent<LevelLoader>();

            // Auto hide rooms when game playing
            hideRoomsOnStart = autoHideRooms;
            log = showLogMessages;
        }

        // Use this for initialization
        void Start()
        {
            Setup();
        }

        // Startar upp klassen
        void Setup()
        {
            Debug.Log("Game: Disabled cursor");

            // För testar med load på olika scener
            levelLoader.sceneNames = new string[] { "Test_LoadScene_01", "Test_LoadScene_02", "Test_LoadScene_03", "Test_LoadScene_04" };
        }

        #region Properties
        public static bool Halted
        {
            get
            {
                return gameHalted;
            }
            set
            {
                gameHalted = value;
            }
        }
        #endregion


        
    }
}
