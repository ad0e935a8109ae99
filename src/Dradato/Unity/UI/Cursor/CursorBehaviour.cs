/*
 * Tells the CustomCursor on the object named "CursorCanvas" which cursor to show while the pointer
 * is over this object. On enter with the left button up, it switches the cursor to cursorState at
 * once. With the button held, it only stores cursorState as the last state to return to. Exit and
 * pointer-up restore the remembered state, or the default cursor when exitToDefault is set.
 * startDrag and stopDrag switch between the drag and dragable states.
 */
using UnityEngine;
using Dradato.Unity.EditorAttributes;
using UnityEngine.EventSystems;

namespace Dradato.Unity.UI.Cursor {
	public class CursorBehaviour : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler , IPointerUpHandler {
		public CustomCursor.CursorStates cursorState = CustomCursor.CursorStates.dragableCursor;

		public bool exitToDefault = false;

		private GameObject cc;
		
		private bool pointerEntered;

		private CustomCursor.CursorStates cursorStateBeforeEnter;

		// Use this for initialization
		protected void Awake () {
			pointerEntered = false;
		}

		// Use this for initialization
		protected void Start () {
			// Looked up once, in Start; while it is null, the enter, exit and pointer-up handlers
			// do nothing to the cursor.
			cc = GameObject.Find("CursorCanvas");
		}

		public void OnPointerEnter(PointerEventData eventData) {
			pointerEntered = true;
			if (cc == null) {
				return;
			}
			if(!(Input.GetMouseButton(0)))
			{// left button up
				// Saves the state that was shown before this object so that exit can return to it.
				// The save is skipped when that state already equals cursorState, so re-entering
				// does not overwrite it with this object's own state.
				if(cursorState != cc.GetComponent<CustomCursor>().OldCursorState){
					cc.GetComponent<CustomCursor>().LastCursorState = cc.GetComponent<CustomCursor>().OldCursorState;			
				}
				cc.GetComponent<CustomCursor>().CursorState = cursorState;
			}else{
				//release cursor behaviour
				cursorStateBeforeEnter = cc.GetComponent<CustomCursor>().LastCursorState;	
				cc.GetComponent<CustomCursor>().LastCursorState = cursorState;
			}
		}
		
		public void OnPointerExit(PointerEventData eventData) {
			if(!(Input.GetMouseButton(0)))
			{// left button up
				pointerEntered = false;
				if (cc != null) {
					if(!exitToDefault){
						cc.GetComponent<CustomCursor>().CursorState = cc.GetComponent<CustomCursor>().LastCursorState;
					}else{
						cc.GetComponent<CustomCursor>().CursorState = CustomCursor.CursorStates.defaultCursor;
					}
				}
			}else{
				//release cursor behaviour
				pointerEntered = false;	
				if (cc != null) {
					if(!exitToDefault){
						cc.GetComponent<CustomCursor>().LastCursorState = cursorStateBeforeEnter;
					}else{
						cc.GetComponent<CustomCursor>().LastCursorState = CustomCursor.CursorStates.defaultCursor;
					}
				}
			}
		}

		public void OnPointerUp(PointerEventData eventData) {
			if (cc == null) {
				return;
			}
			if(!pointerEntered)
			{//mouse is out of Object
				cc.GetComponent<CustomCursor>().CursorState = cc.GetComponent<CustomCursor>().LastCursorState;
			}
		}

		public void startDrag(){
			cc.GetComponent<CustomCursor>().CursorState = CustomCursor.CursorStates.dragCursor;
		}
		
		public void stopDrag(){
			cc.GetComponent<CustomCursor>().CursorState = CustomCursor.CursorStates.dragableCursor;			
		}
	}
}
