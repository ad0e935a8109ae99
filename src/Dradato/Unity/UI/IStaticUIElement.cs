using System;

namespace Dradato.Unity.UI {
    /// <summary>
    /// The states a UI group can be in, combined as flags.
    /// </summary>
    [Flags]
    public enum UIState {
        None = 0,
        Visible = 1,
        Hidden = 2,
        Active = 4,
        Disabled = 8
    }

    /// <summary>
    /// A UI element that stays in the scene and is shown or hidden.
    /// </summary>
    public interface IStaticUIElement {
        UIState UIState { get; }
        void show();
        void hide();
    }
}
