/*
 * Copies the object that the camera's Look component reports as looked at into a public string,
 * and updates it only when that reference changes. The string is empty when nothing is looked at.
 * The camera is found as the child "Main Camera" of the object tagged Player.
 */
using UnityEngine;
namespace RecyclingIsMurder
{
    public class LookMonitor : MonoBehaviour
    {
        IInteractive lastLookedAtObject;
        public string lookedAtObject = string.Empty;
        Look look;

        void Start()
        {
            look = GameObject.FindGameObjectWithTag("Player").transform.FindChild("Main Camera").GetComponent<Look> ();
        }

        void Update()
        {
            var lookAtObj = look.lookedAtObject;
            if (lastLookedAtObject != lookAtObj)
            {
                lastLookedAtObject = lookAtObj;
                if (lookAtObj != null)
                {
                    this.lookedAtObject = lookAtObj.ToString();
                }
                else
                {
                    this.lookedAtObject = string.Empty;
                }
            }
        }
    }
}
