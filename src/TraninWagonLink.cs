/*
 * Drags a wagon along behind its link points. A slider value is eased into a gear level each
 * frame, and while that gives a nonzero speed the wagon moves toward an offset between the two
 * links at its own height and turns to face along them.
 */
using UnityEngine;
using UnityEngine.UI;

public class TraninWagonLink : MonoBehaviour {

    public Transform LinkPoint_1, LinkPoint_2;
    Vector3 VectorDir_1, VectorDir_2,VectorDir_3;

    float distance;
    float gearLevel;

    public Slider speedValue;
    float curSpeed;




	// Use this for initialization
	void Start () {
        VectorDir_2 = LinkPoint_2.position - transform.position;
        distance = Vector3.Distance(transform.position, LinkPoint_2.position);

	}
	
	// Update is called once per frame
	void Update () {
        WagonLinkFunction();
	
	}

    void WagonLinkFunction()
    {
        // The ease rate is very slow. With the slider at 1, gear 0 and a 0.02 s frame, the gear
        // only reaches 0.001 after one frame.
        gearLevel = Mathf.Lerp(gearLevel, speedValue.value,Time.deltaTime * 0.05f);
        curSpeed = gearLevel * Time.deltaTime;

        if (curSpeed != 0)
        {
            // Both link points are flattened to the wagon's own height, so the move and the turn
            // stay horizontal.
            Vector3 linkPos_1 = new Vector3(LinkPoint_1.position.x, transform.position.y, LinkPoint_1.position.z);
            Vector3 linkPos_2 = new Vector3(LinkPoint_2.position.x, transform.position.y, LinkPoint_2.position.z);

            VectorDir_1 = linkPos_1 - transform.position;
            VectorDir_2 = linkPos_2 - transform.position;
            // The 1.02 factor on the first link vector pulls the target slightly away from the
            // first link point.
            VectorDir_3 = VectorDir_2 - VectorDir_1 * 1.02f;
            Vector3 targetLink = transform.position;
            targetLink += VectorDir_3;
            transform.position = Vector3.Lerp(transform.position, targetLink, Time.deltaTime * 6);
            // The direction is recomputed without that factor, so the facing follows the plain
            // line between the links.
            VectorDir_3 = VectorDir_2 - VectorDir_1;
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(VectorDir_3), Time.deltaTime * 10);


        }
    }
}
