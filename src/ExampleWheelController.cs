/*
 * Spins a rigidbody wheel about its local x axis while the up or down arrow is held, and passes
 * its spin to a material property for motion-vector display.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
	public float acceleration;
	public Renderer motionVectorRenderer;

	Rigidbody m_Rigidbody;

	static class Uniforms
	{
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}

	void Start()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		m_Rigidbody.maxAngularVelocity = 100;
	}

	void Update()
	{
		if (Input.GetKey(KeyCode.UpArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(-1f,0,0) * acceleration, ForceMode.Acceleration);
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(1f,0,0) * acceleration, ForceMode.Acceleration);
		}

		// An x angular velocity of -20 rad/s gives 0.2, and any spin faster than 25 rad/s either
		// way is clamped to ±0.25.
		var amount = -m_Rigidbody.angularVelocity.x / 100f;

		if (motionVectorRenderer)
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(amount, -0.25f, 0.25f));
	}
}
