/*
 * Connects to the backend over two net.tcp endpoints on localhost: a duplex channel that pushes
 * coordinate updates into an UpdateCallback, and a simple channel for requests. Both channel
 * factories share one NetTcpBinding. SubscribeToService registers under a per-instance GUID, and
 * UnsubscribeFromService removes that registration with the same GUID before aborting the duplex
 * factory. Callers of the simple service read BackEndService, which opens a fresh channel, and
 * call CloseSimpleChannel once the request returns.
 */
using System;
using System.ComponentModel.Composition;
using System.ServiceModel;
using Calsarix.Contracts;
using Calsarix.Contracts.Communication;

namespace Calsarix.BackendConnection
{
    [Export]
    public class Client : IDisposable
    {
        private EndpointAddress duplexAddress;
        private EndpointAddress simpleAddress;
        private NetTcpBinding binding;
        private DuplexChannelFactory<IUpdateEventService> duplexProxy;
        private ChannelFactory<IBackEndService> simpleProxy;
        private UpdateCallback updateCallback;
        private IBackEndService simpleServiceChannel;
        private IUpdateEventService duplexServiceChannel;
        /// <summary>
        /// Created once per instance, so Subscribe and Unsubscribe send the same id string.
        /// </summary>
        private Guid clientId;

        /// <summary>
        /// Handlers attach to the callback object built in the constructor, so they can be added
        /// before SubscribeToService and stay attached across resubscriptions.
        /// </summary>
        public event CoordinatesEventHandler UpdatesReceived
        {
            add { updateCallback.MessagesReceived += value; }
            remove { updateCallback.MessagesReceived -= value; }
        }

        /// <summary>
        /// Each get creates a new channel and overwrites simpleServiceChannel, so
        /// CloseSimpleChannel closes only the channel from the latest get.
        /// </summary>
        public IBackEndService BackEndService
        {
            get
            {
                OpenSimpleChannel();
                return simpleServiceChannel;
            }
        }

        [Import]
        private IStatusBarService statusBarService = null;

        [Import]
        private ILoggingService loggingService = null;

        public Client()
        { 
            updateCallback = new UpdateCallback();
            duplexAddress = new EndpointAddress("net.tcp://localhost:8001/CalsarixTcpDuplex");
            simpleAddress = new EndpointAddress("net.tcp://localhost:8009/CalsarixTcpSimple");
            binding = new NetTcpBinding();
            clientId = Guid.NewGuid();
            simpleProxy = new ChannelFactory<IBackEndService>(binding, simpleAddress);
        }

        public void SubscribeToService()
        {
            try
            {
                duplexProxy = new DuplexChannelFactory<IUpdateEventService>(updateCallback, binding, duplexAddress);
                duplexServiceChannel = duplexProxy.CreateChannel();
                duplexServiceChannel.Subscribe(clientId.ToString());
            }
            catch (Exception e)
            {
                // A null factory marks the subscription as absent, which makes
                // UnsubscribeFromService skip the server call.
                duplexProxy = null;
                loggingService.LogError(e.Message);
                IStatusBarItem item = statusBarService.RegisterItem(StatusBarItemType.Text, 1);
                item.Text = "Cannot connect to the back end.";
            }
        }

        public void UnsubscribeFromService()
        {
            // Null when SubscribeToService was never called or when it failed.
            if (duplexProxy != null)
            {
                duplexServiceChannel.Unsubscribe(clientId.ToString());
                duplexProxy.Abort();
            }
        }

        public void OpenSimpleChannel()
        {
            simpleServiceChannel = simpleProxy.CreateChannel();
        }

        public void CloseSimpleChannel()
        {
            ((IClientChannel)simpleServiceChannel).Close();
        }

        #region Dispose

        private bool disposed = false;

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the simple factory is closed here; the duplex factory is released by
        /// UnsubscribeFromService.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (simpleProxy != null)
                    simpleProxy.Close();

                // Note disposing has been done.
                disposed = true;
            }
        }

        ~Client()
        {
            Dispose(false);
        }

        #endregion
    }
}
