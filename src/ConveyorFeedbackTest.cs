using UnityEngine;

public class ConveyorFeedbackTest : MonoBehaviour
{
    public int setFromAnimation;
    

    // Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update()
    {
        
    }

   /// <summary>
   /// Empty receiver, used as a target for animation events.
   /// </summary>
   public void CalledFromAnimation(float value)
    {
    }
}
