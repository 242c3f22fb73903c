using UnityEngine;

/// <summary>
/// Camera with a fixed view: while the view is on (it starts on), the camera keeps
/// targetFixedPosition's place. ChangeCam turns it off and on; off puts the camera back where it
/// stood before the fixed view took it.
/// </summary>
public class VehicleCameraController : MonoBehaviour
{
	public Transform targetFixedPosition;

	bool fixedView = true;
	Vector3 ownPosition;
	Quaternion ownRotation;

	void Awake()
	{
		ownPosition = transform.localPosition;
		ownRotation = transform.localRotation;
	}

	void LateUpdate()
	{
		if (fixedView && targetFixedPosition != null)
		{
			transform.position = targetFixedPosition.position;
			transform.rotation = targetFixedPosition.rotation;
		}
	}

	public void ChangeCam()
	{
		fixedView = !fixedView;
		if (!fixedView)
		{
			transform.localPosition = ownPosition;
			transform.localRotation = ownRotation;
		}
	}
}
