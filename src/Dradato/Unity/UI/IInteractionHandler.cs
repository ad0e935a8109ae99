namespace Dradato.Unity.UI {
    /// <summary>
    /// Reacts to a button's interaction.
    /// </summary>
    public interface IInteractionHandler {
        void triggerInteraction();
    }
}
