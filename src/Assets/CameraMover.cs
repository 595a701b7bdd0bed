using UnityEngine;

public class CameraMover : MonoBehaviour
{
    public Rigidbody car;
    private Vector3 offset;
    private Vector3 oldVelocity;

    [SerializeField] private float smoothTime;
    private Vector3 currentVelocity = Vector3.zero;

    void Awake()
    {
        // Resting local position; later frames pull the camera back toward it.
        offset = transform.localPosition;
    }

    void Start()
    {
        // Replaces any Inspector-assigned car with the nearest Rigidbody on this object or a
        // parent.
        car = gameObject.GetComponentInParent<Rigidbody>();
    }



    void Update()
    {

    }

    void LateUpdate()
    {
        // Shifts the target by the velocity change since the last frame, so acceleration and
        // braking push the camera off its rest point.
        Vector3 target = offset + (car.velocity - oldVelocity);
        transform.localPosition = Vector3.SmoothDamp(transform.localPosition, target, ref currentVelocity, smoothTime);
        oldVelocity = car.velocity;
        // Scrolling moves the rest point along local z, ten units per axis unit.
        offset += new Vector3(0, 0, Input.GetAxis("Mouse ScrollWheel") * 10);
    }
}
