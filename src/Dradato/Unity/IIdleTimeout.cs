namespace Dradato.Unity {
    /// <summary>
    /// Told when the idle timeout is reached and when it stops.
    /// </summary>
    public interface IIdleTimeout {
        void idleTimeoutReached();
        void idleTimeoutStop();
    }
}
