using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEventsClient
    {
        /// <summary>
        /// Reports through the callback with a ResponseStatus. With ReadNetworkOnly the call fails
        /// when the server can't be reached.
        /// </summary>
        void FetchAllEvents(DataSource source,
            Action<ResponseStatus, List<IEvent>> callback);

        /// <summary>
        /// Fetches one event by id, with the same callback pattern as FetchAllEvents.
        /// </summary>
        void FetchEvent(DataSource source, string eventId,
                        Action<ResponseStatus, IEvent> callback);

        /// <summary>
        /// Increments an event.
        ///
        /// This method is non-blocking and can be fired-and-forget. Updates are
        /// stored locally until the next sync, where they are then sent to the
        /// server.
        ///
        /// If this method is called multiple times before syncing, the
        /// increments will be batched together.
        /// </summary>
        /// <param name="eventId">Event identifier.</param>
        /// <param name="stepsToIncrement">Steps to increment.</param>
        void IncrementEvent(string eventId, uint stepsToIncrement);
    }
}
