/// <summary>
/// Each frame, places the camera at a fixed offset from the target along the world axes and aims it
/// at a point 10 units ahead of the target in z. The offset does not turn with the target.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("Camera-Control/Smooth Follow")]
public class CameraSmoothFollow : UnityEngine.MonoBehaviour
{
	
	public UnityEngine.Transform target;
	
	public float distance = 20.0f;
	
	public float height = 12.0f;
	
	public float heightDamping = 2.0f;
	
	public float rotationDamping = 3.0f;

	/// <summary>
	/// LateUpdate runs after every Update, so the target has already moved this frame when the
	/// camera follows it.
	/// </summary>
	public virtual void  LateUpdate()
	{
		if (!target)
			return ;
		
		float wantedRotationAngle = target.eulerAngles.y;
		float wantedHeight = target.position.y + height;
		
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		
		currentRotationAngle = UnityEngine.Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * UnityEngine.Time.deltaTime);
		
		currentHeight = UnityEngine.Mathf.Lerp(currentHeight, wantedHeight, heightDamping * UnityEngine.Time.deltaTime);
		
		UnityEngine.Quaternion currentRotation = UnityEngine.Quaternion.Euler(0, currentRotationAngle, 0);
		
		UnityEngine.Vector3 currentPosition = transform.position;
		currentPosition.y = currentHeight;
		transform.position = currentPosition;
		
		// With the default values, the camera sits at the target position plus (-4, 12, -20).
		transform.position = new UnityEngine.Vector3(target.position.x - 4, target.position.y + height, target.position.z - distance);
		
		transform.LookAt(new UnityEngine.Vector3(target.position.x, target.position.y, target.position.z + 10));
	}
}
