namespace Dradato.Unity
{
    /// <summary>
    /// Told when the idle timeout is reached and when it stops.
    /// </summary>
    public interface IIdleTimeout
    {
        void idleTimeoutReached();
        void idleTimeoutStop();
    }

    /// <summary>
    /// Told when the teaser timeout is reached and when it stops.
    /// </summary>
    public interface ITeaserTimeout
    {
        void teaserTimeoutReached();
        void teaserTimeoutStop();
    }

    /// <summary>
    /// Follows a change of the application's language.
    /// </summary>
    public interface ILocalable
    {
        void changeLanguage(string localecode);
    }
}
