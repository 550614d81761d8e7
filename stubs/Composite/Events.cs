// Stand-in for Prism 2's Microsoft.Practices.Composite.Events, which no registry serves: the event
// aggregator and the payload events that the project publishes and subscribes to.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Composite.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Hands out one instance per event type.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                EventBase existing;
                if (events.TryGetValue(typeof(TEventType), out existing) == false)
                {
                    existing = new TEventType();
                    events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
    }

    /// <summary>
    /// An event whose Publish calls every subscriber with the payload, in the order they subscribed.
    /// </summary>
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Action<TPayload>> subscribers = new List<Action<TPayload>>();

        public void Subscribe(Action<TPayload> action)
        {
            lock (subscribers)
            {
                subscribers.Add(action);
            }
        }

        public void Publish(TPayload payload)
        {
            Action<TPayload>[] current;
            lock (subscribers)
            {
                current = subscribers.ToArray();
            }
            foreach (Action<TPayload> action in current)
            {
                action(payload);
            }
        }
    }
}
