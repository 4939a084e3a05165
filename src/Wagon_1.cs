/*
 * Moves a wagon along one of several waypoint paths and keeps it at a fixed gap behind another
 * object. Each frame, Update first runs SafeDirection, which reads the Global flags to pick a path
 * and index. It steers the shared velocity toward the current waypoint using the curSpeed from the
 * previous frame. Update then recomputes gearLevel from TrainEngine.gearLevel and the slider, and
 * derives the next curSpeed from it. FixedUpdate either moves the wagon back to the gap measured
 * at Start, at most every three seconds, or applies a slow drift once Global.Crashed is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Wagon_1 : MonoBehaviour
{
    /// <summary>
    /// Waypoint source for the LastDirection and firstDirection blocks, indexed by curPathIndex;
    /// each path object supplies Length, GetPoint and Radius.
    /// </summary>
    public Path1 path;
    /// <summary>
    /// Followed by both the Level3FirstChangePath and secondDirection blocks, which share
    /// tempPathIndex, so either one advances the same position on it.
    /// </summary>
    public TurnPath path_1;
    /// <summary>
    /// Followed under thirdDirection with tempPathIndex2.
    /// </summary>
    public TurnPath_2 path_2;
    /// <summary>
    /// Followed under FiveDirection, but indexed by tempPathIndex4.
    /// </summary>
    public TurnPath_3 path_3;
    /// <summary>
    /// Followed under FourthDirection, but indexed by tempPathIndex3.
    /// </summary>
    public TurnPath_4 path_4;
    /// <summary>
    /// Throttle input; Start resets it to 0 and braking forces it back to 0.
    /// </summary>
    public Slider speedValue;
    public float speed = 20f;
    /// <summary>
    /// Divides each steering correction, so with 5 the velocity closes a fifth of the gap to the
    /// desired velocity per call.
    /// </summary>
    public float mass = 5f;
    public bool isLooping = true;
    /// <summary>
    /// Per-frame drive value; curSpeed is this times Time.deltaTime.
    /// </summary>
    public float gearLevel;
    /// <summary>
    /// Object whose distance from this wagon is measured at Start and then held by
    /// DistanceCalculate.
    /// </summary>
    public GameObject SelfFrontTrain;
    /// <summary>
    /// Distance per frame the wagon aims to travel; it sizes the desired velocity in Steer and
    /// gates movement in SafeDirection.
    /// </summary>
    float curSpeed;
    public int curPathIndex;
    public int tempPathIndex2;
    public int tempPathIndex3;
    public int tempPathIndex4;
    int tempPathIndex;
    float pathLength;
    Vector3 targetPoint;
    Vector3 firstRotation;
    /// <summary>
    /// Displacement added to position on each moving frame without a further time factor, because
    /// curSpeed already includes Time.deltaTime.
    /// </summary>
    Vector3 velocity;
    float RealDistance;
    float TrainDistance;
    /// <summary>
    /// Time of the last gap correction; starting at 0 means the first correction waits until
    /// Time.time passes 3.
    /// </summary>
    float lastSetTime;
    bool flag;
    // Use this for initialization
    void Start()
    {
        firstRotation = transform.eulerAngles;

        pathLength = path.Length;
        curPathIndex = 0;
        tempPathIndex = 0;

        // Velocity starts as the unit forward vector; while curSpeed is still 0, each steering
        // call shrinks it by a fifth (mass 5), so it decays before the wagon first moves.
        velocity = transform.forward;

        // SelfFrontTrain must be assigned before Start; the starting spacing becomes the gap to
        // keep.
        TrainDistance = Vector3.Distance(transform.position, SelfFrontTrain.transform.position);
        lastSetTime = 0;
        // Zeroing the slider puts Update in the stopped branch from the first frame.
        speedValue.value = 0;
        curSpeed = 0;
    }


    void Update()
    {
        // Steering runs before the speed update, so movement this frame uses the curSpeed computed
        // in the previous frame.
        SafeDirection();
        if (Global.BrakeState == false)
        {
            // Each band lerps from TrainEngine.gearLevel, not from this wagon's own value, toward
            // the slider value times a band factor; Lerp clamps t to 0..1. Example: slider 0.8
            // gives factor 2.5 and target 2.0; with TrainEngine.gearLevel 1.0 and deltaTime 0.02,
            // t is 0.00016, so gearLevel becomes 1.00016. Exactly 1 uses factor 3.5 at a slower
            // rate; a value below 0 matches no band and gearLevel keeps its last value.
            if (speedValue.value == 1)
                gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 3.5f, Time.deltaTime * 0.0015f);
            else if (speedValue.value <= 1f && speedValue.value >= 0.6f)
                gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 2.5f, Time.deltaTime * 0.008f);
            else if (speedValue.value < 0.6f && speedValue.value > 0.4f)
                gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 2f, Time.deltaTime * 0.008f);
            else if (speedValue.value <= 0.4f && speedValue.value > 0f)
                gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value * 1.5f, Time.deltaTime * 0.008f);
            else if (speedValue.value == 0f)
            {
                // Zero throttle decays toward 0 at a much faster rate, and anything at or below
                // 0.01 snaps to a full stop so the wagon does not creep.
                gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value, Time.deltaTime * 0.07f);
                if (gearLevel <= 0.01f)
                {
                    gearLevel = 0f;
                    curSpeed = 0f;
                }
            }
                // A crash overrides whatever the bands chose with a fixed 0.2.
                if(Global.Crashed == true)
                    gearLevel = 0.2f;
        }
        else if (Global.BrakeState == true)
        {
            // Braking pulls the slider to 0 and uses the same decay and snap as zero throttle.
            speedValue.value = 0;
            gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value, Time.deltaTime * 0.07f);
            if (gearLevel <= 0.01f)
            {
                gearLevel = 0f;
                curSpeed = 0f;
            }
                if(Global.Crashed == true)
                    gearLevel = 0.2f;
        }

        // Speed for next frame's steering: gearLevel 2.0 at deltaTime 0.02 gives 0.04 units per
        // frame; after a snap to a stop, gearLevel is 0, so this also yields 0.
        curSpeed = gearLevel * Time.deltaTime;
        
    }

    /// <summary>
    /// Each block whose Global flag is set follows its own path and index. Several blocks can run
    /// in one call, each adding steering and moving the wagon again, and a return from one block
    /// skips every block after it.
    /// </summary>
    void SafeDirection()
    {
        // DirectionState chooses between the blocks for path, path_2 and path_3 and the blocks for
        // path_1 and path_4.
        if (Global.DirectionState == false)
        {
            if (Global.LastDirection == true)
            {
                // Length is stored in a float, so the index checks below compare an int against a
                // float.
                pathLength = path.Length;
                targetPoint = path.GetPoint(curPathIndex); // Get waypoint

                // Coming within Radius of the waypoint advances the index. On the last point it
                // wraps to 0 when looping; otherwise the method returns and nothing moves. Example
                // with Length 5: index 4 inside the radius becomes 0 when looping.
                if (Vector3.Distance(transform.position, targetPoint) < path.Radius) // Check radius of waypoint
                {
                    if (curPathIndex < pathLength - 1)
                        curPathIndex++;
                    else if (isLooping == true)
                        curPathIndex = 0;
                    else
                        return;
                }

                // Stops here if the public index has been set past the end of the path.
                if (curPathIndex >= pathLength)
                    return;

                // Only the last point of a non-looping path gets arrival slowing in Steer.
                if (curPathIndex >= pathLength - 1 && isLooping == false)
                    velocity += Steer(targetPoint, true);
                else
                    velocity += Steer(targetPoint);

                // With curSpeed 0 steering still runs and pulls velocity toward zero, but position
                // and rotation stay put.
                if (velocity != Vector3.zero && curSpeed > 0)//기차 부드럽게 움직이기
                {
                    transform.position += velocity;
                    // Rotation eases toward the travel direction; at deltaTime 0.02 the Slerp
                    // covers 11% of the remaining angle per frame.
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 5.5f);
                }
            }

            // Runs the same steps on the same path and index as the block above, so with both
            // flags set the wagon steps twice per frame.
            if (Global.firstDirection == true)
            {
                pathLength = path.Length;
                targetPoint = path.GetPoint(curPathIndex); // Get waypoint

                if (Vector3.Distance(transform.position, targetPoint) < path.Radius) // Check radius of waypoint
                {
                    if (curPathIndex < pathLength - 1)
                        curPathIndex++;
                    else if (isLooping == true)
                        curPathIndex = 0;
                    else
                        return;
                }

                if (curPathIndex >= pathLength)
                    return;

                if (curPathIndex >= pathLength - 1 && isLooping == false)
                    velocity += Steer(targetPoint, true);
                else
                    velocity += Steer(targetPoint);

                if (velocity != Vector3.zero && curSpeed > 0)//기차 부드럽게 움직이기
                {
                    transform.position += velocity;
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 5.5f);

                }
            }

            // tempPathIndex2 is not reset here, so progress on path_2 is kept while the flag is
            // off.
            if (Global.thirdDirection == true)
            {
                pathLength = path_2.Length;
                targetPoint = path_2.GetPoint(tempPathIndex2); // Get waypoint

                if (Vector3.Distance(transform.position, targetPoint) < path_2.Radius) // Check radius of waypoint
                {
                    if (tempPathIndex2 < pathLength - 1)
                        tempPathIndex2++;
                    else if (isLooping == true)
                        tempPathIndex2 = 0;
                    else
                        return;
                }

                if (tempPathIndex2 >= pathLength)
                    return;

                if (tempPathIndex2 >= pathLength - 1 && isLooping == false)
                    velocity += Steer(targetPoint, true);
                else
                    velocity += Steer(targetPoint);

                if (velocity != Vector3.zero && curSpeed > 0)//기차 부드럽게 움직이기
                {
                    transform.position += velocity;
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 5.5f);

                }
            }

            if (Global.FiveDirection == true)
            {
                pathLength = path_3.Length;
                targetPoint = path_3.GetPoint(tempPathIndex4); // Get waypoint

                if (Vector3.Distance(transform.position, targetPoint) < path_3.Radius) // Check radius of waypoint
                {
                    if (tempPathIndex4 < pathLength - 1)
                        tempPathIndex4++;
                    else if (isLooping == true)
                        tempPathIndex4 = 0;
                    else
                        return;
                }

                if (tempPathIndex4 >= pathLength)
                    return;

                if (tempPathIndex4 >= pathLength - 1 && isLooping == false)
                    velocity += Steer(targetPoint, true);
                else
                    velocity += Steer(targetPoint);

                if (velocity != Vector3.zero && curSpeed > 0)//기차 부드럽게 움직이기
                {
                    transform.position += velocity;
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 5.5f);

                }
            }
        }
        else if (Global.DirectionState == true)
        {

            // Shares path_1 and tempPathIndex with the secondDirection block, so both advance the
            // same progress.
            if (Global.Level3FirstChangePath)
            {
                pathLength = path_1.Length;
                targetPoint = path_1.GetPoint(tempPathIndex); // Get waypoint

                if (Vector3.Distance(transform.position, targetPoint) < path_1.Radius) // Check radius of waypoint
                {
                    if (tempPathIndex < pathLength - 1)
                        tempPathIndex++;
                    else if (isLooping == true)
                        tempPathIndex = 0;
                    else
                        return;
                }

                if (tempPathIndex >= pathLength)
                    return;

                if (tempPathIndex >= pathLength - 1 && isLooping == false)
                    velocity += Steer(targetPoint, true);
                else
                    velocity += Steer(targetPoint);

                if (velocity != Vector3.zero && curSpeed > 0)//기차 부드럽게 움직이기
                {
                    transform.position += velocity;
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 5.5f);
                }
            }

            if (Global.secondDirection == true)
            {
                pathLength = path_1.Length;
                targetPoint = path_1.GetPoint(tempPathIndex); // Get waypoint

                if (Vector3.Distance(transform.position, targetPoint) < path_1.Radius) // Check radius of waypoint
                {
                    if (tempPathIndex < pathLength - 1)
                        tempPathIndex++;
                    else if (isLooping == true)
                        tempPathIndex = 0;
                    else
                        return;
                }

                if (tempPathIndex >= pathLength)
                    return;

                if (tempPathIndex >= pathLength - 1 && isLooping == false)
                    velocity += Steer(targetPoint, true);
                else
                    velocity += Steer(targetPoint);

                if (velocity != Vector3.zero && curSpeed > 0)//기차 부드럽게 움직이기
                {
                    transform.position += velocity;
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 5.5f);
                }
            }

            // This block alone uses tempPathIndex3, on path_4.
            if (Global.FourthDirection == true)
            {
                pathLength = path_4.Length;
                targetPoint = path_4.GetPoint(tempPathIndex3); // Get waypoint

                if (Vector3.Distance(transform.position, targetPoint) < path_4.Radius) // Check radius of waypoint
                {
                    if (tempPathIndex3 < pathLength - 1)
                        tempPathIndex3++;
                    else if (isLooping == true)
                        tempPathIndex3 = 0;
                    else
                        return;
                }

                if (tempPathIndex3 >= pathLength)
                    return;

                if (tempPathIndex3 >= pathLength - 1 && isLooping == false)
                    velocity += Steer(targetPoint, true);
                else
                    velocity += Steer(targetPoint);

                if (velocity != Vector3.zero && curSpeed > 0)//기차 부드럽게 움직이기
                {
                    transform.position += velocity;
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 5.5f);

                }
            }
        }
    }

    /// <summary>
    /// Gap correction stops once Global.Crashed is set, and the drift takes over.
    /// </summary>
    void FixedUpdate()
    {
        if(Global.Crashed == false)
            DistanceCalculate();
        else
            CrashEffect();
    }

    void DistanceCalculate()
    {
        // Corrects at most once per three seconds, measured with Time.time.
        if (Time.time - lastSetTime > 3f)
        {
            RealDistance = Vector3.Distance(transform.position, SelfFrontTrain.transform.position);

            // Translate moves along the wagon's own forward axis. Example with TrainDistance 4: a
            // measured 3.5 moves it back 0.5, and a measured 5 moves it forward 1. The gap comes
            // out exact only when the front object lies on that axis.
            if (RealDistance < TrainDistance)
            {
                transform.Translate(0, 0, -(TrainDistance - RealDistance));
            }
            if (RealDistance > TrainDistance)
            {
                transform.Translate(0, 0, RealDistance - TrainDistance);
            }
            lastSetTime = Time.time;
        }
    }
    /// <summary>
    /// Returns an acceleration toward the target: the desired velocity is the unit direction times
    /// curSpeed, and the result is (desired - velocity) / mass. Example: velocity zero, curSpeed
    /// 0.04 and mass 5 give 0.008 toward the target.
    /// </summary>
    public Vector3 Steer(Vector3 target, bool bFinalPoint = false)
    {
        Vector3 dtarget = target - transform.position;
        float distance = dtarget.magnitude;
        dtarget.Normalize();

        // Within 10 units of a final point, the desired speed scales with distance, so at 4 units
        // it is 40% of curSpeed.
        if (bFinalPoint && distance < 10)
            dtarget *= curSpeed * (distance / 10f);
        else
            dtarget *= curSpeed;

        var steer = dtarget - velocity;
        var accel = steer / mass;
        return accel;
    }
    /// <summary>
    /// Called from FixedUpdate, where Time.deltaTime is the fixed step; at 0.02 it turns 0.0002
    /// degrees about y and moves 0.0002 units forward per step.
    /// </summary>
    void CrashEffect()
    {
        transform.Rotate(0, Time.deltaTime * 0.01f, 0);
        transform.Translate(Vector3.forward * Time.deltaTime * 0.01f);
    }

}
