/*
 * Moves and turns a camera rig by changing its parent transform around a target point every frame.
 * Update first shows the negated hub z axis on a UI slider. If the camera is remotely controlled,
 * it copies a networked pose and stops there. Otherwise it glides the parent to resetPosition
 * while movingCam is set and aims the parent at target. After the glide, the hub axes zoom toward
 * the target, orbit it while the selection state is ROTATE, or shift the camera sideways for
 * parallax. The SetTarget and ResetPosition methods set movingCam again with a new start point and
 * target, and the keyboard methods rotate or zoom the parent directly.
 */
using UnityEngine;
using System; 

public class CameraNavigation : MonoBehaviour {

		/// <summary>
		/// The point the parent looks at, zooms toward and orbits; Start replaces it with the
		/// position of an object named "center" when one exists, and ResetPosition and the
		/// two-argument distance setters set it back to the origin.
		/// </summary>
		public Vector3 target = new Vector3 (0, 0, 0); 
		public bool GimbalLock = false; 
		/// <summary>
		/// The point the parent glides to while movingCam is true; zoom, orbit and parallax input
		/// only take effect once the parent is within 0.001 of it.
		/// </summary>
		public Vector3 resetPosition = new Vector3 (0, 0, 0);
		private Vector3 resetTarget = new Vector3 (0, 0, 0);
		private Vector3 rotateTarget = new Vector3 (0, 0, 0);
		private Vector3 move_x = new Vector3 (0f, 1f, 0f);
		private Vector3 move_y = new Vector3 (0f, 1f, 0f);
		private Vector3 move_z = new Vector3 (0f, 0f, 1f);
		private float myRotation = 1; 
		public Vector3 debugTarget; 

		public GameObject zoomSlider;
		public bool EnableParallax=true;

    // udp
    [HideInInspector]
    public bool networkCamOn = true;
    [HideInInspector]
    public bool remotellyControlled = false;
    [HideInInspector]
    public Vector3 networkedPos = new Vector3(0, -10, 140);
    [HideInInspector]
    public Quaternion networkedRot;
    private bool changed = false;
    public float rotationFactor = 1F;
    public float rotationSpeed = 1F;
    public float x_axis = 0.0f;
    public float tilt = 0.0f;
    public float zoom = 1.0f;
    public float _speed = 1F;

    /// <summary>
    /// Starts true, so the first frames glide the parent to resetPosition (the origin by default)
    /// before any controller input applies.
    /// </summary>
    public bool movingCam = true;
    bool demo = false;
    float angle;

    Vector2 currentPos = Vector2.zero;

    public Vector3 GetTarget()
    {
        return target;
    }

    /* START */

    void Start()
    {
        GameObject t = GameObject.Find("center");
        if (t != null) target = t.transform.position;
        gameObject.transform.parent.LookAt(target);
    }


  void Update () {

       zoomSlider.GetComponent<UnityEngine.UI.Slider>().value = Singleton<HCI_Hub>.Instance.controllers.z_axis*-1;

	   if (Input.GetKeyDown (KeyCode.F9)) {
		   demo = !(demo);
		   Debug.Log("demo "+demo);
	    }

	   // With both flags set, the pose comes only from networkedPos and networkedRot, and the
	   // glide, the aiming and all input handling below are skipped for this frame.
	   if (networkCamOn && remotellyControlled)
       { 
           transform.parent.position = networkedPos;
           transform.parent.rotation = networkedRot; 
		   return;
       }

       debugTarget = target;
       float _cameraSpeed = Singleton<HCI_Hub>.Instance.embodiedNavSpeed;


		// A reset or new target moves the pivot toward resetPosition first.
		if (movingCam) transform.parent.position = Vector3.MoveTowards (transform.parent.position, resetPosition, _cameraSpeed);

		// check if movement is done -------------------------------

		if (Vector3.Distance (transform.parent.position, resetPosition) < 0.001f) {
			movingCam = false; 
		}
         

         // With GimbalLock, LookAt keeps world up, so the rig never rolls; otherwise it keeps the
         // parent's current up, so any roll from earlier rotations carries over.
         if (GimbalLock)
         {
             gameObject.transform.parent.LookAt(target);
         }
         else
         {
             gameObject.transform.parent.LookAt(target, transform.parent.up);
         }

      if (!movingCam) {
			  // The step is z_axis times the speed, so z_axis 0.5 with speed 2 moves 1 unit per
			  // frame toward the target; a negative z_axis gives a negative step, and MoveTowards
			  // then moves away from the target.
			  transform.parent.position = Vector3.MoveTowards (transform.parent.position, target,  Singleton<HCI_Hub>.Instance.controllers.z_axis* _cameraSpeed);
			  if (demo) gameObject.transform.parent.RotateAround(target, transform.parent.up, 0.08f); 

          if (Selection.currentStatus == Selection.States.ROTATE)
          {
              // The axes are mapped with value*2-1, so 0 becomes -1 and 1 becomes 1; the position
              // on the first ROTATE frame is stored, and later frames turn by their offset from it
              // (y_axis 0.5 at start, then 0.75, gives rotationScale 0.5).
              if (!changed)
              {
                  currentPos = new Vector2((Singleton<HCI_Hub>.Instance.controllers.y_axis * 2 - 1), (Singleton<HCI_Hub>.Instance.controllers.w_axis * 2 - 1));
                  changed = true;
              }

              Vector3 normalVectorFromCenter = Vector3.Normalize(gameObject.transform.parent.position - target);

              float rotationScale = ((Singleton<HCI_Hub>.Instance.controllers.y_axis * 2 - 1) - currentPos.x);

              if (GimbalLock)
              {
                  gameObject.transform.parent.RotateAround(target, Vector3.up, ((Singleton<HCI_Hub>.Instance.controllers.w_axis * 2 - 1) - currentPos.y) * _cameraSpeed);
                  // Pitch is applied freely while the view direction's y lies within ±0.9; past
                  // 0.9 it is only applied when rotationScale is zero or negative, and below -0.9
                  // only when it is zero or positive, so the camera can move back toward the
                  // equator but never over a pole.
                  if ((normalVectorFromCenter.y <= 0.9f && normalVectorFromCenter.y >= -0.9f) || ((normalVectorFromCenter.y > 0.9f && rotationScale <= 0) || (normalVectorFromCenter.y < -0.9f && rotationScale >= 0)))
                  {
                      // The cross product of the view direction with world up is the horizontal
                      // axis for pitch; pitch turns four times faster than yaw for the same stick
                      // offset.
                      Vector3 rotAxis = Vector3.Cross(normalVectorFromCenter, Vector3.up);

                      gameObject.transform.parent.RotateAround(target, Vector3.Normalize(rotAxis), rotationScale * _cameraSpeed * 4);
                  }
              }
              else
              {
                  // Without the lock, yaw and pitch both use the parent's own up, so there is no
                  // pole limit and the rig can roll over the top.
                  gameObject.transform.parent.RotateAround(target, transform.parent.up, ((Singleton<HCI_Hub>.Instance.controllers.w_axis * 2 - 1) - currentPos.y) * _cameraSpeed);
                  Vector3 rotAxis = Vector3.Cross(normalVectorFromCenter, transform.parent.up);
                  gameObject.transform.parent.RotateAround(target, Vector3.Normalize(rotAxis), rotationScale * _cameraSpeed * 4);
              }
              
          }
          else
          {
              // Clearing the flag makes the next ROTATE phase store a new start position.
              changed = false;
              float xVel = 0.0f;
              // xVel is reset to zero each frame, so SmoothDamp with a 0.1 smooth time only moves
              // the local x part of the way toward x_axis times the speed on each call.
              float xSmootDamp = Mathf.SmoothDamp(transform.localPosition.x, Singleton<HCI_Hub>.Instance.controllers.x_axis * _cameraSpeed, ref xVel, 0.1F);
              
              if (!EnableParallax) xSmootDamp = 0;

              // This sets the camera's own local offset under the parent; y and z are forced to 0,
              // and with parallax disabled the camera sits at the parent's origin.
              gameObject.transform.localPosition = new Vector3(xSmootDamp, 0, 0);
          }
			  
		  }

  
}

/* CAMERA NAVIGATION METHODS */

    /* THESE METHODS ARE USED TO CHANGE THE CAMERAS TARGET - THE POSITION THE CAMERA TRANSLATES TOWARDS STARTING FROM 'resetPosition' - AND THE 'resetPosition' THE CAMERA STARTS TRANSLATING FROM */
  public void ResetPosition(Vector3 pos) {
		// Starts a new glide toward pos, with the parent aimed at the world origin.
		movingCam = true; 
		target = Vector3.zero; 
		resetPosition = pos; 
				
	}
	
	public void SetTarget(Vector3 _targetPos, Vector3 _initPos) {
		movingCam = true;
		target = _targetPos; 
		resetPosition = _initPos;
	}
	
  /// <summary>
  /// This overload and SetTarget2 do the same thing: the target becomes the origin and the glide
  /// ends `distance` units along +z from _targetPos, so (1,2,3) with 10 glides to (1,2,13);
  /// _targetPos itself is not kept as the target.
  /// </summary>
  public void SetTarget(Vector3 _targetPos, float distance)
  {
    movingCam = true; 
    target = Vector3.zero;
    resetPosition = _targetPos + new Vector3(0, 0, distance);
  }

  public void SetTarget2(Vector3 _targetPos, float distance) {
		movingCam = true; 
		target = Vector3.zero;
		resetPosition = _targetPos + new Vector3(0, 0, distance);
	}


  /* MOVEMENT METHODS USED FOR KEYBOARD CONTROL */
    public void rotateUp() {
		        
      // The axis is the parent rotation quaternion's x, y and z parts with 2 added to x, so for
      // small rotations it points mostly along +x; rotateDown subtracts 2 and turns by the same
      // positive angle.
      move_x = new Vector3 (transform.parent.rotation.x+2f, transform.parent.rotation.y, transform.parent.rotation.z);
      gameObject.transform.parent.RotateAround (target, move_x, rotationFactor*rotationSpeed);
	 
	}
	
  public void rotateDown() {
      move_x = new Vector3(transform.parent.rotation.x - 2f, transform.parent.rotation.y, transform.parent.rotation.z);
      gameObject.transform.parent.RotateAround(target, move_x, rotationFactor * rotationSpeed);
	}
	
  public void rotateLeft()
  {
      // move_y is never reassigned, so left and right always orbit around world up, with opposite
      // angle signs.
      gameObject.transform.parent.RotateAround(target, move_y, -rotationFactor * rotationSpeed);
	}
	
  public void rotateRight()
  {
      gameObject.transform.parent.RotateAround(target, move_y, rotationFactor * rotationSpeed);
	}

  public void zoomIn()
  {
      transform.parent.position = Vector3.MoveTowards(transform.parent.position, target, 0.25f * _speed);
	}
	
  public void zoomOut()
  {
      // A negative step makes MoveTowards move away from the target, so each call backs off 0.25
      // times _speed.
      transform.parent.position = Vector3.MoveTowards(transform.parent.position, target, -0.25f * _speed);
  }

}
