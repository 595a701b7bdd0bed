/*
 * Turns the object with the mouse while the right button is held. Yaw and pitch are kept as
 * running angles, starting from the object's initial rotation.
 */
using UnityEngine;

public class MouseLook : MonoBehaviour {

	public float mouseSensitivity = 300f;
    public float clampAngle = 80f;

    private float rotY;
    private float rotX;
	
	void Start () {
		Vector3 rot = transform.localRotation.eulerAngles;
        rotY = rot.y;
        rotX = rot.x;
	}
	
	void Update () {
		if(Input.GetMouseButton(1)){
			float mouseX = Input.GetAxis("Mouse X");
		float mouseY = -Input.GetAxis("Mouse Y");
 
        rotY += mouseX * mouseSensitivity * Time.deltaTime;
        rotX += mouseY * mouseSensitivity * Time.deltaTime;
 
        // Only pitch is clamped, so with 80 the object can tilt at most 80 degrees up or down. Yaw
        // can keep growing.
        rotX = Mathf.Clamp(rotX, -clampAngle, clampAngle);
 
        transform.localRotation = Quaternion.Euler(rotX, rotY, 0.0f);
		}
		
	}
}
