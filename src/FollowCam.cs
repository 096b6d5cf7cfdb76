using UnityEngine;

/// <summary>
/// Places the camera rig at the head marker (mode 0) or behind and above the vehicle (modes 1 and
/// 2), then keeps it between fixed distances.
/// </summary>
public class FollowCam : MonoBehaviour
{
	public float MAX_DIST = 10.0f;
	private float MIN_DIST = 10.0f;
	private Transform _target;
	private Vehicle _targetVehicle;
	private int CamRayMask;
	public PostGameScreen _postGameScreen;
	public PreGameScreen _preGameScreen;
	public CrashScreen _crashScreen;

	public bool FPCam = false;

	private Transform HeadPos;
	private GameObject HeadModel;

	private int camMode = 0;

	public bool UseVelSmoothing = true;

	public static float _sCamScale = 1.0f;

	private bool hasFixedUpdate = false;

	public static int _DefaultcamMode = -1;

	// Start is called before the first frame update
	void Start()
    {
		// The volume and platform-menu overlays are parented to this rig so they move with
		// whichever camera mode is active.
		OVRVolumeControl volCon = FindObjectOfType<OVRVolumeControl>();
		OVRPlatformMenu menu = FindObjectOfType<OVRPlatformMenu>();
		if (volCon != null)
		{
			volCon.transform.parent = transform;
		}
		if (menu != null)
		{
			menu.transform.parent = transform;
		}

		// -1 means no saved choice; the first run defaults to the head-mounted mode 0.
		if (_DefaultcamMode == -1)
		{
			_DefaultcamMode = 0;  //FPCam
		}
		camMode = _DefaultcamMode;
		if (camMode == -1)
		{
			camMode = 2;
		}

		_targetVehicle = FindObjectOfType<Vehicle>();
		_target = _targetVehicle.transform;
		HeadModel = FindObjectOfType<HeadModelSwapper>().gameObject;
		HeadPos = FindObjectOfType<HeadPosMarker>().transform;

		_sCamScale = 1.0f;

		Application.targetFrameRate = 60;

		if (FPCam)
		{
			UpdateFPCam(1.0f);
		}
		
		// Only Default and Water layers block the chase camera; other layers are passed through.
		CamRayMask = (1 << LayerMask.NameToLayer("Default")) | (1 << LayerMask.NameToLayer("Water"));

		SetCameraMode(camMode);

		// Reset forces the head-mounted pose, so the mode is applied again afterwards to restore a
		// chase view.
		Reset();

		SetCameraMode(camMode);  //Set it back!
	}

	public void Reset()
	{
		UpdateFPCam(1.0f);
	}

	private void CycleCameraMode()
	{
		camMode++;
		// Cycles 0, 1, 2, 0; mode 2 is the chase view at ten times scale.
		camMode = (camMode % 3);
		SetCameraMode(camMode);
	}

	public void SetCameraMode(int mode)
	{
		camMode = mode;

		switch (mode)
		{
			case 0:
				transform.localScale = Vector3.one;
				FPCam = true;
				_sCamScale = 1.0f;
				break;

			case 1:
				FPCam = false;
				transform.localScale = Vector3.one;
				transform.position = _target.position - 17.0f * _target.forward + 8.0f * _target.up;
				_sCamScale = 1.0f;
				break;

			case 2:
				FPCam = false;
				// Scaling the rig by 10 makes the world look ten times smaller; _sCamScale
				// publishes that factor to other scripts.
				transform.localScale = Vector3.one * 10.0f;
				transform.position = _target.position - 17.0f * _target.forward + 8.0f * _target.up;
				Debug.DrawLine(Vector3.zero, transform.position);
				_sCamScale = 10.0f;
				break;
		}
	}
	private void FixedUpdate()
	{
		// Running the follow step in physics ticks too keeps the camera in step with the rigidbody
		// between rendered frames.
		hasFixedUpdate = true;
		LateUpdate();
	}
	// Update is called once per frame
	void LateUpdate()
    {
		// Fire4 is read in the frame's own LateUpdate only, so a physics tick cannot cycle twice.
		bool inFixedUpdate = hasFixedUpdate;
		hasFixedUpdate = false;

		if (!inFixedUpdate && Input.GetButtonDown("Fire4"))
		{
			CycleCameraMode();

			// Stored statically so the next scene, and the save data, start in the same mode.
			_DefaultcamMode = camMode;	//Setup the default mode!
		}

		if (FPCam)
		{
			UpdateFPCam(0.04f);
			return;
		}
		else if (HeadModel && (HeadModel.activeSelf == false))
		{
			HeadModel.SetActive(true);
		}

		bool LookAtTargetAlways = true;

		Vector3 diff = _target.position - transform.position;

		Vector3 dir = diff.normalized;
		if (LookAtTargetAlways)
		{
			dir.y = 0; // Point at target, but only in the X,Z plane.
		}
		// Looking almost straight up or down gives no usable horizontal direction, so the rotation
		// is left as is.
		if (Mathf.Abs(diff.normalized.y) > 0.99f)
		{
			//Do nothing, dont change rotation
		}
		else if (dir.magnitude > 0.01f)
		{
			Quaternion rot = Quaternion.LookRotation(dir, Vector3.up);
			float angle = Quaternion.Angle(rot, transform.rotation);
			if (angle < 0.001f)
			{
				angle = 0.001f; //avoid Nans!
			}
			//Rotate with a maximum of 3 degrees per frame
			transform.rotation = Quaternion.Slerp(transform.rotation, rot, (3.0f / angle));
		}


		if (diff.magnitude < MIN_DIST)
		{
			if (diff.magnitude < 0.1f)
			{
				// Zero-length diff cannot be normalised, so the target's forward is used to pick a
				// direction.
				diff = diff - _target.forward; // If really close, backoff infront!
			}
			// MIN_DIST equals MAX_DIST by default, so the chase camera is held at exactly 10
			// units.
			diff = diff.normalized * MIN_DIST;	//Backoff
			transform.position = _target.position - diff;

		}

		if (diff.magnitude > MAX_DIST)
		{
			diff = diff.normalized * MAX_DIST;	//Backoff
			transform.position = _target.position - diff;
		}

		//Keep outside of vehicle cylinder of protection!
		float vehDist = _targetVehicle.EnableMinDistance();	//Size of cylinder of protection in world units
		if (_targetVehicle.EnableMinDistance() > 0)
		{
			Vector3 diffxz = _target.position - transform.position;
			diffxz.y = 0.0f;

			if (diffxz.magnitude < vehDist)
			{
				if (diffxz.magnitude < 0.001f)
				{
					diffxz = diffxz - _target.forward; // If really close, backoff infront!
					diffxz.y = 0.0f;
				}
				diffxz = diffxz.normalized * vehDist;  //Backoff

				var newcampointxz = _target.position - diffxz;
				newcampointxz.y = transform.position.y;

				transform.position = newcampointxz;

				diff = _target.position - transform.position;

				if (diff.magnitude > MAX_DIST)
				{
					diff = diff.normalized * MAX_DIST;  //Backoff
					transform.position = _target.position - diff;
				}
			}
		}

		//Keep the camera in front of any geometry between it and the target
		RaycastHit rayHit;
		// Casting from the target outward pulls the camera in to the first hit, so walls never sit
		// between camera and vehicle.
		if (Physics.SphereCast(_target.position, 1.0f, -diff.normalized, out rayHit, diff.magnitude, CamRayMask))
		{
			diff = diff.normalized * rayHit.distance;
			transform.position = _target.position - diff;
		}
	}

	/// <summary>
	/// fraction 1 snaps to the heading; 0.04 per frame eases toward it.
	/// </summary>
	private void UpdateFPCam(float fraction)
	{
		if (HeadModel && (HeadModel.activeSelf == true))
		{
			HeadModel.SetActive(false);
		}

		transform.position = HeadPos.position;

		var rbody = _target.GetComponent<Rigidbody>();		//Use the velocity direction when moving, otherwise forward.

		Vector3 fdir = _target.transform.forward;
		Vector3 vdir = rbody.velocity;
		vdir.y = 0.0f;
		// Below 0.1 units/s the velocity direction is noise, so the vehicle's forward is used
		// instead.
		if (UseVelSmoothing && vdir.magnitude > 0.1f)
		{
			fdir = vdir;
		}


		fdir.y = 0.0f;
		fdir = fdir.normalized;
		{
			Vector3 up = Vector3.up;
			// Builds a level basis so the head view has no roll or pitch, only yaw.
			Vector3 right = Vector3.Cross(up, fdir).normalized;
			right.y = 0;
			right = right.normalized;
			up = Vector3.Cross(fdir, right).normalized;

			var rot = Quaternion.LookRotation(fdir, up);

			transform.rotation = Quaternion.Slerp(transform.rotation, rot, fraction);
		}
	}
}
