/*
 * Drives a wagon along waypoint paths chosen by Global flags and, while no crash is flagged, keeps
 * it at the spacing from another object measured at Start. Update calls SafeDirection first, which
 * steers and moves the wagon using the curSpeed left from the previous frame. It then derives a
 * new gearLevel from TrainEngine.gearLevel and the slider band, and from that the next curSpeed.
 * FixedUpdate corrects the spacing at most once every three seconds and does nothing once
 * Global.Crashed is true.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Wagon_2 : MonoBehaviour
{
    /// <summary>
    /// Waypoints for the LastDirection and firstDirection blocks, both indexed by curPathIndex;
    /// each path object supplies Length, GetPoint and Radius.
    /// </summary>
    public Path1 path;
    /// <summary>
    /// Followed by the Level3FirstChangePath and secondDirection blocks, which both advance
    /// tempPathIndex.
    /// </summary>
    public TurnPath path_1;
    public TurnPath_2 path_2;
    /// <summary>
    /// Followed under FiveDirection using tempPathIndex4.
    /// </summary>
    public TurnPath_3 path_3;
    /// <summary>
    /// Followed under FourthDirection using tempPathIndex3.
    /// </summary>
    public TurnPath_4 path_4;
    /// <summary>
    /// Throttle slider read every frame; Start sets it to 0 and braking holds it there.
    /// </summary>
    public Slider speedValue;
    public float speed = 20f;
    /// <summary>
    /// Steering divides its correction by this, so 5 closes a fifth of the difference to the
    /// desired velocity per call.
    /// </summary>
    public float mass = 5f;
    public bool isLooping = true;
    /// <summary>
    /// Drive value for the current frame; curSpeed is derived from it.
    /// </summary>
    public float gearLevel;
    public GameObject SelfFrontTrain;
    /// <summary>
    /// Per-frame travel distance used by Steer and as the condition for moving at all.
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
    /// Added straight to position when moving; it carries no extra time factor because curSpeed
    /// already does.
    /// </summary>
    Vector3 velocity;
    float RealDistance;
    /// <summary>
    /// Spacing from SelfFrontTrain to restore, fixed at Start.
    /// </summary>
    float TrainDistance;
    float lastSetTime;
    bool flag;
    // Use this for initialization
    void Start()
    {
        firstRotation = transform.eulerAngles;

        pathLength = path.Length;
        curPathIndex = 0;
        // The unit forward vector is pulled toward zero by a fifth per steering call while
        // curSpeed stays 0, so it shrinks before the first real movement.
        velocity = transform.forward;

        // Needs SelfFrontTrain assigned; whatever spacing exists at Start becomes the target gap.
        TrainDistance = Vector3.Distance(transform.position, SelfFrontTrain.transform.position);
        lastSetTime = 0;
        speedValue.value = 0;
        curSpeed = 0;
    }

    void Update()
    {
        // Movement uses last frame's curSpeed, since the speed update below happens afterwards.
        SafeDirection();
        if (Global.BrakeState == false)
        {
            // The bands start each lerp from TrainEngine.gearLevel rather than this wagon's
            // gearLevel. Example: slider 0.5 picks factor 2 and target 1.0; with
            // TrainEngine.gearLevel 0.5 and deltaTime 0.02, t is 0.00016, so gearLevel is 0.50008.
            // A slider at exactly 1 targets 3.5 at a slower rate, and a negative value hits no
            // band and leaves gearLevel unchanged.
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
                // Zero throttle lerps toward 0 at the faster rate 0.07 per second of deltaTime,
                // and values at or below 0.01 are snapped to a stop.
                gearLevel = Mathf.Lerp(TrainEngine.gearLevel, speedValue.value, Time.deltaTime * 0.07f);
                if (gearLevel <= 0.01f)
                {
                    gearLevel = 0f;
                    curSpeed = 0f;
                }
            }
                // After a crash the drive value is pinned at 0.2 regardless of band.
                if(Global.Crashed == true)
                    gearLevel = 0.2f;
        }
        else if (Global.BrakeState == true)
        {
            // The brake overrides the slider and then decays exactly like zero throttle.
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

        // Example: gearLevel 1.5 at deltaTime 0.02 gives curSpeed 0.03; a snapped stop leaves
        // gearLevel 0, so this is 0 too.
        curSpeed = gearLevel * Time.deltaTime;

    }


    /// <summary>
    /// Runs every block whose Global flag is true, in order, each steering and possibly moving the
    /// wagon; an early return in one block also skips the blocks after it.
    /// </summary>
    void SafeDirection()
    {
        // The false branch covers path, path_2 and path_3; the true branch covers path_1 and
        // path_4.
        if (Global.DirectionState == false)
        {
            if (Global.LastDirection == true)
            {
                // Path length is kept in a float, so index checks compare int to float.
                pathLength = path.Length;
                targetPoint = path.GetPoint(curPathIndex); // Get waypoint

                // Entering the waypoint radius moves on to the next index. At the last index it
                // wraps to 0 if looping, or else returns without moving. With Length 3, index 2
                // wraps to 0.
                if (Vector3.Distance(transform.position, targetPoint) < path.Radius) // Check radius of waypoint
                {
                    if (curPathIndex < pathLength - 1)
                        curPathIndex++;
                    else if (isLooping == true)
                        curPathIndex = 0;
                    else
                        return;
                }

                // Returns without steering if the public index has been set beyond the path.
                if (curPathIndex >= pathLength)
                    return;

                // Slowing on arrival applies only at the last point of a path that does not loop.
                if (curPathIndex >= pathLength - 1 && isLooping == false)
                    velocity += Steer(targetPoint, true);
                else
                    velocity += Steer(targetPoint);

                // When curSpeed is 0, velocity still decays through Steer, but the transform does
                // not change.
                if (velocity != Vector3.zero && curSpeed > 0)//기차 부드럽게 움직이기
                {
                    transform.position += velocity;
                    // At deltaTime 0.02 the rotation closes 11% of the angle to the travel
                    // direction each frame.
                    transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(velocity), Time.deltaTime * 5.5f);
                }
            }

            // Same path and index as the block above, so both flags together step the wagon twice
            // in one frame.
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

            // Progress on path_2 lives in tempPathIndex2, which nothing here resets.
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

            // Shares path_1 and tempPathIndex with the secondDirection block below.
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

            // Only this block reads and advances tempPathIndex3.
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
    /// After a crash this does nothing, so the wagon keeps its last spacing correction.
    /// </summary>
    void FixedUpdate()
    {
        if (Global.Crashed == false)
            DistanceCalculate();
    }

    void DistanceCalculate()
    {
        // Since lastSetTime starts at 0, the first correction happens once Time.time exceeds 3,
        // then every three seconds after.
        if (Time.time - lastSetTime > 3f)
        {
            RealDistance = Vector3.Distance(transform.position, SelfFrontTrain.transform.position);

            // The correction runs along the local forward axis. Example with TrainDistance 6: a
            // measured 5 moves it back 1, and a measured 6.5 moves it forward 0.5. This matches
            // the gap exactly only if the front object lies on that axis.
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
    /// Computes (unit direction times curSpeed - velocity) / mass. Example: velocity zero, curSpeed
    /// 0.03 and mass 5 give 0.006 toward the target.
    /// </summary>
    public Vector3 Steer(Vector3 target, bool bFinalPoint = false)
    {
        Vector3 dtarget = target - transform.position;
        float distance = dtarget.magnitude;
        dtarget.Normalize();

        // For a final point closer than 10 units, the desired speed is scaled by distance / 10; at
        // 2.5 units that is a quarter of curSpeed.
        if (bFinalPoint && distance < 10)
            dtarget *= curSpeed * (distance / 10f);
        else
            dtarget *= curSpeed;

        var steer = dtarget - velocity;
        var accel = steer / mass;
        return accel;
    }

}
