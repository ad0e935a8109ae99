/*
 * Serves as the base for custom UI buttons that track pointer hover and press, shrink registered
 * child transforms while pressed, and raise the interaction UnityEvent on release. Pressing stores
 * each registered RectTransform's current scale and sets it to scaleOnMouseDown; releasing
 * restores those scales and then invokes the event, which handlers such as
 * AbstractInteractionHandler listen to. Update repaints the base Image every frame with the
 * selected or normal color, and ExecuteInEditMode makes that run in the editor as well.
 * Interactability follows the parent CanvasGroup and gates enter, press and release handling.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Dradato.Unity.UI.Buttons {
    [ExecuteInEditMode]
    public abstract class AbstractExtendedButton : UIBehaviour, IPointerExitHandler, IPointerEnterHandler, IPointerUpHandler, IPointerDownHandler {

        [Header("Button Background:")]
        [SerializeField]
        protected Sprite sourceImage;

        [SerializeField]
        protected Color normalColor = Color.white;

        [SerializeField]
        protected Color selectedColor = Color.grey;

        [SerializeField]
        protected Color disabledColor = Color.grey;

        [Header("Default Behaviour:")]
        [Range(0f, 1f)]
        [SerializeField]
        protected float scaleOnMouseDown = 0.9f;

        [SerializeField]
        protected bool isSelectable = true;

        [SerializeField]
        protected bool deselectOn2ndClick = false;

        [Header("Default State:")]
        [SerializeField]
        protected bool isSelected = false;

        [Header("Interaction")]
        [SerializeField]
        protected bool isInteractable = true;

        [SerializeField]
        protected UnityEvent interaction;

        protected bool isMouseOver = false;
        protected bool isMouseDown = false;

        /// <summary>
        /// Parallel lists: preseveredScales[i] holds the scale to restore for
        /// transformsForScaling[i], and adding through addToDefaultMouseDownScale keeps them
        /// aligned.
        /// </summary>
        protected List<RectTransform> transformsForScaling;
        protected List<Vector3> preseveredScales;

        protected Image baseImage;

        public Color NormalColor {
            get { return normalColor; }
            set { normalColor = value; }
        }

        public Color SelectedColor {
            get { return selectedColor; }
            set { selectedColor = value; }
        }

        public Color DisabledColor {
            get { return disabledColor; }
            set { disabledColor = value; }
        }

        public UnityEvent Interaction {
            get { return interaction; }
            set { interaction = value; }
        }

        public bool IsSelected {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public bool IsSelectable {
            get { return isSelectable; }
            set { isSelectable = value; }
        }

        public bool DeselectOn2ndClick {
            get { return deselectOn2ndClick; }
            set { deselectOn2ndClick = value; }
        }

        public bool IsInteractable {
            get { return this.isInteractable; }
            set { this.isInteractable = value; }
        }

        protected override void Awake () {
            transformsForScaling = new List<RectTransform>();
            preseveredScales = new List<Vector3>();

            // May be null when the GameObject has no Image; color updates then do nothing.
            baseImage = GetComponent<Image>();
        }

        protected virtual void Update () {
            // Runs every frame, so colors set elsewhere on the Image are overwritten by
            // normalColor or selectedColor.
            updateBaseColors();
        }

        public void OnPointerEnter (PointerEventData eventData) {
            if ( !isInteractable) {
                return;
            }
            isMouseOver = true;
        }

        public void OnPointerExit (PointerEventData eventData) {
            // Exit is not gated by interactability, so the hover flag can always clear.
            isMouseOver = false;
        }

        public virtual void OnPointerUp (PointerEventData eventData) {
            if ( !isInteractable) {
                return;
            }
            // Invokes the interaction before the hover and press flags are cleared.
            handleMouseUp();
            isMouseOver = false;
            isMouseDown = false;
        }

        public void OnPointerDown (PointerEventData eventData) {
            if ( !isInteractable) {
                return;
            }
            handleMouseDown();
            isMouseOver = true;
            isMouseDown = true;
        }

        protected virtual void updateBaseColors () {
            if (baseImage != null) {
                if (isSelected) {
                    baseImage.color = selectedColor;
                } else {
                    baseImage.color = this.normalColor;
                }
            }
        }

        protected virtual void handleMouseDown () {
            for (int i=0; i<transformsForScaling.Count; i++) {
                // The current scale is read again on every press, so a scale changed since
                // registration is what comes back on release. The press scale is absolute: 0.9
                // gives (0.9, 0.9, 1) whatever the previous scale was.
                preseveredScales[i] = transformsForScaling[i].localScale;
                transformsForScaling[i].localScale = new Vector3(scaleOnMouseDown, scaleOnMouseDown, 1);
            }
        }

        protected virtual void handleMouseUp () {
            for (int i=0; i<transformsForScaling.Count; i++) {
                transformsForScaling[i].localScale = preseveredScales[i];
            }

            if (interaction != null) {
                interaction.Invoke();
            }
        }

        public virtual void setSelected (bool value) {
            // Non-selectable buttons ignore both selecting and deselecting, so group deselection
            // leaves them untouched too.
            if ( !isSelectable) {
                return;
            }
            this.isSelected = value;
            updateBaseColors();
        }

        protected void addToDefaultMouseDownScale (RectTransform rect) {
            transformsForScaling.Add(rect);
            preseveredScales.Add(rect.localScale);
        }

        /// <summary>
        /// Interactability follows the nearest CanvasGroup among the parents; with none left, the
        /// button is interactable.
        /// </summary>
        protected override void OnCanvasGroupChanged () {
            CanvasGroup group = GetComponentInParent<CanvasGroup>();
            this.isInteractable = group == null || group.interactable;
        }
    }
}
