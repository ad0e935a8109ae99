/*
 * Debounces clicks through a singleton. recogniceClick starts a cooldown, Update counts it down by
 * frame time, and IsClickAllowed stays false until it runs out. The flag only changes in Update,
 * so a read in the same frame as the click still sees the old value.
 */
using UnityEngine;

namespace Dradato.Unity.Components
{
	public class ClickSpeedController : MonoBehaviour {
		///
		//
		//  Attachment
		//
		///

		protected static ClickSpeedController instance;

		public static ClickSpeedController Instance { get { return instance; } }
		
		///
		//
		//  Properties
		//
		///

		[SerializeField]
		private float cooldownTime = 0.5f;
		
		private float clickCooldown;
		
		private bool isClickAllowed;
		public bool IsClickAllowed { get { return isClickAllowed; } }

		
		///
		//
		//  Methods
		//
		///

		#region Methods

		void Awake () {
			instance = this;
		}

		void Start () {		
			clickCooldown = 0;
		}
		
		void Update () {
			// Example: a cooldown of 0.5 s at 60 fps blocks clicks for about 30 frames.
			if(clickCooldown > 0) {
				clickCooldown -= Time.deltaTime;
				isClickAllowed = false;
			} else {
				// Any negative remainder is reset to 0, so the next cooldown starts from a full
				// cooldownTime.
				clickCooldown = 0;
				isClickAllowed = true;
			}
		}
		
		public void recogniceClick() {
			clickCooldown = cooldownTime;
		}
		
		#endregion
	}
}
