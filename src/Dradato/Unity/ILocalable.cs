namespace Dradato.Unity {
    /// <summary>
    /// Follows a change of the application's language.
    /// </summary>
    public interface ILocalable {
        void changeLanguage(string localecode);
    }
}
