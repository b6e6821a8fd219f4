/*
 * Makes an interactive object that ignores highlight requests and answers false to every
 * interactive type query.
 */
using UnityEngine;
using RecyclingIsMurder;


namespace RecyclingIsMurder
{
    public class FishBowl : Interactive, IInteractive
    {
       

        void Start()
        {
        }

        public override void Highlight(HighlightMode highlight)
        {
        }

        public override bool IsType(InteractiveType interactiveType)
        {
            return false;
        }
    }
}
