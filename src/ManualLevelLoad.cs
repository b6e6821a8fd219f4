using UnityEngine;
using RecyclingIsMurder;

namespace RecyclingIsMurder
{
    /// <summary>
    /// RequireComponent guarantees a Game on the same object, so GetComponent&lt;Game&gt;() in
    /// Start finds it.
    /// </summary>
    [RequireComponent(typeof(Game))]
    public class ManualLevelLoad : MonoBehaviour
    {
        int sceneIndex;
        Game game;
        int nrOfScenes;

        // Use this for initialization
        void Start()
        {
            game = GetComponent<Game>();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
