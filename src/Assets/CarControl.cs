using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the car each frame from player input: gear selection, engine RPM from the powered wheels,
/// torque lookup, rev limiting, lap timing and HUD.
/// </summary>
public class CarControl : MonoBehaviour {
	public float motorTorque = 2000f;
	public float brakeTorque = 2000f;
	public float maxSpeed = 999999f;
	public float steeringRange = 30f;
	public float steeringRangeAtMaxSpeed = 10f;
	public float centreOfGravityOffset = -1f;
	private float engineRPM = 100f;
	public float[] engineTorque;
	public float[] gears;
	public float gearRatio = 30f;
	public float flyWheelWeight = 11.3f;
	private int gear;
	private float direction = 1;
	void Start () {
		rigidBody = GetComponent<Rigidbody>();
		// Adjust center of mass vertically, to help prevent the car from rolling
		rigidBody.centerOfMass += Vector3.up * centreOfGravityOffset;
		// Find all child GameObjects that have the WheelControl script attached
		wheels = GetComponentsInChildren<WheelControl>();

 
	}
	//For timer
	public Text rpmUI;
	public Text speedUI;
	public Text timeUI;
    private float startTime;
    private float bestTime;
	private float lastTime;
	public UnityEngine.UI.Image pivot;
    private bool checkPoint;
	void Update () {
		float vInput = Input.GetAxis("Vertical");
		float hInput = Input.GetAxis("Horizontal");
		bool upKey = Input.GetButtonDown("Shift Up");
		bool downkey = Input.GetButtonDown("Shift Down");
		if (upKey) {
			gear = Mathf.Clamp(gear + 1, -1, 3);
			// Gear -1 is reverse and reuses the first ratio through the 0..3 clamp, so gears needs
			// at least four entries.
			gearRatio = gears[Mathf.Clamp(gear, 0, 3)];
		}
		if (downkey) {
			gear = Mathf.Clamp(gear - 1, -1, 3);
			gearRatio = gears[Mathf.Clamp(gear, 0, 3)];
		}
		// Reverse flips the sign so engine RPM reads positive while the wheels spin backwards.
		if(gear == -1) {
			direction = -1;
		} else {
			direction = 1;
		}
		gear = Mathf.Clamp(gear, -1, 3);
		float avgWheelRPM = 0f;
		int nWheels = 0;
		foreach (WheelControl wheel in wheels) {
			if (wheel.motorized) {
                avgWheelRPM += wheel.WheelCollider.rpm;
                // Count the amount of powered wheels
				nWheels += 1;
			}
		}
		avgWheelRPM /= nWheels;				//wheelrpm to engine rpm
		engineRPM = avgWheelRPM * gearRatio * direction;
		// The torque curve is sampled per 1000 RPM, rounded: 3600 RPM reads entry 4. The clamp
		// means engineTorque needs at least nine entries, and negative RPM reads entry 0.
		int part = Mathf.RoundToInt(engineRPM/1000);
		part = Mathf.Clamp(part, 0, 8);
		motorTorque = engineTorque[part] * 0.1f;

		engineRPM = Mathf.Max(engineRPM, 0);
		//Rev limit
		if (engineRPM > 7500f) {
			// Past 7500 RPM a small negative torque pulls the engine back down.
			motorTorque = -10;
			rpmUI.color = Color.red;
		}
		//If you are close to redline change rpm text color
		else if (engineRPM > 7000f)
        {
            rpmUI.color = Color.yellow;
        }
        else
        {
            rpmUI.color = Color.white;
        }
        //Short debounce time when you go over 8000 rpm
        if (engineRPM > 8000f)
        {
            // Above 8000 RPM all torque is cut for the next 0.1 seconds.
            revDebounce = 0.1f;
        }
		//Engine audio pith is increased by the rpm
		engineSFX.pitch = engineRPM/3000;
		if (revDebounce > 0) {
			motorTorque = 0;
			revDebounce -= Time.deltaTime;
		}
         
		
		float wheelTorque = Mathf.InverseLerp(0, engineRPM, avgWheelRPM * gearRatio);
		float velocity = Vector3.Dot(transform.forward, rigidBody.velocity);
		// The 0..1 fraction of maxSpeed shrinks torque and steering range linearly; at the default
		// maxSpeed it stays near 0.
		float carSpeed = Mathf.InverseLerp(0, maxSpeed, velocity);
		float torque = Mathf.Lerp(motorTorque, 0, carSpeed);
		float dampingRangeAdjust = Mathf.Lerp(steeringRange, steeringRangeAtMaxSpeed, carSpeed);
		if(noSteeringDampening) {
			dampingRangeAdjust = steeringRange;
		}
		// Mathf.Sign(0) is 1, so with no input the car counts as accelerating and the brakes
		// release.
		bool isAccelerating = (Mathf.Sign (vInput) > 0);
		// Gear is shown one higher, so gear 0 reads as 1.
		rpmUI.text = "RPM: " + Mathf.Round(engineRPM) + "   | Gear: "+ (gear+1);
        
        speedUI.text = (Mathf.Round(rigidBody.velocity.magnitude*3)).ToString() + " Km/h";
        timeUI.text = "Time: " + ((Mathf.Round((Time.time - startTime)*100))/100).ToString()+"\nLast: "+lastTime.ToString()+"\nBest: "+bestTime.ToString();
        // The needle turns from 0 degrees at 0 RPM to -130 degrees at 7500 RPM.
        pivot.transform.eulerAngles = new Vector3(0, 0, (engineRPM / 7500f) * -130f);
        if (direction == -1) {
			rpmUI.text = "RPM: " + Mathf.Round(engineRPM) + "   | Gear: Reverse";
		}
		foreach (WheelControl wheel in wheels) {
			// A simple car with front wheel steering needs only this line to turn:
			if (wheel.steerable) {
				wheel.WheelCollider.steerAngle = hInput * dampingRangeAdjust;
			}
			// Drive the wheels while accelerating, otherwise brake
			if(isAccelerating) {
				if (wheel.motorized) {
					// Apply torque to Wheel colliders that have "Motorized" enabled
					wheel.WheelCollider.motorTorque = motorTorque * gearRatio/nWheels * vInput * direction;
				}
				wheel.WheelCollider.brakeTorque= 0;
			} else {
				// Brake force scales with how far the stick is pulled back.
				wheel.WheelCollider.brakeTorque = Mathf.Abs(vInput) * brakeTorque;
				wheel.WheelCollider.motorTorque = 0;
			}
		}
	}
	public AudioSource engineSFX;
	public bool noSteeringDampening;
	private float revDebounce = 0;
	private WheelControl[] wheels;
	private Rigidbody rigidBody;

	 void OnTriggerEnter (Collider other) {
        if(other.tag == "Start")
        {
            if(checkPoint == true) {
			// A lap counts only if a Checkpoint was touched since the last Start crossing;
			// bestTime of 0 means none is set yet.
			lastTime = Time.time - startTime;
                if (lastTime < bestTime || bestTime == 0) {
					bestTime = lastTime;
				}
			}
            startTime = Time.time;
            checkPoint = false;
        }
        if(other.tag == "Checkpoint")
        {
            checkPoint = true;
		}
     }
	//UI letting the game know what wheel status
    public void setWheelStateRL (bool state) {
    	// These indices assume the child WheelControls are found in the order RL, RR, FL, FR.
    	wheels[0].motorized=state;
    }
    public void setWheelStateRR (bool state) {
    	wheels[1].motorized=state;
    }
    public void setWheelStateFL (bool state) {
    	wheels[2].motorized=state;
    }
    public void setWheelStateFR (bool state) {
    	wheels[3].motorized=state;
    }
}
