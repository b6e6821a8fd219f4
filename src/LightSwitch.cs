/*
 * An unlock target that switches the Light on its first child on when unlocked and off when
 * locked. It plays its optional AudioSource only on lock, and Start must run before either call.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class LightSwitch : MonoBehaviour, ILock
    {
        Light spotlight;
        AudioSource audioSource;

        void Start()
        {
            spotlight = transform.GetChild(0).gameObject.GetComponent<Light>();
            audioSource = GetComponent<AudioSource>();
        }
        public void Lock()
        {
            spotlight.enabled = false;
            if(audioSource != null)
            {
                audioSource.Play();
            }
        }

        public void Unlock()
        {
            spotlight.enabled = true;
        }
    }
}
