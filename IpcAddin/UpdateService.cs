/*
 * Fans coordinate batches out to duplex clients. Subscribe captures the caller's callback channel
 * and adds a handler for it to the static Broadcast event, recorded by client id. SendMessages
 * stores the batch in a field and starts each handler asynchronously, and each handler pushes the
 * stored batch through its own channel. A handler whose delivery throws removes itself from
 * Broadcast. Because the service is a singleton, one subscriber table serves all clients.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Calsarix.Contracts.Communication;

namespace Calsarix.Communication
{
    public delegate void MessageEventHandler(object sender, EventArgs e);

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class UpdateService : IUpdateEventService
    {
        #region Fields

        // each subscriber's handler, calling its own callback
        private Dictionary<string, MessageEventHandler> subscribers = new Dictionary<string, MessageEventHandler>();
        /// <summary>
        /// All handlers of a broadcast share this field, and each reads it when it actually runs.
        /// </summary>
        private Coordinates[] messages;

        #endregion

        #region Events

        /// <summary>
        /// Being static, this event is shared across the whole process, not per instance.
        /// </summary>
        public static event MessageEventHandler Broadcast;

        #endregion

        #region IUpdateEventService Members

        public void SendMessages(Coordinates[] messages)
        {
            this.messages = messages;
            iterate(new EventArgs());
        }

        public void Subscribe(string id)
        {
            IUpdateCallback callbackInstance = OperationContext.Current.GetCallbackChannel<IUpdateCallback>();
            // The lambda captures this client's channel. The stored delegate is the same one added
            // to Broadcast, so Unsubscribe can remove it by id.
            subscribers[id] = (sender, e) => raiseBroadcastEvent(callbackInstance, sender);
            Broadcast += subscribers[id];
            Console.WriteLine("{0}: {1} has connected", DateTime.Now, id);
        }

        public void Unsubscribe(string id)
        {
            MessageEventHandler handler;
            if (subscribers.TryGetValue(id, out handler))
                Broadcast -= handler;
            // For an unknown id nothing is removed, but the disconnect line is still printed.
            subscribers.Remove(id);
            Console.WriteLine("{0}: {1} has disconnected", DateTime.Now, id);
        }

        #endregion

        #region Private Methods

        private void raiseBroadcastEvent(IUpdateCallback callbackInstance, object sender)
        {
            try
            {
                callbackInstance.ReceiveMessages(messages);
            }
            catch (Exception)
            {
                // The sender is the handler itself, because iterate passes each handler as its own
                // sender. This drops the client after its first failed delivery, while its
                // subscribers entry stays.
                Broadcast -= (MessageEventHandler)sender;
            }
        }

        private void iterate(EventArgs e)
        {
            // Copying to a local keeps the check and the loop on the same delegate, even if
            // Broadcast changes meanwhile. Invoking each target separately through BeginInvoke
            // means a slow or failing client does not hold up the others.
            MessageEventHandler broadcast = Broadcast;
            if (broadcast != null)
                foreach (MessageEventHandler item in broadcast.GetInvocationList())
                    item.BeginInvoke(item, e, null, null);
        }

        #endregion
    }
}
