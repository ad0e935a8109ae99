/*
 * Drives the hardware cursor from a requested CursorState. Update sets a new texture and hotspot
 * only when that state differs from oldCursorState, the state last applied. While an active object
 * named "LoadingCanvas" exists, or forceLoadingCursor is set, it hides the hardware cursor and
 * shows cursorImage, which follows the mouse; forceDefaultCursor overrides both. lastCursorState
 * is only stored here, for hover handlers to read. Nothing runs when cursorImage is unassigned or
 * the config reports the cursor as not visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Dradato.Unity.EditorAttributes;
using Dradato.Commons.XML.Config;

namespace Dradato.Unity.UI.Cursor {
	public class CustomCursor : MonoBehaviour {

		public enum CursorStates {
			pointerCursor,
			textCursor,
			loadingCursor,
			dragableCursor,
			dragCursor,
			defaultCursor
		}

		[SerializeField]
		[Header("Textures:")]
		private Texture2D cursorTex;
		[SerializeField]
		private Texture2D pointerTex;
		[SerializeField]
		private Texture2D textTex;
		[SerializeField]
		private Texture2D dragTex;
		[SerializeField]
		private Texture2D dragableTex;

		[SerializeField]
		[Header("Position Adjustments:")]
		private Vector2 cursorPos;
		[SerializeField]
		private Vector2 pointerPos;
		[SerializeField]
		private Vector2 textPos;
		[SerializeField]
		private Vector2 dragPos;
		[SerializeField]
		private Vector2 dragablePos;
		[SerializeField]
		private Vector2 loadingPos;

		/// <summary>
		/// This is the requested state; Update compares it with oldCursorState to decide whether a
		/// new texture must be set.
		/// </summary>
		[Header("States:")]
		[SerializeField]
		[StateInspector]
		private CursorStates cursorState;
		public CursorStates CursorState {
			get {
				return cursorState;
			}
			set {
				cursorState = value;
			}
		}
		
		[SerializeField]
		[StateInspector]
		private CursorStates oldCursorState;
		public CursorStates OldCursorState {
			get {
				return oldCursorState;
			}
		}
		
		[SerializeField]
		[StateInspector]
		private CursorStates lastCursorState;
		public CursorStates LastCursorState {
			get {
				return lastCursorState;
			}
			set {
				lastCursorState = value;
			}
		}

		[Header("Overrides:")]
		public bool forceLoadingCursor = false;
		public bool forceDefaultCursor = false;

		private string CURSOR_POINTER_PATH = "Dradato/Images/Cursor/pointer";
		private string CURSOR_TEXT_PATH = "Dradato/Images/Cursor/text";
		private string CURSOR_DRAG_PATH =  "Dradato/Images/Cursor/hand-closed";
		private string CURSOR_DRAGABLE_PATH = "Dradato/Images/Cursor/hand";
		private string CURSOR_DEFAULT_PATH = "Dradato/Images/Cursor/cursor";
		
		public GameObject cursorImage;
		public GameObject loadingCanvas;
		
		// Use this for initialization
		protected void Start () {
			// A loadingCanvas left unassigned is looked up by Update.
			if(cursorImage == null){
				return;
			}
			if((!ST4UConfig.Instance.Input.IsCursorVisible)){
				return;
			}
			if(cursorTex == null){
				cursorTex =  Resources.Load<Texture2D>(CURSOR_DEFAULT_PATH);
			}
			if(pointerTex == null){
				pointerTex =  Resources.Load<Texture2D>(CURSOR_POINTER_PATH);
			}
			if (textTex == null) {
				textTex =  Resources.Load<Texture2D>(CURSOR_TEXT_PATH);
			}
			if (dragTex == null) {
				dragTex =  Resources.Load<Texture2D>(CURSOR_DRAG_PATH);
			}
			if(dragableTex == null){
				dragableTex =  Resources.Load<Texture2D>(CURSOR_DRAGABLE_PATH);
			}
			
			// Hotspots are always overwritten here, whatever the Inspector holds. loadingPos (0.5,
			// 0.5) is later used as anchor and pivot, which centres the loading image.
			cursorPos =  new Vector2(11, 6);
			pointerPos =  new Vector2(15, 4);
			textPos =  new Vector2(16, 16);
			dragPos =  new Vector2(11, 6);
			dragablePos =  new Vector2(11, 6);
			loadingPos =  new Vector2(0.5f, 0.5f);
			
			// Adds any missing UI components, sizes the image to 40x40 and parents it under this
			// object; it stays hidden until a loading state begins.
			if(!cursorImage.GetComponent<Image>()){
				cursorImage.AddComponent<Image>();
			}
			if(!cursorImage.GetComponent<RectTransform>()){
				cursorImage.AddComponent<RectTransform>();
			}
			if(!cursorImage.GetComponent<GraphicRaycaster>()){
				cursorImage.AddComponent<GraphicRaycaster>();
			}
			if(!cursorImage.GetComponent<Animator>()){
				cursorImage.AddComponent<Animator>();
			}
			cursorImage.GetComponent<RectTransform>().sizeDelta = new Vector2(40f, 40f);
			cursorImage.transform.SetParent(this.gameObject.transform);
			cursorImage.SetActive(false);

			// All three states start equal, so Update applies no texture until CursorState
			// changes; until then the default texture set below stays on screen.
			cursorState = CursorStates.dragableCursor;
			oldCursorState = cursorState;
			lastCursorState = cursorState;

			if (ST4UConfig.Instance.Input.IsCursorVisible) {
				UnityEngine.Cursor.SetCursor(cursorTex, cursorPos, CursorMode.Auto);
			}
		}
		
		// Update is called once per frame
		protected void Update () {
			if(cursorImage == null){
				return;
			}
			if((!ST4UConfig.Instance.Input.IsCursorVisible)){
				return;
			}
			float cX=Input.mousePosition.x;
			float cY=Input.mousePosition.y;
			cursorImage.transform.position = new Vector2(cX, cY);

			//----------------

			if(loadingCanvas == null){
				// Searched again every frame while still null, so a loading canvas created later
				// is picked up.
				loadingCanvas = GameObject.Find("LoadingCanvas");
			}

			if(
				(!forceLoadingCursor 	&& 
				(loadingCanvas == null || !loadingCanvas.activeSelf)) ||
				forceDefaultCursor
			){

				// Leaving a loading state restores the default texture, shows the hardware cursor,
				// hides the image and falls back to dragableCursor. Because oldCursorState keeps
				// the loading value, the change check below sets the open-hand texture in the same
				// frame.
				if(cursorState == CursorStates.loadingCursor || cursorImage.activeSelf){
					// <MRSF-4196>
					UnityEngine.Cursor.SetCursor(cursorTex, cursorPos, CursorMode.Auto);
					// </MRSF-4196>
					cursorImage.SetActive(false);
					UnityEngine.Cursor.visible = true;
					oldCursorState = cursorState;
					cursorState = CursorStates.dragableCursor;
				}

				// Reapplied every frame while forced, but the state check below can still replace
				// it in the same frame if the state has changed.
				if(forceDefaultCursor){
					UnityEngine.Cursor.SetCursor(cursorTex, cursorPos, CursorMode.Auto);
				}
				
				//internal States
				if( cursorState != oldCursorState ){	
					// Example: a handler sets pointerCursor while oldCursorState is
					// dragableCursor. This chain sets pointerTex with hotspot (15, 4) once, after
					// which the states match and later frames skip it.
					if(cursorState == CursorStates.defaultCursor ){
						UnityEngine.Cursor.SetCursor(cursorTex, cursorPos, CursorMode.Auto);
						
					}else if(cursorState == CursorStates.pointerCursor){
						UnityEngine.Cursor.SetCursor(pointerTex, pointerPos, CursorMode.Auto);
						
					}else if(cursorState == CursorStates.textCursor){
						UnityEngine.Cursor.SetCursor(textTex, textPos, CursorMode.Auto);
						
					}else if(cursorState == CursorStates.dragCursor){
						UnityEngine.Cursor.SetCursor(dragTex, dragPos, CursorMode.Auto);
						
					}else if(cursorState == CursorStates.dragableCursor){
						UnityEngine.Cursor.SetCursor(dragableTex, dragablePos, CursorMode.Auto);
				
					}
					
					oldCursorState = cursorState;
				}
			}


			// Entered only once per loading phase, because the loadingCursor check stops repeats;
			// forceLoadingCursor makes it run every frame, and forceDefaultCursor blocks it.
			if(	(loadingCanvas != null 	&& 
			     loadingCanvas.activeSelf 	&& 
				 cursorState != CursorStates.loadingCursor) ||
				forceLoadingCursor
				){

				if(forceDefaultCursor == false){
					cursorState = CursorStates.loadingCursor;
					
					cursorImage.SetActive(true);
					UnityEngine.Cursor.visible = false;

					cursorImage.GetComponent<RectTransform>().anchorMax = loadingPos;
					cursorImage.GetComponent<RectTransform>().anchorMin = loadingPos;
					cursorImage.GetComponent<RectTransform>().pivot = loadingPos;

					oldCursorState = cursorState;
				}
			}
			
			if(cursorState == CursorStates.loadingCursor && UnityEngine.Cursor.visible){
				UnityEngine.Cursor.visible = false;
			}
		}
	}
}
