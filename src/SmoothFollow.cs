using UnityEngine;

public class SmoothFollow : MonoBehaviour
{	
	// The target we are following
	public	Transform target;
	
	/// <summary>
	/// This is added to the target's yaw. At 0 the camera sits behind the target; at 180 it sits in
	/// front.
	/// </summary>
	public	float	angle;
	// The distance in the x-z plane to the target
	public	float	distance = 10.0f;
	// the height we want the camera to be above the target
	public	float	height = 5.0f;
	
	public	float	heightDamping = 2.0f;
	public	float	rotationDamping = 3.0f;
	public	float	viewAngle = 24;
	public  float   rotateSensitivity = 1f;
	
	void Start () 
	{}

	void Update () 
	{
	}

	void LateUpdate ()
	{
        if (!target)
        {
            // Without a target the camera keeps its last pose.
            return;
        }

		float oX = CFInput.GetAxis("Mouse X") * rotateSensitivity;
		// Mouse X turns the yaw directly. Damping then pulls it back toward the target's heading.
		transform.eulerAngles += new Vector3 (0, oX * Time.deltaTime * 25, 0);

		float wantedRotationAngle = target.eulerAngles.y + angle;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		// LerpAngle takes the short way across 0/360. With damping 3 at 60 fps, each frame closes
		// 5% of the gap.
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);			
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);		
	
		// Position is rebuilt each frame at distance behind the damped yaw. The damped height is
		// applied afterwards.
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
		transform.position = new Vector3 (transform.position.x,currentHeight,transform.position.z);
		transform.LookAt (target);
		// LookAt keeps only yaw. Pitch is fixed to viewAngle and roll is zeroed.
		transform.localEulerAngles = new Vector3 (viewAngle,transform.localEulerAngles.y,0);
	}
}
