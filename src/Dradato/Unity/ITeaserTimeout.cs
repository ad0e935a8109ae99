namespace Dradato.Unity {
    /// <summary>
    /// Told when the teaser timeout is reached and when it stops.
    /// </summary>
    public interface ITeaserTimeout {
        void teaserTimeoutReached();
        void teaserTimeoutStop();
    }
}
