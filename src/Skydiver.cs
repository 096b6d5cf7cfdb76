using UnityEngine;

public class Skydiver : Vehicle
{
    //FreeFall State
    enum freeFallState
    {
        waiting,
        jump,
        fall,
        parashoot,
        Land
    }

    public class Controls
    {
        public bool button;
        // A press that its frame ran no physics step for, kept by Update for the next step.
        public bool pressed;
        // Set once a physics step has taken this frame's press.
        public bool taken;
        public float X;
        public float Y;

        public float X2;
        public float Y2;

        public void Update()
        {
            // Fire1 counts once: in the first physics step of the frame it is pressed in, or in the
            // next step where that frame runs none.
            button = pressed || (Input.GetButtonDown("Fire1") && !taken);
            taken |= button;
            pressed = false;
            Y = -Input.GetAxis("Vertical");
            X = -Input.GetAxis("Horizontal");

            Y2 = -Input.GetAxis("Vertical2");
            X2 = -Input.GetAxis("Horizontal2");
        }
    }

    /// <summary>
    /// Grows from 0 to 1 over the first second after the chute opens.
    /// </summary>
    float ShootOpenTime;
    bool shootOpen;
    Vector3 originalPos;

    bool locked = true;

    public GameObject Rig;
    GameManager _manager;
    bool Dead;

    bool OnGround;

    Controls _Controls = new Controls();

    freeFallState _state = freeFallState.waiting;

    public float JumpStrength = 3.0f;

    // Use this for initialization
    void Start()
    {
        originalPos = transform.position;
        _manager = FindObjectOfType<GameManager>();
    }

    /// <summary>
    /// Rises from 0 to 5 as the chute opens, since ShootOpenTime is clamped to 0..1.
    /// </summary>
    public override float EnableMinDistance()
    {
        return ShootOpenTime * 5.0f;
    }

    void Update()
    {
        // A press that no physics step took in this frame waits for the next step; not while paused.
        _Controls.pressed |= Input.GetButtonDown("Fire1") && !_Controls.taken && Time.deltaTime > 0;
        _Controls.taken = false;
    }

    void FixedUpdate()
    {   	
        // Do nothing while paused or dead
        if (Time.timeScale < 0.1f || Dead)
            return;

        _Controls.Update();

        // Cache rigidbody
        Rigidbody r = GetComponent<Rigidbody>();

        // Overly powering derivitive things
        r.angularVelocity *= 0.95f;

        // Any contact while the chute is closed counts as a crash.
        if (OnGround)
        {
            if (shootOpen)
            {
                _state = freeFallState.Land;
            }
            else
            {
                Dead = true;
                FindObjectOfType<GameManager>().EventFailed();
            }
        }

        // Update Animation
        UpdateAnims();

        // Landing freezes motion and levels the body on the horizon, skipping all other physics.
        if (this._state == freeFallState.Land)
        {
            // Move to land state
            r.velocity = Vector3.zero;
            r.angularVelocity = Vector3.zero;

            // Level on horizon
            Vector3 forward = transform.forward;
            forward.y = 0.0f;
            // Looking straight up or down leaves no horizontal heading to normalize.
            if (forward.magnitude > 0.01f)
            {
                forward.Normalize();
            }
            else
            {
                //Arbitrary
                forward = Vector3.forward;
            }
            transform.rotation = Quaternion.LookRotation(forward, Vector3.up);
            return;
        }
        else if (_manager.IsIntro())
        {
            transform.position = originalPos;
            r.velocity = Vector3.zero;
            r.angularVelocity = Vector3.zero;
            return;
        }
        else if (shootOpen)
        {
            ShootOpenTime += Time.deltaTime;
            ShootOpenTime = Mathf.Clamp01(ShootOpenTime);

            //Controls - X controlls roll
            float leftRight = 1.25f * _Controls.X;

            Vector3 relVel = r.GetPointVelocity(r.worldCenterOfMass + (transform.up * 2.0f));

            // Forward Velocity
            float forwardVelocity = Vector3.Dot(transform.forward, r.velocity);
            // Result stays between 0.2 and 1.1 before braking, so some lift remains even when
            // stalled.
            forwardVelocity = Mathf.Clamp(forwardVelocity * 0.5f, 0.0f, 0.9f) + 0.2f; //Hack: Get proper momentum

            //Break
            forwardVelocity -= Mathf.Clamp01(-_Controls.Y) * 0.5f;

            //Calculate Up Direction
            Vector3 frontDirection = transform.up + (transform.forward * 0.5f);
            frontDirection.Normalize();

            // Fall a bit quicker when looking down
            if (r.velocity.y > 0.0f)
            {
                r.velocity *= 0.95f;
            }

            //Add Propulsion
            Vector3 propulsion = (-3.0f * forwardVelocity * frontDirection * Vector3.Dot(relVel, frontDirection));
            // Forces act 2-3 units above the centre of mass, where the canopy sits, so they also
            // tilt the body.
            r.AddForceAtPosition(propulsion, r.worldCenterOfMass + (transform.up * 2.0f));

            //Add Drag
            Vector3 drag = -0.25f * r.velocity.normalized * relVel.magnitude;
            r.AddForceAtPosition(drag, r.worldCenterOfMass + (transform.up * 3.0f));
            
            // Add Air Resistance (Orientation Lock)
            Vector3 orientationLock = -0.5f * transform.right * Vector3.Dot(relVel, transform.right);
            r.AddForceAtPosition(orientationLock, r.worldCenterOfMass + (transform.up * 2.0f));

            //Add Forward Turning
            float forwardTurn = 5.0f * _Controls.Y;
            r.AddTorque(-transform.right * forwardTurn);
            r.AddTorque(-transform.up * leftRight);
        }
        else // closed
        {
            // Closed chute resets the timer so the next opening ramps up from zero.
            ShootOpenTime = 0.0f; // Reset

            // Add Custom Torque
            float leftRight = 2.0f * _Controls.X;
            r.AddTorque(-Vector3.up * leftRight);
            
            // Do down resistance
            r.velocity = r.velocity * 0.9999f;

            // Add Forward Thrust
            float forwardVel = 8.0f * _Controls.Y;
            r.AddForce(-transform.forward * forwardVel);

            // Add Sideways Thrust
            float sidewaysVel = 6.0f * _Controls.X2;
            r.AddForce(-transform.right * sidewaysVel);
        }

        
    	// Hold at start until jump
        if(locked)
        {
            transform.position = originalPos;
            r.velocity = Vector3.zero;
            r.angularVelocity = Vector3.zero;

            if(_Controls.button)
            {
                r.velocity = transform.forward * JumpStrength;
                locked = false;

                _state = freeFallState.jump;
            }            
        }
        else if(!shootOpen && _Controls.button)
        {
            shootOpen = true;
            Rig.SetActive(true);

            _state = freeFallState.parashoot;
        }

        //Level angular velocity
        Vector3 up = transform.up;

        // Angle between local up and world up, in radians; 0 is upright.
        float anglebetween = Mathf.Acos(up.y);

        float MaxLeveling = 1.2217304763960f; // 70 Degrees
        float MaxAngularVel = 1.0471975511966f; // 60 Degrees

        // Remove pitch in hard rolls
        if(anglebetween > MaxAngularVel) 
        {
            Vector3 velocity = r.angularVelocity;

            Vector3 stabilizationplane = Vector3.Cross(Vector3.up, up);
            stabilizationplane.Normalize();

            float dot = Vector3.Dot(stabilizationplane, velocity);
            
            if(dot > 0.0f)
            {
                r.angularVelocity -= dot * stabilizationplane * 0.1f;
            }
        }

        // Tilt is hard-capped at 70° by rebuilding the rotation with up on the 70° cone.
        if(anglebetween > MaxLeveling)
        {
            Vector3 stabilizationplane = up - Vector3.Dot(up, Vector3.up) * Vector3.up;
            stabilizationplane.Normalize();

            float z = Mathf.Sin(MaxLeveling);
            float y = Mathf.Cos(MaxLeveling);

            Vector3 desiredUp = (stabilizationplane * z) + (y * Vector3.up);

            Vector3 up2 = Vector3.Cross(desiredUp, transform.forward);
            up2.Normalize();

            Vector3 forward = Vector3.Cross(up2, desiredUp);

            Quaternion rot = Quaternion.LookRotation(forward, desiredUp); 

            transform.rotation = rot;
        }

        // IsDead check
        if (transform.position.y < 1.0f)
        {
            Dead = true;
            _manager.EventFailed();
        }

    }

    /// <summary>
    /// Once set, OnGround is never cleared, so any touch counts for the rest of the run.
    /// </summary>
    void OnCollisionStay(Collision collisionInfo)
    {
        OnGround = true;
    }

    // Update Animations
    void UpdateAnims()
    {
        Animation anim = GetComponent<Animation>();

        switch (_state)
        {
            case freeFallState.waiting:
                {
                    AnimationState state = GetComponent<Animation>()["Jump"];

                    state.time = 0.0f;
                    // Speed 0 keeps the jump pose frozen at its first frame until the jump starts.
                    state.speed = 0.0f;
                }
                break;

            case freeFallState.jump:
                {
                    AnimationState state = GetComponent<Animation>()["Jump"];

                    state.speed = 0.5f;

                    // Leaves the jump state once the clip time reaches 1 second.
                    if (state.time >= 1.0f)
                    {
                        _state = freeFallState.fall;
                    }         
                }
                break;

            case freeFallState.fall:
                {
                    // If Animation is not playing, then cross fade
                    if (!anim.IsPlaying("FreeFall"))
                    {
                        anim.CrossFade("FreeFall");
                    }

                    // Ensure animation does not play by default
                    anim["FreeFall"].speed = 0.0f;


                    // Normalized time controlled by roll 
                    anim["FreeFall"].normalizedTime = Mathf.Lerp(anim["FreeFall"].normalizedTime,
                                                    (Mathf.Clamp(_Controls.X, -1.0f, 1.0f) + 1.0f) * 0.5f,
                                                    0.25f);
                }
                break;

            case freeFallState.parashoot:
                {
                    // If Animation is not playing, then cross fade
                    if (!anim.IsPlaying("Idle"))
                    {
                        anim.CrossFade("Idle");
                    }

                    // Ensure animation does not play by default
                    anim["Idle"].speed = 0.0f;


                    // Normalized time controlled by roll 
                    anim["Idle"].normalizedTime = (Mathf.Clamp(-transform.right.y * 2.0f, -1.0f, 1.0f) + 1.0f) * 0.5f;
                }
                break;
            case freeFallState.Land:
                {
                    // If Animation is not playing, then cross fade
                    if (!anim.IsPlaying("Land"))
                    {
                        anim.CrossFade("Land");
                    }


                    if (!Rig.GetComponent<Animation>().IsPlaying("LandChute"))
                    {
                        Rig.GetComponent<Animation>()["LandChute"].speed = 0.2f;
                        Rig.GetComponent<Animation>().Play("LandChute");
                    }



                    // Move to land state
                    Rigidbody r = GetComponent<Rigidbody>();
                    r.velocity = Vector3.zero;
                    r.angularVelocity = Vector3.zero;


                    LandingZone zone = FindObjectOfType<LandingZone>();

                    // Checked on the first physics step landed; either outcome ends the diver's
                    // updates.
                    if (zone.IsLanded(r.position))
                    {
                        Dead = true;
                        FindObjectOfType<GameManager>().EventComplete(3.0f); 
                    }
                    else
                    {
                        Dead = true;
                        FindObjectOfType<GameManager>().EventFailed();
                    }

                }
                break;
        }
    }
}
