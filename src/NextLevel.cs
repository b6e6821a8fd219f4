/*
 * Loads the scene at build index 1 when a collider enters this object's trigger.
 */
using UnityEngine;


namespace RecyclingIsMurder
{
    public class NextLevel : MonoBehaviour
    {
        public void OnTriggerEnter()
        {
            Application.LoadLevel(1);
        }
    }
}
