using UnityEngine;

/// <summary>
/// Has no behaviour; it works only as a component on a GameObject.
/// </summary>
public class ConveyorTarget : MonoBehaviour {

	public ConveyorTarget(){}

	// Use this for initialization
	private void Start () {
	
	}
	
	// Update is called once per frame
	private void Update () {
	
	}
}
