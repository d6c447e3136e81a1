namespace BubbleGame.Events
{
    /// <summary>
    /// Base of every event sent through the event service.
    /// </summary>
    public abstract class GameEventBase
    {
    }
}
