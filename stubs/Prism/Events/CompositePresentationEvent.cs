// Stand-in for Prism 4 (Microsoft.Practices.Prism, not served): an event with payload. Subscribers
// are held by a weak reference unless keepSubscriberReferenceAlive is true; a filter decides which
// payloads reach a subscriber; the ThreadOption picks the thread the subscriber runs on. The most
// recent subscriber is called first.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Microsoft.Practices.Prism.Events
{
    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false, null);
        }

        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }
            Subscription subscription = new Subscription
            {
                Action = new DelegateReference(action, keepSubscriberReferenceAlive),
                Filter = filter == null ? null : new DelegateReference(filter, keepSubscriberReferenceAlive),
                ThreadOption = threadOption,
                Token = new SubscriptionToken()
            };
            lock (subscriptions)
            {
                subscriptions.Add(subscription);
            }
            return subscription.Token;
        }

        public virtual void Publish(TPayload payload)
        {
            List<KeyValuePair<Subscription, Action<TPayload>>> targets = new List<KeyValuePair<Subscription, Action<TPayload>>>();
            List<Predicate<TPayload>> filters = new List<Predicate<TPayload>>();
            lock (subscriptions)
            {
                for (int i = subscriptions.Count - 1; i >= 0; i--)
                {
                    Subscription subscription = subscriptions[i];
                    Action<TPayload> action = (Action<TPayload>)subscription.Action.Target;
                    Predicate<TPayload> filter = subscription.Filter == null ? null : (Predicate<TPayload>)subscription.Filter.Target;
                    if (action == null || (subscription.Filter != null && filter == null))
                    {
                        subscriptions.RemoveAt(i);
                        continue;
                    }
                    targets.Add(new KeyValuePair<Subscription, Action<TPayload>>(subscription, action));
                    filters.Add(filter);
                }
            }

            for (int i = 0; i < targets.Count; i++)
            {
                if (filters[i] != null && !filters[i](payload))
                {
                    continue;
                }
                Invoke(targets[i].Key.ThreadOption, targets[i].Value, payload);
            }
        }

        /// <summary>
        /// Only removal by token is offered here, while Prism 4 can also unsubscribe by the action
        /// and answer Contains for an action or a token.
        /// </summary>
        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => s.Token == token);
            }
        }

        private void Invoke(ThreadOption threadOption, Action<TPayload> action, TPayload payload)
        {
            switch (threadOption)
            {
                case ThreadOption.UIThread:
                    if (SynchronizationContext != null)
                    {
                        SynchronizationContext.Post(state => action(payload), null);
                    }
                    else
                    {
                        action(payload);
                    }
                    break;
                case ThreadOption.BackgroundThread:
                    ThreadPool.QueueUserWorkItem(state => action(payload));
                    break;
                default:
                    action(payload);
                    break;
            }
        }

        private class Subscription
        {
            public DelegateReference Action;
            public DelegateReference Filter;
            public ThreadOption ThreadOption;
            public SubscriptionToken Token;
        }

        private class DelegateReference
        {
            private readonly Delegate strongDelegate;
            private readonly WeakReference weakTarget;
            private readonly MethodInfo method;
            private readonly Type delegateType;

            public DelegateReference(Delegate target, bool keepAlive)
            {
                if (keepAlive || target.Target == null)
                {
                    strongDelegate = target;
                }
                else
                {
                    weakTarget = new WeakReference(target.Target);
                    method = target.Method;
                    delegateType = target.GetType();
                }
            }

            public Delegate Target
            {
                get
                {
                    if (strongDelegate != null)
                    {
                        return strongDelegate;
                    }
                    object target = weakTarget.Target;
                    return target == null ? null : Delegate.CreateDelegate(delegateType, target, method);
                }
            }
        }
    }
}
