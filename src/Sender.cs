using UnityEngine;

namespace RecyclingIsMurder
{
    public class Sender : MonoBehaviour
    {
        public bool sendMessage;
        public Receiver receiver;

        public int first = 5;
        public int second = 7;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Ticking sendMessage logs once and clears itself, so each tick fires a single time.
            if (sendMessage)
            {
                sendMessage = false;
                Debug.Log("Message send");
            }
        }
    }
}
