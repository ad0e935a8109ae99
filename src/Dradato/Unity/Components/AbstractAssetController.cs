/*
 * Abstract base for components that zoom a camera around an asset through touch input. Start
 * copies zoom speed and touch tolerance from the ST4UConfig singleton and the distance limits from
 * the assigned CameraDefinition. It then derives minimum and maximum zoom thresholds from the
 * screen width. CameraDef must be assigned before Start, because Start dereferences camDef.
 */
using UnityEngine;

using Dradato.Unity.Scene.Cam;
using Dradato.Unity.Model.Common;
using Dradato.Commons.XML.Config;
using Dradato.Unity.EditorAttributes;

namespace Dradato.Unity.Components
{
    public abstract class AbstractAssetController : MonoBehaviour {

        #region member

        // adjustable properties

        public float touchTolerance;

        [Header("Camera Distances:")]
        public float minDistance;
        public float maxDistance;
        public float startDistance;
        [ReadOnlyInspector]
        public float currentDistance;

        protected AbstractSceneCameraBehaviour sceneCameraBehaviour;

        protected CameraDefinition camDef;

        // touches

        protected Vector2 touch0;
        protected Vector2 touch1;

        protected float distanceFirstTouch;
        protected float difference;
        protected float minDifference;
        protected float maxDifference;

        [Header("Control Adjustments:")]

        // modify these to fine tune its behavior
        public float zoomSpeedMultiplier = 1f;
        public float zoomSpeed = 0.2f;
        public float scrollSpeed = 1f;

        #endregion

        #region propeties

        public AbstractSceneCameraBehaviour SceneCameraBehaviour {
            get {
                return sceneCameraBehaviour;
            }
            set {
                sceneCameraBehaviour = value;
            }
        }

        public CameraDefinition CameraDef
        {
            get {
                return camDef;
            }
            set {
                camDef = value;
            }
        }

        #endregion

        #region methods

        protected virtual void Start()
        {
            // These config values overwrite whatever was set in the inspector for the two fields.
            zoomSpeedMultiplier = ST4UConfig.Instance.Input.ZoomSpeedMultiplier;
            touchTolerance = ST4UConfig.Instance.Input.TouchTolerance;

            minDistance = camDef.MinDistance;
            // maxDistance and startDistance both come from camDef.Distance, so the camera starts
            // at its farthest distance.
            maxDistance = camDef.Distance;
            startDistance = camDef.Distance;
            currentDistance = startDistance;

            // 1024 × 576  => 128 (x8)
            // 1920 × 1080 => 16 (x120)

            minDifference = zoomSpeedMultiplier * Screen.width / 128f;

            // Example with multiplier 1: a width of 1920 gives a minimum of 15 and a maximum of
            // 120, and a width of 1024 gives 8 and 64. The thresholds scale linearly with screen
            // width.
            maxDifference = zoomSpeedMultiplier * Screen.width / 16f;
        }
        #endregion
    }
}
