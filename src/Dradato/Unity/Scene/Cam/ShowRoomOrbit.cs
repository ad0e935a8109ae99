/*
 * Orbits the scene camera around a pivot point, driven by drag input, an automatic spin, or camera
 * definitions passed to changeCamera. Callers set targets (yRotation, pitchAngle, newRadius,
 * lookAtPosition, the horizontal offset), and Update eases the live values (yawAngle,
 * oldPitchAngle, radius, oldLookAtPosition, hRotationOffset) toward them each frame. Motion runs
 * in two phases. While the angles are still easing, the camera is placed straight on the orbit at
 * the old pivot and radius. Once they settle, the new pivot and radius take effect and the camera
 * glides there with MoveTowards while the angles hold still. OnGUI only samples drag deltas, which
 * Update applies while a swipe is active between pointerDown and pointerUp.
 */
using Dradato.Commons.XML.Config;
using Dradato.Unity.EditorAttributes;
using Dradato.Unity.Model.Common;
using Dradato.Unity.UI.Cursor;
using UnityEngine;

namespace Dradato.Unity.Scene.Cam {
    public class ShowRoomOrbit : AbstractSceneCameraBehaviour {
        [Header("Show Room Orbit:")]
        [SerializeField]
        [ReadOnlyInspector]
        protected bool autoMode;

        [Header("Projection Offsets:")]
        [Tooltip("Horizontal offset is normaly set by the CamDefinition Node.")]
        [Range(-1, 1)]
        public float horiztontalRotationOffset;

        [Range(-1, 1)]
        public float verticalRotationOffset;

        [Header("Pitch Axis:")]
        [ReadOnlyInspector]
        public float pitchAngle;

        [Header("Yaw Axis:")]
        [SerializeField]
        [ReadOnlyInspector]
        protected float yawAngle;

        [Header("Distance (Orbit Radius):")]
        [ReadOnlyInspector]
        public float radius;

        /// <summary>
        /// Set by startAutoOrbitMode and cleared in the next Update, so the first auto-mode frame
        /// glides the camera instead of snapping it.
        /// </summary>
        protected bool justStartedAutoMode;
        protected bool swipeStarted;
        /// <summary>
        /// Target yaw in degrees, which yawAngle chases; it is wrapped into 0..360 together with
        /// yawAngle.
        /// </summary>
        protected float yRotation = 0f;

        /// <summary>
        /// Eased copies of the public offsets; these are the values setOffset actually receives.
        /// </summary>
        protected float hRotationOffset = 0f;
        protected float vRotationOffset = 0f;

        /// <summary>
        /// Target orbit radius, set by changeCamera and zoom; radius only takes it once the angles
        /// stop easing.
        /// </summary>
        protected float newRadius;
        protected Vector3 direction;

        protected float oldPitchAngle;

        /// <summary>
        /// Phase flags: isMovingAngles while yaw or pitch still chase their targets, isMovingPos
        /// while the camera glides toward its orbit point.
        /// </summary>
        protected bool isMovingAngles = false;
        protected bool isMovingPos = false;

        protected CustomCursor customCursor;

        protected float angleLerpTime = 0.0f;

        public float rotationSpeedMouse = 1f;

        public float rotationSpeedTouch = 1f;

        [Range(-90, 90)]
        public float pitchMinAngle = -25f;

        [Range(-90, 90)]
        public float pitchMaxAngle = 25f;

        protected float inputdeltaX;
        protected float inputdeltaY;

        /// <summary>
        /// Degrees below which yaw and pitch count as arrived; Start replaces this 3 with 0.01.
        /// </summary>
        protected float interpolationCut = 3.0f;

        protected float movePosSpeed = 1.0f;
        protected float moveRotSpeed = 1.0f;

        public bool IsMovingPos { get { return isMovingPos; } }

        public bool IsMovingAngles { get { return isMovingAngles; } }

        protected override void Awake () {
            base.Awake();
            // Starting the public offset equal to the eased one leaves Update no offset gap to
            // ease on the first frames.
            horiztontalRotationOffset = hRotationOffset;
            radius = Vector3.Distance(theCamera.transform.position, lookAtPosition);

            oldPitchAngle = theCamera.transform.rotation.x;

            yawAngle = Vector3.Angle(theCamera.transform.position, lookAtPosition);
            zoomSpeed = 1f;
        }

        protected virtual void Start () {
            autoMode = false;
            justStartedAutoMode = false;
            isMovingAngles = false;
            isMovingPos = false;
            // Start runs once, so the config multipliers are applied once on top of the inspector
            // values.
            rotationSpeedTouch *= ST4UConfig.Instance.Input.DragSpeedMultiplierTouch;
            rotationSpeedMouse *= ST4UConfig.Instance.Input.DragSpeedMultiplier;

            interpolationCut = 0.01f;
        }

        protected virtual void OnGUI () {
            if (swipeStarted) {
                // A single touch takes precedence over the mouse; deltas are scaled per source and
                // kept until the next sample.
                if (Input.touchCount == 1) {
                    inputdeltaX = Input.GetTouch(0).deltaPosition.x * rotationSpeedTouch;
                    inputdeltaY = Input.GetTouch(0).deltaPosition.y * rotationSpeedTouch;
                } else if (Input.GetMouseButton(0)) {
                    inputdeltaX = Input.GetAxis("Mouse X") * rotationSpeedMouse;
                    inputdeltaY = Input.GetAxis("Mouse Y") * rotationSpeedMouse;
                }
            }
        }

        protected virtual void Update () {
            if (horiztontalRotationOffset < hRotationOffset + 0.01 || horiztontalRotationOffset > hRotationOffset - 0.01 ||
                verticalRotationOffset < vRotationOffset + 0.01 || verticalRotationOffset > vRotationOffset - 0.01) {
                // The square root of the squared difference is the absolute gap, so easing stops
                // within 0.01. At 60 fps, t = 0.0167 * 5 = 0.083 and SmoothStep moves about 2% of
                // the remaining gap per frame.
                if (Mathf.Sqrt((hRotationOffset - horiztontalRotationOffset) * (hRotationOffset - horiztontalRotationOffset)) > 0.01) {
                    hRotationOffset = Mathf.SmoothStep(hRotationOffset, horiztontalRotationOffset, Time.deltaTime * 5);
                }

                if (Mathf.Sqrt((vRotationOffset - verticalRotationOffset) * (vRotationOffset - verticalRotationOffset)) > 0.01) {
                    vRotationOffset = Mathf.SmoothStep(vRotationOffset, verticalRotationOffset, Time.deltaTime * 5);
                }

                // Both offsets are passed eased.
                setOffset(hRotationOffset, vRotationOffset);
            }

            if (autoMode) {
                // Auto mode turns the target yaw by 0.5 degrees per frame, which is 30 degrees per
                // second at 60 fps.
                yRotation += 0.5f;
            } else {
                if (swipeStarted) {
                    yRotation += inputdeltaX;
                    // Dragging up lowers pitch because the delta is subtracted; the clamp below
                    // keeps it inside pitchMinAngle..pitchMaxAngle.
                    pitchAngle -= inputdeltaY;
                }
            }
            if (pitchAngle > pitchMaxAngle) {
                pitchAngle = pitchMaxAngle;
            } else if (pitchAngle < pitchMinAngle) {
                pitchAngle = pitchMinAngle;
            }
            // Angles only ease while the camera isn't gliding; a gliding frame just clears
            // isMovingPos, and the glide check further down sets it again if the camera is still
            // short of its target.
            if ( !isMovingPos) {
                isMovingAngles = false;
                float maxLerp = 0.5f * radius;
                angleLerpTime += Time.deltaTime;
                if (angleLerpTime > maxLerp) {
                    angleLerpTime = maxLerp;
                }
                if (Mathf.Sqrt((yawAngle - yRotation) * (yawAngle - yRotation)) > interpolationCut) {
                    // Lerp with t = deltaTime moves about 1.7% of the remaining yaw gap per frame
                    // at 60 fps, so the approach slows as it nears.
                    yawAngle = Mathf.Lerp(yawAngle, yRotation, Time.deltaTime);
                    isMovingAngles = true;
                }

                if (Mathf.Sqrt((oldPitchAngle - pitchAngle) * (oldPitchAngle - pitchAngle)) > interpolationCut) {
                    oldPitchAngle = Mathf.Lerp(oldPitchAngle, pitchAngle, Time.deltaTime);
                    isMovingAngles = true;
                }
            } else {
                isMovingPos = false;
            }

            // Once the angles have settled, the pending radius and pivot are committed here, which
            // starts the glide phase below.
            if ( !IsMovingAngles) {
                radius = newRadius;
                oldLookAtPosition = lookAtPosition;
                angleLerpTime = 0;
            }

            // Both values are wrapped together so their gap survives the wrap: yaw 360.5 and
            // target 361 become 0.5 and 1.
            if (yawAngle > 360 || yawAngle < 0) {
                yawAngle = Mathf.Repeat(yawAngle, 360);
                yRotation = Mathf.Repeat(yRotation, 360);
            }
            // A NaN yaw leaves the transform untouched for this frame.
            if (float.IsNaN(yawAngle)) {
                return;
            }

            // Rotating by negative pitch around x tilts forward upward, so a positive pitchAngle
            // puts the camera above the pivot. Example: pitch 0, yaw 0 and radius 5 give direction
            // (0, 0, 5), so the camera sits 5 units along +z from the pivot and
            // LookRotation(-direction) faces it back along -z.
            Quaternion cameraOrientation = Quaternion.Euler(-oldPitchAngle, yawAngle, 0);
            direction = cameraOrientation * Vector3.forward * radius;
            Vector3 cameraPosition = oldLookAtPosition + direction;

            // A radius that still differs here means the angles are moving with a zoom pending, so
            // the camera glides instead of snapping.
            if (radius != newRadius) {
                isMovingAngles = false;
            }

            if (justStartedAutoMode) {
                isMovingAngles = false;
                justStartedAutoMode = false;
            }

            if ( !IsMovingAngles) {
                if (Vector3.Distance(theCamera.transform.position, cameraPosition) > 0.00005) {
                    // Step length is SmoothStep(0, 1, t) with t = moveRotSpeed * zoomSpeed *
                    // deltaTime / 0.036. At 60 fps with both speeds at 1, t is about 0.46 and the
                    // step about 0.44 units; at a deltaTime of 0.036 or more the step is a full
                    // unit.
                    theCamera.transform.position = Vector3.MoveTowards(theCamera.transform.position, cameraPosition, Mathf.SmoothStep(0f, 1f, moveRotSpeed * zoomSpeed * Time.deltaTime / 0.036f));
                    isMovingPos = true;
                } else {
                    isMovingPos = false;
                }
            } else {
                // While the angles ease, the camera sits exactly on the orbit every frame.
                theCamera.transform.position = cameraPosition;
            }

            theCamera.transform.rotation = Quaternion.LookRotation(-direction);
        }

        protected virtual void LateUpdate () { }

        public override void changeCamera (CameraDefinition camdef, float offset=0f, bool useRotation=false, bool immediateChange=false) {
            // Reads the TimeoutController on the same GameObject; while idle is triggered, auto
            // mode keeps running through the camera change.
            if( !gameObject.GetComponent<TimeoutController>().isIdleTriggered) {
                autoMode = false;
                justStartedAutoMode = false;
            }
            if (camdef.hasTransform()) {
                lookAtPosition = camdef.Transform.Position;
                // A stored rotation only replaces the target yaw when the caller asks for it with
                // useRotation.
                if (camdef.Transform.Rotation != null && useRotation) {
                    yRotation = camdef.Transform.Rotation.Value.eulerAngles.y;
                }
            }
            // A nonzero RotOffset on the definition overrides the offset argument.
            if (camdef.RotOffset != 0f) {
                offset = camdef.RotOffset;
            }

            pitchMinAngle = camdef.MinAngle;
            pitchMaxAngle = camdef.MaxAngle;
            pitchAngle = camdef.Angle;
            horiztontalRotationOffset = offset;

            // Radius and pivot changes wait in Update until the angles settle, unless
            // immediateChange places the camera now.
            newRadius = camdef.Distance;

            if(immediateChange) {
                instantCameraMoving();
            } else {
                normalCameraMoving();
            }
        }

        public void pointerDown () {
            swipeStarted = true;
            this.autoMode = false;
            justStartedAutoMode = false;
            // Restores the normal glide speed that instantCameraMoving may have raised.
            normalCameraMoving();
        }

        public void pointerUp () {
            swipeStarted = false;
            this.autoMode = false;
            justStartedAutoMode = false;
        }

        /// <summary>
        /// Jumps every live value to its target and places the camera directly, skipping all
        /// easing.
        /// </summary>
        public void instantCameraMoving () {
            zoomSpeed = 1f;
            yawAngle = yRotation;
            oldPitchAngle = pitchAngle;
            radius = newRadius;

            Quaternion cameraOrientation = Quaternion.Euler(-oldPitchAngle, yawAngle, 0);
            direction = cameraOrientation * Vector3.forward * radius;

            oldLookAtPosition = lookAtPosition;

            Vector3 cameraPosition = oldLookAtPosition + direction;
            theCamera.transform.position = cameraPosition;

            movePosSpeed = 0.3f / (Time.deltaTime * 1.5f);
            // Makes t in the next glide step equal to newDeltaTime / thisDeltaTime, which is 1
            // when frame time stays steady, so any remaining gap is covered at a full unit per
            // frame.
            moveRotSpeed = 0.036f / Time.deltaTime;
        }

        public void normalCameraMoving () {
            movePosSpeed = 1f;
            moveRotSpeed = 1f;
        }

        public void startAutoOrbitMode () {
            autoMode = true;
            justStartedAutoMode = true;
            // inProductView belongs to the base class; starting auto mode clears it.
            inProductView = false;
        }

        public void stopAutoOrbitMode () {
            autoMode = false;
            justStartedAutoMode = false;
        }

        public void moveView (float offset) {
            this.horiztontalRotationOffset = offset;
        }

        public override bool zoom (float dist) {
            // The new radius is applied by Update after the angles settle; the call always reports
            // success.
            newRadius = dist;
            return true;
        }
    }
}
