/*
 * Steers a rigidbody along an array of waypoints. Start launches Patrol, which on each frame turns
 * toward waypointPosition and sets a target velocity while command is Walk. Start then calls
 * FindPoint every 0.2 s to pick or advance the waypoint. FixedUpdate turns the target velocity
 * into clamped velocity changes only while grounded. OnCollisionStay sets grounded and FixedUpdate
 * clears it on each step, and FixedUpdate also applies its own gravity because Awake turns
 * built-in gravity off.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Moveable : MonoBehaviour {

    public float speed = 3.0f;
    public float rotationSpeed = 5.0f;
    public float gravity = 10.0f;
    public float maxVelocityChange = 3.0f;
    public bool canJump = true;
    public float jumpHeight = 2.0f;
    public float dontComeCloserRange = 5.0f;
    public int maxstop = 3;
    public string command = "Stay";
    public bool cst = false;
    private bool grounded = false;
    private Vector3 targetVelocity;
    public Transform target;

    private float pickNextWaypointDistance = 0.0f;
    private float lastShot = -10.0f;
    private Vector3 waypointPosition;

    public Vector3[] points;
    public int curpoint = 0;
    private float move_margin = 3.5f;

    public IEnumerator Start () {
      while(true)
      {
        waypointPosition = transform.position;
        command = "Stay";
        StartCoroutine(Patrol());
        // There is a random delay of up to 0.5 s before the first FindPoint, and the loop below
        // never exits.
        yield return new WaitForSeconds(Random.value*0.5f);
        while(true)
        {
            FindPoint(curpoint);
            yield return new WaitForSeconds(0.2f);
        }
       }
    }

    public void Update () {
        Debug.DrawLine (transform.position, waypointPosition, Color.blue);
    }

    public void SetPoints(Vector3[] newPoints)
    {

        points = newPoints;
        // Routing restarts from the first point.
        FindPoint(0);
        command = "Walk";
    }

    public void FindPoint(int cpoint)
    {
        curpoint = cpoint;
        // A null, empty or used-up list stops the mover where it stands.
        if (points == null || points.Length == 0 || !(curpoint < points.Length))
        {
            waypointPosition = transform.position;
            Stop();
        }
        else if(points.Length == 1)
        {
            // A single point keeps its own y and is never advanced past.
            waypointPosition = points[0];
            command = "Walk";
        }
        else
        {
            command="Walk";
            waypointPosition = points[curpoint];
            // The height is flattened to the mover's own y before the distance test.
            waypointPosition .y = transform.position.y;

            // Within dontComeCloserRange (5 by default) the index advances. The check 0.2 s later
            // targets the next point, and after the last point the mover stops.
            if(Vector3.Distance(transform.position, waypointPosition ) < dontComeCloserRange)
                curpoint = curpoint+1;
        }
    }

    public IEnumerator Patrol()
    {
                while(true)
                {
                    if(command=="Walk")
                      setTargetCourse(waypointPosition);
                    yield return null;
                }
    }

    public void Stop() {
		command ="Stay";
	    targetVelocity.x = 0;
        targetVelocity.z = 0;
		SendMessage("SetSpeed",0f,SendMessageOptions.DontRequireReceiver);	
    }
    public void RotateTowards(Vector3 position) {
    	SendMessage("SetSpeed",0f);	
        Vector3 direction = position - transform.position;
        direction.y = 0;

        // Targets closer than 0.1 units leave the rotation unchanged, which avoids LookRotation on
        // a near-zero vector.
        if ( direction.magnitude < 0.1f ) return;

        // Rotate towards the target
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
        // Keeps the body upright: only yaw is kept.
        transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
    }

public void MoveToPoint (Vector3 destinationPoint)
    {
	command = "Walk";
        Debug.Log("movetopoint"+name);
        ((Seeker)GetComponent("Seeker")).StartPath(transform.position,destinationPoint);
    }

    public void setTargetCourse(Vector3 position) {
        Vector3 direction = position - transform.position;
        direction.y = 0;

        // Within 1 unit the mover halts and command becomes Stay, so Patrol stops steering until
        // FindPoint sets Walk again.
        if ( direction.magnitude < 1 ) {
			Stop();
        } else {
        	// Rotate towards the target
        	transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(direction), rotationSpeed * Time.deltaTime);
        	transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);

           	// Calculate how fast we should be moving
        	Vector3 forward = transform.TransformDirection(Vector3.forward);
        	// Speed scales with how directly the mover faces the target: 60 degrees off gives 0.5,
        	// so speed 3 yields 1.5, and facing away gives 0.
        	float d = Vector3.Dot(forward, direction.normalized);
            d = Mathf.Clamp01(d);
        	targetVelocity = forward * speed * d;
        }
    }

    public void Awake () {
        // Physics must not tip the body over, and gravity is applied by hand in FixedUpdate.
        rigidbody.freezeRotation = true;
        rigidbody.useGravity = false;
    }

    public void FixedUpdate () {
        if (grounded) {

            Vector3 velocity = rigidbody.velocity;
            Vector3 velocityChange = (targetVelocity - velocity);
            // Each horizontal axis changes by at most maxVelocityChange per step; going from rest
            // toward 5, only 3 is added.
            velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
            velocityChange.z = Mathf.Clamp(velocityChange.z, -maxVelocityChange, maxVelocityChange);
            velocityChange.y = 0;
            rigidbody.AddForce(velocityChange, ForceMode.VelocityChange);
        }
        // The force scales with mass, so gravity gives the same acceleration whatever the mass.
        rigidbody.AddForce(new Vector3 (0, -gravity * rigidbody.mass, 0));
        // OnCollisionStay must set grounded again before the next step, so an airborne body gets
        // no steering.
        grounded = false;
    }

    public void OnCollisionStay () {
        grounded = true;    
    }

    public float CalculateJumpVerticalSpeed () {
        // This is the upward speed needed to reach jumpHeight: with the defaults, sqrt(2*2*10) is
        // about 6.3.
        return Mathf.Sqrt(2 * jumpHeight * gravity);
    }
}
