using UnityEngine;

public class Trai : MonoBehaviour
{

    public float speed = 250;
    public float minspeed = 150;
    float plannedSpeed;
    public float speedDamping;
    // Use this for initialization
    void Start ()
    {
        plannedSpeed = minspeed;
    }
	
	// Update is called once per frame
	void Update ()
    {            
        // Speed eases toward plannedSpeed, which Start sets to minspeed, so speed settles at
        // minspeed; forward velocity is then scaled by 1.2.
        speed = Mathf.Lerp(speed, plannedSpeed, Time.deltaTime * speedDamping);
        rigidbody.velocity = transform.forward * speed * 1.2f;        
	}
}
