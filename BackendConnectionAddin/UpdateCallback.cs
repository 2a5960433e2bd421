/*
 * Turns coordinate batches pushed over the backend's duplex channel into a synchronous
 * MessagesReceived event.
 */
using Calsarix.Contracts;
using Calsarix.Contracts.Communication;

namespace Calsarix.BackendConnection
{
    class UpdateCallback : IUpdateCallback
    {
        public event CoordinatesEventHandler MessagesReceived;

        public void ReceiveMessages(Coordinates[] messages)
        {
            OnMessagesReceived(new CoordinatesEventArgs(messages));
        }

        protected virtual void OnMessagesReceived(CoordinatesEventArgs e)
        {
            // The local copy stops a concurrent unsubscribe from making the field null between the
            // check and the call.
            CoordinatesEventHandler handler = MessagesReceived;
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}
