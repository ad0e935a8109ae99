/*
 * Base camera behaviour that keeps a look-at point and lets subclasses shift the projection
 * off-centre. Awake sets the default, current and old look-at positions from lookAtTarget, so
 * lookAtTarget must be assigned before Awake runs. Subclasses implement changeCamera, which takes
 * a CameraDefinition, and zoom.
 */
using Dradato.Unity.Model.Common;
using UnityEngine;

namespace Dradato.Unity.Scene.Cam
{
    public abstract class AbstractSceneCameraBehaviour : MonoBehaviour
    {
        [Header("Abstract Setup:")]
        public Camera theCamera;

        public GameObject lookAtTarget;
        public Vector3 lookAtPosition;

        public bool inProductView;

        public bool blendingInWebView;

        protected Vector3 defaultLookAtPosition;
        protected Vector3 oldLookAtPosition;

        protected float zoomSpeed = 1;

        public float ZoomSpeed
        {
            get { return zoomSpeed; }
            set { zoomSpeed = value; }
        }

        protected virtual void Awake()
        {
            defaultLookAtPosition = lookAtTarget.transform.position;
            lookAtPosition = defaultLookAtPosition;
            oldLookAtPosition = defaultLookAtPosition;
        }

        /// <summary>
        /// Matrix entries [0,2] and [1,2] shift the view centre horizontally and vertically; 0
        /// keeps it centred. The additional cameras receive this same full matrix, so they also
        /// take on theCamera's field of view and aspect.
        /// </summary>
        protected void setOffset(float horizOff, float vertOff = 0, Camera[] additionalCameras = null)
        {
            Matrix4x4 mat = theCamera.projectionMatrix;
            mat[0, 2] = horizOff;
            mat[1, 2] = vertOff;
            theCamera.projectionMatrix = mat;

            if (additionalCameras != null)
            {
                foreach (Camera ac in additionalCameras)
                {
                    ac.projectionMatrix = mat;
                }
            }
        }

        /// <summary>
        /// changes the camera position and rotation relative to the <see cref="lookAtTarget"/>
        /// </summary>
        public abstract void changeCamera(CameraDefinition camdef, float offset = 0, bool useRotation = false, bool immediateChange = false);
        public abstract bool zoom(float dist);
    }
}
