/*
 * Each frame, places the camera on a sphere around the origin, using a radius and two angles
 * driven by the input axes, then aims it at the origin.
 */
using UnityEngine;

public class SphereManager : MonoBehaviour
{

	public Camera mainCamera;
	private float rCamera = 2.5f, thetaCamera = 0.0f, phiCamera = Mathf.PI / 2;
	public float speed = 0.1f;

	void Update ()
	{
		// Steps scale with ln(r − 0.01), which is about 0.91 at r = 2.5 and zero at r = 1.01, so
		// motion slows near the sphere.
		rCamera -= Input.GetAxis ("Zoom") * (1.8f) * Mathf.Log (rCamera - 0.01f);
		thetaCamera += Input.GetAxis ("Horizontal") * speed * Mathf.Log (rCamera - 0.01f);
		phiCamera -= Input.GetAxis ("Vertical") * speed * Mathf.Log (rCamera - 0.01f);
		phiCamera = Mathf.Clamp (phiCamera, 0.05f, Mathf.PI - 0.05f);
		mainCamera.transform.position = new Vector3 (
			rCamera * Mathf.Cos (thetaCamera) * Mathf.Sin (phiCamera),
			rCamera * Mathf.Cos (phiCamera),
			rCamera * Mathf.Sin (thetaCamera) * Mathf.Sin (phiCamera));
		
		mainCamera.transform.LookAt (Vector3.zero, Vector3.up);
	}

}
