/*
 * Adds an image child named "Pictogram" to the extended button. Awake finds it, registers it for
 * the base class's mouse-down scaling, and takes its sprite when none is assigned. Update then
 * copies the sprite and colour onto that Image every frame.
 */
using UnityEngine;
using UnityEngine.UI;

using Dradato.Unity.Debugging;

namespace Dradato.Unity.UI.Buttons {
	public class PictogramButton : AbstractExtendedButton {
		[Header("Pictogram:")]
		public Sprite pictogramImage = null;

		private Image componentPictogram = null;
		public Image ComponentPictogram {
			get { return componentPictogram; }
		}

		public Color pictogramColor = Color.black;

		protected override void Awake() {
			base.Awake();
			Transform subobjPictogram = this.gameObject.transform.Find("Pictogram");
			if (subobjPictogram == null) {
				UnityLogger.editorError("there is no GameObject named 'Pictogram' as child on " + this.gameObject.name);
				return;
			}
			addToDefaultMouseDownScale(subobjPictogram.GetComponent<RectTransform>());
			if (componentPictogram == null) {
				componentPictogram = subobjPictogram.GetComponent<Image>();
			}
			if (pictogramImage == null) {
				pictogramImage = componentPictogram.sprite;
			}
		}

		protected override void Update() {
			base.Update();
			// Written every frame, so later changes to pictogramImage or pictogramColor show
			// without any extra call.
			componentPictogram.sprite = pictogramImage;
			componentPictogram.color = pictogramColor;
		}
	}
}
