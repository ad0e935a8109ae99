/*
 * Adds a text symbol to the extended button, shown on a Text component of the child named
 * "Pictogram". Awake registers that child for mouse-down scaling and fills in the font and symbol
 * from the Text when they are unset. Update writes the symbol, colour, font and size back to the
 * Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

using Dradato.Unity.Debugging;

namespace Dradato.Unity.UI.Buttons {
	public class PictogramSymbolButton : AbstractExtendedButton {

		[Header("Pictorgram Symbol:")]
		public Font symbolFont=null;
		[Range(0, 300)]
		public int symbolSize = 14;
		public string symbol = null;
		public Color symbolColor = Color.white;

		protected Text componentSymbol = null;
		public Text ComponentSymbol {
			get { return componentSymbol; }
		}

		protected override void Awake() {
			base.Awake();
			Transform subobjPictogram = this.gameObject.transform.Find("Pictogram");
			if (subobjPictogram == null) {
				UnityLogger.editorError("there is no GameObject named 'Pictogram' as child on " + this.gameObject.name);
				return;
			}
			addToDefaultMouseDownScale(subobjPictogram.GetComponent<RectTransform>());
			if (componentSymbol == null) {
				componentSymbol = subobjPictogram.GetComponent<Text>();
			}
			if (symbolFont == null) {
				symbolFont = componentSymbol.font;
			}
			// An empty string counts as unset here, so leaving symbol as "" in the Inspector keeps
			// the characters the Text already has.
			if (string.IsNullOrEmpty(symbol)) {
				symbol = componentSymbol.text;
			}
		}

		protected override void Update() {
			base.Update();
			componentSymbol.text = symbol;
			componentSymbol.color = symbolColor;
			componentSymbol.font = symbolFont;
			componentSymbol.fontSize = symbolSize;
		}
	}
}
