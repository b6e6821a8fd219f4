using System.Collections;
using UnityEngine;

namespace RecyclingIsMurder
{
    /// <summary>
    /// A lock that keeps the key and slides it along the slot instead of destroying it.
    /// </summary>
    public class KeycardSlot : Lock
    {
        Vector3 start;
        Vector3 target;

        public float moveSpeed = 2.0f;
        float fraction = 1.0f;

        void Start()
        {
            Setup();
        }
        protected override void Setup()
        {
            base.Setup();
            // The slot keeps the key, so CheckInventory hands it over as acceptedKey.
            destroyKeyOnUnlock = false;

            // Slide runs between these local offsets under the slot.
            start = new Vector3(0, -0.05f, 0);
            target = new Vector3(0, 0.2f, 0);
        }

        // Key moves into the keyslot
        protected override void UnlockPreparation()
        {
            // acceptedKey is set because Setup turns destroyKeyOnUnlock off.
            acceptedKey.transform.SetParent(transform);
            acceptedKey.transform.localPosition = start;
            acceptedKey.transform.localRotation = Quaternion.Euler(0, 90, -90);

            // Disable holdable outline and interact capability
            acceptedKey.GetComponent<Key>().enabled = false;
            acceptedKey.GetComponent<cakeslice.Outline>().enabled = false;

            StartCoroutine(SlotIn());
        }

        IEnumerator SlotIn()
        {
            // fraction starts at 1 and is never reset, so the slide plays only once per instance.
            // At moveSpeed 2 it takes about half a second, moving from target back to start.
            while (fraction > 0)
            {
                acceptedKey.transform.localPosition = Vector3.Lerp(start, target, fraction);
                fraction -= (moveSpeed * Time.deltaTime);
                yield return null;
            }
            cakeslice.Outline outline = acceptedKey.GetComponent<cakeslice.Outline>();
            if (outline != null)
            {
                outline.enabled = false;
            }
        }
    }
}
