/*
 * Activate and Deactivate step the digit up or down, shown through the Text component on the first
 * child. Both do nothing once LockFields has blackened the text or while the owning entry reports
 * inactive. codeEntry takes precedence over codeEntry2 whenever both are set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RecyclingIsMurder
{
    /// <summary>
    /// Digit field of a code lock; each field cycles 0..9 and asks its CodeEntry or CodeEntry2 to
    /// compare all fields after every change.
    /// </summary>
    public class CodeField : Interactive, IInteractive, ILock
    {
        private Text textField;
        public CodeEntry codeEntry;
        // Used where codeEntry is not set.
        public CodeEntry2 codeEntry2;
        [Range(0, 9)]
        public int startValue;
        public int currentValue;

        private Color defaultColor;
        private bool locked;
        private Color lockedColor = Color.black;

        // Use this for initialization
        void Start()
        {
            Setup();
        }

        protected override void Setup()
        {
            base.Setup();
            myRenderer = GetComponent<Renderer>();

            // Copies startValue into currentValue and into the text, and keeps the original text
            // colour as defaultColor.
            currentValue = startValue;
            textField = transform.GetChild(0).GetComponent<Text>();
            textField.text = string.Format("{0}", startValue);
            defaultColor = textField.color;
        }

        public override void Activate()
        {
            if (!locked && EntryActive())
            {
                // Wraps upward: 9 becomes 0.
                currentValue = (currentValue + 1) % 10;
                Debug.Log("Current value " + currentValue);
                textField.text = string.Format("{0}", currentValue);
                CompareEntry();
                Debug.Log("Field activated");
            }
            else
            {
                Debug.Log("Field already locked");
            }
        }

        public override void Deactivate()
        {
            if (!locked && EntryActive())
            {

                // The C# remainder keeps the sign, so 0 - 1 gives -1 here; the check below turns
                // that into 9.
                currentValue = (currentValue - 1) % 10;
                if(currentValue < 0)
                {
                    currentValue = 9;
                }
                Debug.Log("Current value " + currentValue);
                textField.text = string.Format("{0}", currentValue);
                CompareEntry();
                Debug.Log("Field deactivated");
            }
            else
            {
                Debug.Log("Field already locked");
            }
        }

        private bool EntryActive()
        {
            // When codeEntry is null, codeEntry2 must be set, or reading active throws.
            if (codeEntry != null)
            {
                return codeEntry.active;
            }
            return codeEntry2.active;
        }

        private void CompareEntry()
        {
            if (codeEntry != null)
            {
                codeEntry.Compare();
            }
            else
            {
                codeEntry2.Compare();
            }
        }

        public void Lock()
        {

        }

        public void Unlock()
        {

        }

        /// <summary>
        /// Sets the flag both step methods check, so the digit freezes at its current value and its
        /// text turns black.
        /// </summary>
        public void LockFields()
        {
            locked = true;
            textField.color = lockedColor;
        }
    }
}
