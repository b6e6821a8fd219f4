/*
 * Base for conveyor parts: Setup caches the Animator and the world y rotation, rounded to whole
 * degrees, for subclasses.
 */
using UnityEngine;

namespace RecyclingIsMurder
{
    public class Conveyor : MonoBehaviour
    {
        protected float startRotation;

        protected Animator anim;

        protected virtual void Setup()
        {
            startRotation = Mathf.Round(transform.rotation.eulerAngles.y);
            anim = GetComponent<Animator>();
        }
    }
}
