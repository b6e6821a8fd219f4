using UnityEngine;
using System.Collections.Generic;

namespace RecyclingIsMurder
{
    /// <summary>
    /// Base of every object the player looks at and uses. Its outline shows while it is selected.
    /// </summary>
    public class Interactive : MonoBehaviour, IInteractive
    {
        public InteractiveType interactiveType;

        // Interactive parts that get the same highlight
        protected List<IInteractive> children = new List<IInteractive>();

        protected Renderer myRenderer;
        private cakeslice.Outline outline;

        public InteractiveType Type
        {
            get
            {
                return interactiveType;
            }
        }

        protected virtual void Setup()
        {
            outline = GetComponent<cakeslice.Outline>();
            if (outline != null)
            {
                outline.enabled = false;
            }
        }

        public virtual void Activate()
        {
        }

        public virtual void Deactivate()
        {
        }

        public virtual void Highlight(HighlightMode highlight)
        {
            // Without Setup there is no outline to switch
            if (Game.shaderHighLighting && outline != null)
            {
                outline.enabled = highlight == HighlightMode.Selected;
            }

            for (int i = 0; i < children.Count; i++)
            {
                children[i].Highlight(highlight);
            }
        }

        public virtual bool IsType(InteractiveType interactiveType)
        {
            return this.interactiveType == interactiveType;
        }

        public virtual GameObject GetGameObject()
        {
            return gameObject;
        }

        public virtual Transform GetGrip()
        {
            return transform;
        }
    }
}
