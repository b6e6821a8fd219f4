using UnityEngine;

/// <summary>
/// Has no behaviour yet; only its presence on a GameObject matters.
/// </summary>
public class ConveyorStop : MonoBehaviour {

	public ConveyorStop(){}

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}
