using UnityEngine;

/// <summary>
/// Each frame, moves the wheel model to the collider pose and drives skid smoke and sound from
/// ground slip.
/// </summary>
public class WheelControl : MonoBehaviour {
	public bool steerable;
	public bool motorized;
	[HideInInspector]
	public WheelCollider WheelCollider;		// Assigned in Start()
	private Vector3 position;
	public Transform wheelModel;
    private Rigidbody car;				// The rigidbody of the car
	public ParticleSystem wheelSpray;
	public AudioSource skidSound;
	void Start () {
		WheelCollider = GetComponent<WheelCollider>();
		car = gameObject.GetComponentInParent<Rigidbody>();
		// Replaces any inspector-assigned skidSound with the AudioSource on wheelModel.
		skidSound = wheelModel.GetComponent<AudioSource>();
	}
	private Quaternion rotation;
	void Update(){
		//In the update function we align the wheel colliders to match up with our wheel models
		WheelCollider.GetWorldPose(out position, out rotation);
		wheelModel.transform.position = position;
		wheelModel.transform.rotation = rotation;
		//Everything beyond here is the skidding noises and particles
		WheelHit hit;
		WheelCollider.GetGroundHit(out hit);
		var em = wheelSpray.emission;
        var force = wheelSpray.forceOverLifetime;

		//we need to have particles turned off by default like this:
		em.rateOverTime = 0;
		//By default, the skid sound needs to be at 0 volume, so if the wheels aren't skidding, we dont hear anything
		skidSound.volume = 0;
		//So now we have it set up so that if the skid.forwardSlip value is bigger, we have smoke.
		//But if its really small, we dont have any smoke particles at all, which is what we want!
    	if (hit.forwardSlip > 0.4) {   //forwardSlip
      		// Smoke starts above 0.4 forward slip at 100 particles per unit of slip, so slip 0.6
      		// gives 60.
      		em.rateOverTime = Mathf.Abs(hit.forwardSlip)*100;
        	force.z = hit.forwardSlip * (WheelCollider.rpm/100);
      	}

		// Skid sound volume follows how much the wheel is skidding (forwardSlip)
		skidSound.volume = hit.forwardSlip / 2;

		//some more particle code
       if(hit.sidewaysSlip > 0.39269908169) {   //0.39269908169 = pi/8
	       // When both slips pass their thresholds, the sideways rate is assigned last and
	       // replaces the forward one.
	       em.rateOverTime = Mathf.Abs(hit.sidewaysSlip)*100;		//These calculations are done to make the particles stronger when the slip is higher
	       force.x = hit.sidewaysSlip * -10;						//and to make them weaker on lower slips
       }

		//more of the skid sound code
	    skidSound.volume += hit.sidewaysSlip / 1.5f/2;
	}

}
