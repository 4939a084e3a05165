/*
 * Drives a train along the waypoints of a Path1, turning a throttle slider into a gear level and a
 * per-frame step. Update reads brake state and station progress from Global and updates the signal
 * lamps. It eases gearLevel, moves the waypoint index forward and adds steering to velocity.
 * Trigger and collision callbacks set StrongFlag and write station and game state back to Global.
 * Coroutines finish a crash or a completed run after a delay, and FixedUpdate keeps the running
 * sound in step with the slider.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class VehicleFollowing : MonoBehaviour
{

    public Path1 path;
    public float speed = 20.0f;
    public float mass = 5.0f;
    public bool isLooping = true;
    public Slider speedValue;
    public Transform[] RedSignalPosistions;
    public GameObject[] BlueSignal;
    public GameObject DamageTrain;
    public GameObject Explosion;
    public AudioClip TrainRunSound_out,TrainCrash;
    public AudioSource TrainSound_out,TrainCrashSound;

    //internal variables
    private float curSpeed;
    /// <summary>
    /// This is the waypoint currently being steered toward. It wraps to 0 only when isLooping is
    /// set.
    /// </summary>
    private int curPathIndex;
    /// <summary>
    /// This is read once in Start from path.Length.
    /// </summary>
    private float pathLength;
    Vector3 targetPoint;
    Vector3 firstRotation;

    // Vectors for Smoothening of Path
    Vector3 velocity;


    float MaxSound = 1;
    float Minsound = 0.5f;


    public Transform MyTrain;

    /// <summary>
    /// This is set by entering a StrongStop trigger with the slider at 0.1 or below, and cleared on
    /// leaving a station trigger. While it is set, gearLevel only changes when the slider is 0, and
    /// then it decays ten times faster.
    /// </summary>
    bool StrongFlag;

    // Use this for initialization
    void Start()
    {
        firstRotation = transform.eulerAngles;

        pathLength = path.Length;
        curPathIndex = 0;

        velocity = transform.forward;
        speedValue.value = 0;
        gearLevel = 0;
        curSpeed = 0;
        StrongFlag = false;
    }
    /// <summary>
    /// This field is static, so every instance shares one gear level, and each Start resets it.
    /// </summary>
    public static float gearLevel = 0;
    // Update is called once per frame
    void Update()
    {
        SignalLampDistance();

        if (!Global.BrakeState)
        {
            
            if (!StrongFlag)
            {                
                // Each slider band eases toward its own target. A slider at 1 targets 10.5 at a
                // 0.002 rate, while 0.5 targets 3.25 at 0.008. A value of exactly 0.4 falls into
                // the ×4 band and exactly 0.6 into the ×8.5 band.
                if (speedValue.value == 1)
                {
                    gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 10.5f, Time.deltaTime * 0.002f);
                }
                else if (speedValue.value >= 0.6f && speedValue.value < 1 )
                {
                    gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 8.5f, Time.deltaTime * 0.008f);
                }
                else if (speedValue.value > 0.4f && speedValue.value < 0.6f )
                {
                    gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 6.5f, Time.deltaTime * 0.008f);
                }
                else if (speedValue.value > 0 && speedValue.value <= 0.4f)
                {
                    gearLevel = Mathf.Lerp(gearLevel, speedValue.value * 4, Time.deltaTime * 0.008f);                    
                }
                
                else if (speedValue.value == 0)
                {
                    gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 0.05f);
                    // The decay is snapped to zero below 0.01, because the ease alone never
                    // reaches it exactly.
                    if (gearLevel <= 0.01f)
                    {
                        gearLevel = 0;
                        curSpeed = 0;
                    }
                }
            }
            else if(speedValue.value == 0)
            {
                gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 0.5f);
                if (gearLevel <= 0.01f)
                {
                    gearLevel = 0;
                    curSpeed = 0;
                }
            }
        }
        else if (Global.BrakeState == true)
        {
            if (!StrongFlag)
            {
                // The brake zeroes the slider every frame, so the throttle cannot be raised while
                // braking.
                speedValue.value = 0;
                gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 0.07f);
                if (gearLevel <= 0.01f)
                {
                    gearLevel = 0;
                    curSpeed = 0;
                }
            }
            else
            {
                speedValue.value = 0;
                gearLevel = Mathf.Lerp(gearLevel, speedValue.value, Time.deltaTime * 0.5f);
                if (gearLevel <= 0.01f)
                {
                    gearLevel = 0;
                    curSpeed = 0;
                }
            }

        }


        // This turns the gear into distance per frame. Gear 10.5 at 60 fps gives about 0.175 units
        // per frame.
        curSpeed =gearLevel * Time.deltaTime;

        targetPoint = path.GetPoint(curPathIndex);

        float pathDistance = Vector3.Distance(transform.position, targetPoint);

        // The train moves to the next waypoint once it is within path.Radius of the current one.
        if (pathDistance < path.Radius)
        {
            if (curPathIndex < pathLength - 1)
                curPathIndex++;
            else if (isLooping)
                curPathIndex = 0;
            else
                return;
        }

        if (curPathIndex >= pathLength)
            return;

        // Only the final waypoint of a non-looping path gets the arrival slowdown.
        if (curPathIndex >= pathLength - 1 && !isLooping)
            velocity += Steer(targetPoint, true);
        else
            velocity += Steer(targetPoint);

        // The train moves and turns only while curSpeed is positive, so a zero gear freezes it
        // even if velocity is still nonzero.
        if (velocity != Vector3.zero && curSpeed > 0)
        {
            transform.position += velocity;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 2.5f);
        }
    }

    void FixedUpdate()
    {
        SoundFunction();
    }

    /// <summary>
    /// The returned value is (desired − velocity) / mass, which the caller adds to velocity. With
    /// mass 5, a desired step of (0,0,0.2) and zero velocity, velocity grows by (0,0,0.04).
    /// </summary>
    public Vector3 Steer(Vector3 target, bool bFinalPoint = false)
    {
        Vector3 desiredVelocity = (target - transform.position);
        float dist = desiredVelocity.magnitude;

        desiredVelocity.Normalize();


        // Within 10 units of the final point, the speed is scaled by dist/10, so at 5 units it is
        // halved.
        if (bFinalPoint && dist < 10.0f)
            desiredVelocity *= (curSpeed * (dist / 10.0f));
        else
            desiredVelocity *= curSpeed;

        Vector3 steeringForce = desiredVelocity - velocity;
        Vector3 acceleration = steeringForce / mass;

        return acceleration;
    }



    /// <summary>
    /// Each red signal within 2.9 units is hidden and the BlueSignal at the same index is shown.
    /// BlueSignal therefore needs at least as many entries as RedSignalPosistions.
    /// </summary>
    void SignalLampDistance()
    {
        if (RedSignalPosistions != null)
        {
            for (int j = 0; j < RedSignalPosistions.Length; j++)
            {
                float distance = Vector3.Distance(transform.position, RedSignalPosistions[j].position);
                if (distance <= 2.9f)
                {
                    RedSignalPosistions[j].gameObject.SetActive(false);
                    BlueSignal[j].SetActive(true);
                }
                else if (distance > 2.9f)
                {
                    RedSignalPosistions[j].gameObject.SetActive(true);
                    BlueSignal[j].SetActive(false);
                }
            }
        }

        // Once within 12.5 units, the hoMove component on DamageTrain is enabled. Nothing here
        // disables it again.
        if (DamageTrain != null)
        {
            float disForExplode = Vector3.Distance(transform.position, DamageTrain.transform.position);
            if (disForExplode < 12.5f)
            {
                DamageTrain.GetComponent<hoMove>().enabled = true;
            }

        }
    }



    /// <summary>
    /// The clip is assigned and started only when it differs, so playback is not restarted every
    /// step. Volume and pitch both ease toward the slider value, and pitch falls faster when the
    /// slider is 0.
    /// </summary>
    void SoundFunction()
    {

        if (TrainSound_out.clip != TrainRunSound_out)
        {
            TrainSound_out.clip = TrainRunSound_out;
            TrainSound_out.Play();
        }
        if (speedValue.value > 0)
        {
            TrainSound_out.volume = Mathf.Lerp(TrainSound_out.volume, speedValue.value, Time.deltaTime * 0.05f);
            TrainSound_out.pitch = Mathf.Lerp(TrainSound_out.pitch, speedValue.value, Time.deltaTime * 0.07f);
        }
        else if (speedValue.value == 0)
        {
            TrainSound_out.volume = Mathf.Lerp(TrainSound_out.volume, speedValue.value, Time.deltaTime * 0.05f);
            TrainSound_out.pitch = Mathf.Lerp(TrainSound_out.pitch, speedValue.value, Time.deltaTime * 0.09f);
        }

    }
    /// <summary>
    /// Both station tags add to StationNumber and mark the station reached. Only a VLADI entry
    /// checks for 3 and starts the completion delay, and the coroutine is started by its method
    /// name.
    /// </summary>
    void OnTriggerEnter(Collider col_In)
    {
        switch (col_In.gameObject.tag)
        {
            case "KHAVA":
                Global.StationNumber++;
                Global._state = Global.StationState.Reached;
                break;
            case "VLADI":
                Global.StationNumber++;
                Global._state = Global.StationState.Reached;

                if( Global.StationNumber == 3)
                    StartCoroutine("TrainComplete");
                
                break;
        }
        if (col_In.gameObject.tag == "StrongStop")
        {
            // A StrongStop counts only if the train enters it with the slider at 0.1 or less.
            if (speedValue.value <= 0.1f)
                StrongFlag = true;
        }

    }

    /// <summary>
    /// Leaving either station clears StrongFlag and marks the station unreached.
    /// </summary>
    void OnTriggerExit(Collider col_exit)
    {
        switch (col_exit.gameObject.tag)
        {
            case "KHAVA":
                StrongFlag = false;
                Global._state = Global.StationState.Unreached;
                break;
            case "VLADI":
                StrongFlag = false;
                Global._state = Global.StationState.Unreached;
                break;
        }
        

    }
    /// <summary>
    /// The slider is zeroed but gearLevel is set to 2.5, so the train keeps rolling and then decays
    /// through the slider-zero branch. Meanwhile DamageTrain's hoMove is slowed to 0.01.
    /// </summary>
    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.tag == "Enemy")
        {
            speedValue.value = 0;
          gearLevel = 2.5f ;
            if (DamageTrain != null)
                DamageTrain.GetComponent<hoMove>().speed = 0.01f;
           
            StartCoroutine("TrainCrashFunction");
            if (Explosion != null)
                Explosion.SetActive(true);
            if (TrainCrash != null)
            {
                TrainCrashSound.clip   = TrainCrash;
                TrainCrashSound.Play();
            }
            
        }
    }
    /// <summary>
    /// After 3 seconds, physics takes over the train. Each child of MyTrain must have a Rigidbody,
    /// because each one is made non-kinematic and pushed upward by 50, and then the game is marked
    /// failed.
    /// </summary>
    IEnumerator TrainCrashFunction()
    {
        yield return new WaitForSeconds(3);
        rigidbody.isKinematic = false;        
        gearLevel = 0.1f;
       
        Global.Crashed = true;

        if (MyTrain != null)
        {
            foreach (Transform child in MyTrain)
            {
                child.gameObject.rigidbody.isKinematic = false;
                child.gameObject.rigidbody.AddForce(0, 50, 0);
            }
        }
        Global.gamestate = Global.GameState.Failed;
    }
    /// <summary>
    /// The run is marked complete 10 seconds after the third station.
    /// </summary>
    IEnumerator TrainComplete()
    {
        yield return new WaitForSeconds(10);
        Global.gamestate = Global.GameState.Complete;
    }
}
