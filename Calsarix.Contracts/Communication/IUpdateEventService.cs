/*
 * Duplex service contract. Clients subscribe and unsubscribe by a string id and send coordinate
 * batches, and the service pushes batches back through IUpdateCallback.
 */
using System.ServiceModel;


namespace Calsarix.Contracts.Communication
{
    [ServiceContract]
    public interface IUpdateCallback
    {
        [OperationContract(IsOneWay = true)]
        void ReceiveMessages(Coordinates[] messages);
    }

    /// <summary>
    /// Every operation here and in the callback is one-way, so callers get no reply or fault back.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IUpdateCallback))]
    public interface IUpdateEventService
    {
        // Updates
        [OperationContract(IsOneWay=true)]
        void SendMessages(Coordinates[] messages);
        [OperationContract(IsOneWay = true)]
        void Subscribe(string id);
        [OperationContract(IsOneWay=true)]
        void Unsubscribe(string id);
    }
}
