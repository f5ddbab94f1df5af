/*
 * Event access for Play Games: fetch every event or one by id, each read from the given DataSource
 * and answered through a callback with a ResponseStatus, and increment an event by an unsigned
 * step count.
 */
namespace GooglePlayGames.BasicApi.Events {

/// <summary>
/// <para>A client to interact with events in Play Games.</para>
/// </summary>
    public interface IEventsClient
    {

        void FetchAllEvents(global::GooglePlayGames.BasicApi.DataSource source, global::System.Action<global::GooglePlayGames.BasicApi.ResponseStatus, global::System.Collections.Generic.List<global::GooglePlayGames.BasicApi.Events.IEvent>> callback);
        void FetchEvent(global::GooglePlayGames.BasicApi.DataSource source, string eventId, global::System.Action<global::GooglePlayGames.BasicApi.ResponseStatus, global::GooglePlayGames.BasicApi.Events.IEvent> callback);
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }

}
