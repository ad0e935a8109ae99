/*
 * Measures the seconds since the last user input with two independent timers, idle and teaser, and
 * calls ApplicationController once per timer when its timeout is passed. Start lets positive
 * config values override and enable the inspector settings, and disables the component when
 * neither timer is on. Input events seen in OnGUI call reset, which reports a stop for each
 * triggered timer and restarts both counts. The inspector flags triggerIdleNow and
 * triggerTeaserNow fire a timer at the next Update.
 */
using Dradato.Commons.Logging;
using Dradato.Commons.XML.Config;
using Dradato.Unity.EditorAttributes;
using UnityEngine;

namespace Dradato.Unity {
    [HelpURL("https://dev.example/wiki/Unity3d_TimeoutController")]
    public class TimeoutController : MonoBehaviour {
        [Header("Toggle Timeouts:")]
        public bool isIdleEnabled;
        public bool isTeaserEnabled;

        [Header("Timeouts (in Sec):")]
        public float timeOutIdle;
        public float timeOutTeaser;

        [Header("Current Thresholds (in Sec):")]
        [ReadOnlyInspector]
        public float timeOutIdleThreshold;
        [ReadOnlyInspector]
        public float timeOutTeaserThreshold;

        [Header("Instant Trigger:")]
        public bool triggerIdleNow;
        public bool triggerTeaserNow;

        [Header("States:")]
        [ReadOnlyInspector]
        public bool isIdleTriggered;
        [ReadOnlyInspector]
        public bool isTeaserTriggered;

        [System.Obsolete("remove this soon and use isIdleTriggered instead.")]
        public bool IsIdleTriggered { get { return isIdleTriggered; } }

        protected void Start () {
            //read values from config
            if(ST4UConfig.IsAvailable) {
                // Only positive config values count; zero or negative leaves the inspector values
                // and enable flags as they are.
                if(ST4UConfig.Instance.IdleTimeout>0) {
                    timeOutIdle = ST4UConfig.Instance.IdleTimeout;
                    isIdleEnabled = true;
                }

                if(ST4UConfig.Instance.TeaserTimeout>0) {
                    timeOutTeaser = ST4UConfig.Instance.TeaserTimeout;
                    isTeaserEnabled = true;
                }
            }

            if( !isIdleEnabled && !isTeaserEnabled) {
                ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.All, "TimoutController Disabled. No Timeouts set.");
                // A disabled MonoBehaviour gets no Update or OnGUI, so no timer runs and input no
                // longer resets anything.
                this.enabled = false;
            } else {
                string infoString = "TimoutController -- ";
                if(isIdleEnabled) {
                    infoString += "Idle: " + ST4UConfig.Instance.IdleTimeout + "sec ";
                }
                if(isTeaserEnabled) {
                    infoString += "Teaser: " + ST4UConfig.Instance.TeaserTimeout + "sec ";
                }
                ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.All, infoString);
            }
        }

        protected void Update () {
            float timeDelta = Time.deltaTime;

            if (isIdleEnabled) {
                timeOutIdleThreshold += timeDelta;
                // The strict comparison and the triggered flag make the callback fire once. With
                // timeOutIdle at 60 it fires on the first frame past 60 s, and the count then
                // keeps growing until reset.
                if ( this.timeOutIdleThreshold > timeOutIdle && !isIdleTriggered) {
                    isIdleTriggered = true;
                    ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.Info, "TimeoutController -- Idle Timeout reached!");
                    ApplicationController.Instance.idleTimeoutReached();
                }
            }

            if (isTeaserEnabled) {
                timeOutTeaserThreshold += timeDelta;
                if (this.timeOutTeaserThreshold > timeOutTeaser && !isTeaserTriggered) {
                    isTeaserTriggered = true;
                    ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.Info, "TimeoutController -- Teaser Timeout reached!");
                    ApplicationController.Instance.teaserTimeoutReached();
                }
            }

            // Manual triggers fire regardless of the enable flags or an earlier trigger, then
            // clear themselves so each runs once.
            if (triggerIdleNow) {
                triggerIdleNow = false;
                isIdleTriggered = true;
                ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.All, "TimeoutController -- Idle Tiggered");
                ApplicationController.Instance.idleTimeoutReached();
            }

            if (triggerTeaserNow) {
                triggerTeaserNow = false;
                isTeaserTriggered = true;
                ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.All, "TimeoutController -- Teaser Tiggered");
                ApplicationController.Instance.teaserTimeoutReached();
            }
        }

        protected void OnGUI () {
            EventType ty = Event.current.type;
            // Mouse release, movement, drag, key presses and the scroll wheel count as activity; a
            // mouse press alone is not in the list.
            if (ty == EventType.MouseUp || ty == EventType.MouseMove
                || ty == EventType.MouseDrag || ty == EventType.KeyDown
                || ty == EventType.ScrollWheel) {
                reset();
            }
        }

        public void reset(){
            // Stop callbacks go only to timers that actually fired, and they run before the flags
            // are cleared.
            if( isIdleTriggered) {
                ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.Info, "TimeoutController -- idle STOPPED!");
                ApplicationController.Instance.idleTimeoutStop();
            }
            if( isTeaserTriggered) {
                ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.Info, "TimeoutController -- teaser STOPPED!");
                ApplicationController.Instance.teaserTimeoutStop();
            }
            timeOutTeaserThreshold = 0;
            timeOutIdleThreshold = 0;

            isIdleTriggered = false;
            isTeaserTriggered = false;
            ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.Verbose, "TimeoutController -- reset");
        }

        public void triggerIdle () {
           // Takes effect on the next Update, which reports the idle timeout even if it was
           // already triggered.
           triggerIdleNow = true;
        }
    }
}
