using System;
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

        IUpdateCallback callbackInstance;
        private Contracts.Communication.Coordinates[] messages;

        #endregion

        #region Events

        public static event MessageEventHandler Broadcast;

        #endregion

        #region IUpdateEventService Members

        public void SendMessages(Contracts.Communication.Coordinates[] messages)
        {
            this.messages = messages;
            iterate(new EventArgs());
        }

        public void Subscribe(string id)
        {
            callbackInstance = OperationContext.Current.GetCallbackChannel<IUpdateCallback>();
            Broadcast += raiseBroadcastEvent;
            Console.WriteLine("{0}: {1} has connected", DateTime.Now, id);
        }

        public void Unsubscribe(string id)
        {
            Broadcast -= raiseBroadcastEvent;
            Console.WriteLine("{0}: {1} has disconnected", DateTime.Now, id);
        }

        #endregion

        #region Private Methods

        private void raiseBroadcastEvent(object sender, EventArgs e)
        {
            try
            {
                callbackInstance.ReceiveMessages(messages);
            }
            catch (Exception)
            {
                Broadcast -= (MessageEventHandler)sender;
            }
        }

        private void iterate(EventArgs e)
        {
            if (Broadcast != null)
                foreach (MessageEventHandler item in Broadcast.GetInvocationList())
                    item.BeginInvoke(item, e, null, null);
        }

        #endregion
    }
}
