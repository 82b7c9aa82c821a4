namespace Ralvario.Infrastructure.Common.Bus
{
    /// <summary>
    /// Marker of an event that an IEventHandler handles.
    /// </summary>
    public interface IEvent
    {
    }
}
