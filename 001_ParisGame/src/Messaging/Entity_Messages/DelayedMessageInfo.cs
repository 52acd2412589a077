namespace Paris.Game.Messaging.Entity_Messages
{
    /// <summary>
    /// A message a character holds back to send later (Character queues them in FIFO order).
    /// </summary>
    public class DelayedMessageInfo
    {
    }
}
