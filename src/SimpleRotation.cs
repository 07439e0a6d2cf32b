/*
 * Spins the object about RotateAxis at RotateSpeed degrees per second, wrapping the angle to stay
 * within 0 to 360.
 */
using UnityEngine;

public class SimpleRotation : MonoBehaviour
{
	public Vector3 RotateAxis;

	public float RotateSpeed = 200;

	float m_currentAngle;

	void Update ()
	{
		m_currentAngle = Mathf.Repeat (m_currentAngle + RotateSpeed * Time.deltaTime, 360);
		transform.rotation = Quaternion.AngleAxis (m_currentAngle, RotateAxis);
	}
}
