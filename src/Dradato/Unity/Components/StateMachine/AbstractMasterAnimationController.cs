/*
 * Base for a component that drives an Animator and reports on its layer 0. Awake finds the
 * Animator, runs the subclass integrity check and registers every state named by a
 * StateMachineObserver in a hash lookup. Each Update copies the current clip and state data into
 * inspector fields and recomputes controllerState: Init until the animator is ready, then Playing
 * or Paused depending on whether speed is zero. On leaving Init it subscribes the observers' enter
 * and exit events to the abstract callbacks. Animation events reach callbacks registered under
 * "type.key" strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dradato.Commons.Logging;
using Dradato.Unity.Debugging;
using Dradato.Unity.Components.StateMachine;
using Dradato.Unity.EditorAttributes;
using UnityEngine;

namespace Dradato.Unity.Components.StateMachine
{
	public abstract class AbstractMasterAnimationController : MonoBehaviour {
		///
		//
		//  Properties
		//
		///
		
		protected Animator animator;
		
		[Header("Animation/Animator:")]
		
		[SerializeField]
		[StateInspector]
		protected MACState controllerState;
		
		[SerializeField]
		[ReadOnlyInspector]
		protected bool isAnimatorReady;
		
		[SerializeField]
		[ReadOnlyInspector]
		protected int layerCount;
		
		[SerializeField]
		private float animationSpeed;
		
		/// <summary>
		/// The state time. Is equal to normalizedTime 0-1
		/// </summary>
		[SerializeField]
		public float stateTime;
		
		[SerializeField]
		[ReadOnlyInspector]
		public float stateDuration;
		
		[SerializeField]
		private List<AnimatorState> registeredStates = new List<AnimatorState>();
		
		[Header("Current Animator State:")]
		[ReadOnlyInspector]
		public string stateName = string.Empty;
		
		[Header("Current Animator Clip:")]
		[SerializeField]
		[ReadOnlyInspector]
		private int clipCount;
		
		[SerializeField]
		[ReadOnlyInspector]
		public string clipName = string.Empty;
		
		/// <summary>
		/// Holds the current clip's length in seconds.
		/// </summary>
		public float clipTime;
		
		protected AnimatorStateInfo currentStateInfo;
		protected AnimatorClipInfo currentClipInfo;
		
		/// <summary>
		/// Stays 0 until the first pause stores the speed.
		/// </summary>
		protected float preservedSpeed;
		
		/// <summary>
		/// A lookup table containing all States ( key = idHash ) of this StateMachine. Will be filled
		/// by registerStates()
		/// </summary>
		protected Dictionary<int, AnimatorState> registeredStateMachineStates = new Dictionary<int, AnimatorState>();
		
		/// <summary>
		/// Keys look like "aeCall.msg" or "aeSetObjectFloatParameter.objectName.parameter"; see
		/// registerAnimationEventGenericCallback.
		/// </summary>
		public Dictionary<string, Action>aeGenrericCallbacks = new Dictionary<string, Action>();
		
		public enum MACState {
			Init 		= 0x0,
			Playing 	= 0x1,
			Paused 		= 0x2
		}
		
		public enum GenericCallbackType {
			aeSetObjectFloatParameter 	= 0x0,
			aeCall						= 0x1
		}
		
		#region Methods
		
		virtual protected void Awake()
		{
			animator = GetComponent<Animator>();
			
			// Without an Animator the component disables itself, and its Update no longer runs.
			if(animator == null) {
				UnityLogger.Instance.error("Animator is missing - GameObject: " + gameObject.name);
				enabled = false;
				return;
			}
			
			// When the check fails, states are not registered, so getStateName later reports every
			// state as Unknown_.
			if(!checkAssetIntegrity()) {
				return;
			}
			registerStates();
		}

		protected abstract bool checkAssetIntegrity();

		virtual protected void Start() {
			animationSpeed = animator.speed;
		}
		
		virtual protected void OnEnable() {
		}
		
		/// <summary>
		/// Update this instance.
		/// Updates all animator states, latest clip and 
		/// rotation if used.
		/// </summary>
		virtual protected void Update () {
			
			// Clip and state fields refresh only while the animator is ready, and otherwise keep
			// their last values.
			if(checkAnimator()) {
				clipCount = animator.GetCurrentAnimatorClipInfoCount(0);
				if(clipCount > 0) {
					// Only the first clip of layer 0 is read, even while several clips blend.
					currentClipInfo = animator.GetCurrentAnimatorClipInfo(0)[0];
					clipName = currentClipInfo.clip.name;
					clipTime = currentClipInfo.clip.length;
				}

				currentStateInfo = animator.GetCurrentAnimatorStateInfo(0);
				stateName = getStateName(currentStateInfo.shortNameHash);
				stateTime = currentStateInfo.normalizedTime;

				stateDuration = currentStateInfo.length;
			}

			// Runs whether or not the animator is ready, so the state can return to Init.
			animationSpeed = animator.speed;
			updateControllerState();

		}
		
		/// <summary>
		/// Called when Behaviour gets disabled.
		/// </summary>
		virtual protected void OnDisable() {
			// Forcing Init here makes the next ready Update resubscribe the observer events.
			isAnimatorReady = false;
			updateControllerState();
		}
		
		#region states

		public void aeDeactivateSelf() {
			UnityLogger.Instance.log(ApplicationLogger.DebugLevel.Info, "Animation Event - aeDeactivateSelf: "
			                         + gameObject.name);
			// Deactivating the object also triggers OnDisable, which returns the controller to
			// Init.
			gameObject.SetActive(false);
		}

		virtual public void aeCall(string msg) {
			// Example: aeCall("open") looks up "aeCall.open". A missing key or a null callback
			// does nothing.
			string key = "aeCall."+msg;
			
			UnityLogger.Instance.log(ApplicationLogger.DebugLevel.Verbose, "Animation Event - aeCall - " +msg);
			
			if(aeGenrericCallbacks.ContainsKey(key)) {
				Action callback = aeGenrericCallbacks[key];
				if(callback != null) {
					callback();
				}
			}

		}
		
		virtual public void aeSetObjectFloatParameter(AnimationEvent ae) {
			
			// Example: a material named Glass with parameter "_Alpha" gives the key
			// "aeSetObjectFloatParameter.Glass._Alpha". The callback runs before the float is set.
			string key = "aeSetObjectFloatParameter."+ae.objectReferenceParameter.name + "." + ae.stringParameter;
			if(aeGenrericCallbacks.ContainsKey(key)) {
				Action callback = aeGenrericCallbacks[key];
				if(callback != null) {
					callback();
				}
			}

			// This is an exact type comparison, and only Material is written to.
			if(ae.objectReferenceParameter.GetType() == typeof(Material)) {
				Material m = (Material) ae.objectReferenceParameter;
				m.SetFloat(ae.stringParameter,ae.floatParameter);
				
				UnityLogger.Instance.log(ApplicationLogger.DebugLevel.Info, 
				                         "Animation Event - aeSetObjectFloatParameter: " + ae.stringParameter
				                         + " value: " + ae.floatParameter + " in " + ae.objectReferenceParameter.name);
				
			} else {
				UnityLogger.Instance.warning("Animation Event - aeSetObjectFloatParameter: Object type "
				                             + ae.objectReferenceParameter.GetType() + " is not supported.");		
			}
		}

		#endregion
		
		protected virtual void registerStates() {
			// Collects every StateMachineObserver attached to the Animator's controller.
			StateMachineObserver[] obs = animator.GetBehaviours<StateMachineObserver>();

			if(obs == null || obs.Length == 0) {
				UnityLogger.Instance.warning("no StateMashineObserver found in " + gameObject.name);
			}

			if(obs != null) {
				
				for (int i = 0; i < obs.Length; i++) {
					StateMachineObserver o = obs[i];
					// Only layer 0 is checked, so observers naming states on other layers are
					// skipped with a warning.
					int stateHash = Animator.StringToHash(o.stateName);
					if (!animator.HasState(0, stateHash)) {
						UnityLogger.Instance.warning(
							"no State " + o.stateName + " found in " + gameObject.name);
						
						continue;
					}
					// A state that a second observer names is registered once.
					if (registeredStateMachineStates.ContainsKey(stateHash)) {
						continue;
					}

					AnimatorState state = new AnimatorState();
					state.idHash = stateHash;
					state.name = o.stateName;
					state.type = AnimatorStateType.Default;
					
					// The same state goes into both the hash lookup and the serialized list.
					registeredStateMachineStates.Add( stateHash, state);
					registeredStates.Add( state );
				}
			}
		}

		#region Controller State 
		
		private void updateControllerState() {
			
			if(!isAnimatorReady) {
				controllerState = MACState.Init;
				
			} else {
				
				// Runs on each change from Init to ready. Going back to Init through OnDisable and then
				// ready again drops the handlers before subscribing them, so each is called once.
				if(controllerState == MACState.Init) {
					
					StateMachineObserver[] observers = animator.GetBehaviours<StateMachineObserver>();
					for(int i = 0; i < observers.Length; i++) {
						// Each observer's flags decide which of its events get subscribed.
						if(observers[i].callbackOnEnter) {
							observers[i].EventStateEntered -= observerEnterStateCallback;
							observers[i].EventStateEntered += observerEnterStateCallback;
						}
						
						if(observers[i].callbackOnExit) {
							observers[i].EventStateExited -= observerExitStateCallback;
							observers[i].EventStateExited += observerExitStateCallback;
						}
					}
				}
				
				// Any speed of 0 counts as Paused, whether it came from pause() or from elsewhere.
				if(animator.speed == 0f) {
					controllerState = MACState.Paused;
				} else {
					controllerState = MACState.Playing;
				}
			}
		}
		
		public abstract void observerEnterStateCallback(AnimatorStateInfo stateInfo, int layerIndex, string name);
		public abstract void observerExitStateCallback(AnimatorStateInfo stateInfo, int layerIndex, string name);
		
		#endregion
		
		private bool checkAnimator() {
			// The non-short-circuit & evaluates all three conditions every time.
			isAnimatorReady = animator.isInitialized
				& animator.isActiveAndEnabled
					& gameObject.activeInHierarchy;
			
			return isAnimatorReady;
		}
		
		private IEnumerator waitUntilAnimatorIsReady() {
			// WaitUntil re-checks the animator each frame, which also refreshes isAnimatorReady.
			yield return new WaitUntil(() => { return checkAnimator(); });
		}
		
		/// <summary>
		/// Unregistered hashes make the indexer throw. The catch turns that into "Unknown_" plus
		/// the hash.
		/// </summary>
		public string getStateName(int hash) {
			string name = string.Empty;
			
			try {
				name = registeredStateMachineStates[hash].name;
			} catch {
				name = "Unknown_" + hash.ToString();
			}
			
			return name;
		}
		
		public void registerAnimationEventGenericCallback(GenericCallbackType type, string key, Action callback) {
			
			// Example: registering (aeCall, "open") produces "aeCall.open", which aeCall("open")
			// finds. A second registration replaces the first.
			key = type.ToString() + "." + key;
			if(aeGenrericCallbacks.ContainsKey(key)) {
				aeGenrericCallbacks[key] = callback;
				
			} else {
				aeGenrericCallbacks.Add(key,callback);
			}
		}

        /// <summary>
        /// Goes to animation state with given name.
        /// </summary>
        /// <param name="name">Name.</param>
        /// <param name="time">Time.</param>
        virtual public void goState(string name, float time = 0f) {
			// The wait runs as its own coroutine. The lines below run right away without waiting
			// for it.
			StartCoroutine(waitUntilAnimatorIsReady());
			
			// Unknown state names are ignored without a log. time is the normalized start position
			// within the state.
			if(animator.HasState(0, Animator.StringToHash(name))) {
				animator.Play(name, 0, time);
			}
			
			// After any pause, preservedSpeed stays non-zero, so every later goState resets the
			// speed to it.
			if(preservedSpeed != 0f) {
				animator.speed = preservedSpeed;
			}
			
			updateControllerState();
		}
		
		/// <summary>
		/// Play this instance.
		/// </summary>
		virtual public void play() {
			
			// Only a paused controller resumes, so play() in Init or Playing does nothing.
			if(controllerState != MACState.Paused) {
				return;
			}
			
			animator.speed = preservedSpeed;
			updateControllerState();
		}

		/// <summary>
		/// Pause this instance.
		/// </summary>
		virtual public void pause() {
			
			if(controllerState != MACState.Playing) {
				return;
			}
			
			// The speed is saved before it is zeroed so that play() and goState can restore it.
			preservedSpeed = animator.speed;
			animator.speed = 0f;
			updateControllerState();
		}

		#endregion
	}
}
