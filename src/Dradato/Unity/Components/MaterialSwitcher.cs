/*
 * Swaps the materials of child Renderers between their original set and an alternate set, keyed by
 * renderer name. scanMaterials records each renderer's materials over several frames and reserves
 * null alternate entries, unless one all-in-one replacement has been registered. switchMaterials
 * only records the requested state. LateUpdate applies that state to every child renderer and then
 * updates State. Subclasses can fill alternateMaterials in init, which runs from Awake and again
 * at the start of scanMaterials.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Dradato.Commons.Logging;

namespace Dradato.Unity.Components
{
	public class MaterialSwitcher : MonoBehaviour {
		///
		//
		//  Constants
		//
		///

		protected const string ALL_IN_ONE_REPLACE = "replaceallinone";
		
		///
		//
		//  Properties
		//
		///

		protected bool initFinished;

		/// <summary>
		/// Both states default to Original, so nothing is applied until a different state is
		/// requested.
		/// </summary>
		protected MaterialState materialState;
		public MaterialState State { get { return materialState; } }

		protected MaterialState nextState;

		/// <summary>
		/// Keyed by renderer name. The special all-in-one key stands for every renderer.
		/// </summary>
		protected Dictionary<string, Material[]> alternateMaterials = new Dictionary<string, Material[]>();

		public Dictionary<string, Material[]> AlternateMaterials {
			get { return alternateMaterials; }
			set { alternateMaterials = value; }
		}

		protected Dictionary<string, Material[]> originalMaterials = new Dictionary<string, Material[]>();
		
		
		///
		//
		//  Methods
		//
		///
		
		#region Methods
		
		virtual protected void Awake () {
			init();
		}

		virtual protected void LateUpdate() {
			// When the requested state equals the applied one, the frame does no renderer work.
			if(nextState == materialState) { return; }

			Dictionary<string, Material[]> mats = null;
			bool allInOne = false;
			
			if(nextState == MaterialState.Alternate) { 
				mats = alternateMaterials;
				// An all-in-one entry takes precedence over every per-name entry.
				if(mats.ContainsKey(ALL_IN_ONE_REPLACE))
					allInOne = true;

			} else if(nextState == MaterialState.Original) {
				// For Original, allInOne stays false, so each renderer is looked up by its own
				// name.
				mats = originalMaterials; 
			}
			
			// GetComponentsInChildren includes this object's own renderer and, by default, only
			// active ones.
			foreach(Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
				Material[] ms;
				
				if(allInOne) {
					ms = mats[ALL_IN_ONE_REPLACE];

				} else {
					// On a miss an error is logged and ms keeps its default of null.
					bool result = mats.TryGetValue(r.name, out ms);
					if(!result) {
						ApplicationLogger.Instance.error("MaterialSwitcher - No Material for " +  r.name + " found !");
					}
				}
		
				r.materials = ms;
			}
			
			ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.Verbose, "MaterialSwitcher - switched to: " + nextState.ToString());
			
			// set state
			materialState = nextState;
		}

		/// <summary>
		/// Empty hook for subclasses to fill alternateMaterials.
		/// </summary>
		virtual protected void init() {}

		/// <summary>
		/// Coroutine, so it must be started with StartCoroutine to do its work. It yields one frame
		/// after each newly recorded renderer name.
		/// </summary>
		public IEnumerator scanMaterials() {
			init();
			
			bool allInOne = false;
			if(alternateMaterials.ContainsKey(ALL_IN_ONE_REPLACE)) { allInOne = true; }
			
			foreach(Renderer r in gameObject.GetComponentsInChildren<Renderer>()) {
				// Renderers that share a name share the first stored entry. Only a difference in
				// material count is reported.
				if(originalMaterials.ContainsKey(r.name)) {
					int a = originalMaterials[r.name].Length;
					int b = r.materials.Length;

					if(a != b) {
						
						string logWarning = "MaterialSwitcher - Dublicate Renderer Name: " + r.name;
						logWarning += " with different material setup. ("+ a +" != " + b +")" + Environment.NewLine;
						logWarning += "Already stored: ";
						foreach(Material m in originalMaterials[r.name]) {
							logWarning += m.name + ",";
						}
						logWarning += Environment.NewLine + "Current Renderer: ";
						foreach(Material m in r.materials) {
							logWarning += m.name + ",";
						}

						ApplicationLogger.Instance.warning(logWarning);
					}
				
				} else {

					originalMaterials.Add(r.name,r.materials);
					if(!allInOne) {
						// If init already added an entry under this name, Dictionary.Add throws
						// ArgumentException.
						alternateMaterials.Add(r.name, null);
					}
					
					// wait until next frame
					yield return true;
				}
			}
		}

		/// <summary>
		/// Get the current material names.
		/// </summary>
		/// <returns>The current material names.</returns>
		public List<string> getCurrentMaterialNames() {
			// Names are collected per renderer and per slot, so duplicates appear once per use.
			List<string> matNames = new List<string>();
			Renderer[] rs = gameObject.GetComponentsInChildren<Renderer>();
			
			foreach(Renderer r in rs) {
				foreach(Material m in r.materials) {
					matNames.Add(m.name);
				}
			}
			
			return matNames;
		}
		
		/// <summary>
		/// Get the material by name.
		/// </summary>
		/// <returns>The material by name.</returns>
		/// <param name="name">Name.</param>
		public Material getMaterialByName(string name) {
			Renderer[] rs = gameObject.GetComponentsInChildren<Renderer>();

			foreach(Renderer r in rs) {
				foreach(Material m in r.materials) {
					// Returns the first match in renderer and slot order, or null after the loops
					// when none matches.
					if(m.name.Equals(name)) {
						return m;
					}
				}
			}

			return null;
		}
		
		public void switchMaterials(MaterialState newstate) {
			// Takes effect in the next LateUpdate.
			nextState = newstate;
		}
		
		/// <summary>
		/// would be used if had a material replace the original material on a single renderer
		/// </summary>
		/// <param name="m">M.</param>
		public void assignSingleAlternateMaterial(Material[] m) {
			
			// Adds or overwrites the array. Once set, every switch to Alternate applies this array
			// to all renderers.
			if(!alternateMaterials.ContainsKey(ALL_IN_ONE_REPLACE)) {
				alternateMaterials.Add(ALL_IN_ONE_REPLACE,m);
			
			} else {
				alternateMaterials[ALL_IN_ONE_REPLACE] = m;
			}
		}
		
		#endregion
		
		#region Enumerations

		public enum MaterialState {
			Original = 0x0,
			Alternate = 0x1
		}
		#endregion
	}
}
