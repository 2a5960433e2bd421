/*
 * Loaded by the host as an extension, this starts two WCF hosts. One serves the request/response
 * BackEndService over HTTP, named pipe and TCP. The other serves UpdateService's duplex contract
 * over TCP and named pipe. Coordinates inserted into the database arrive through the
 * CoordinatesInserted event and go into a MessageBox. The MessageBox's timer passes batches to
 * UpdateService.SendMessages, which pushes them to subscribed clients. Unload undoes Initialize:
 * it detaches the event, closes both hosts and stops the timer.
 */
using System;
using Calsarix.Contracts;
using System.ComponentModel.Composition;
using System.ServiceModel;
using Calsarix.Contracts.Communication;
using Calsarix.BackEnd.Services;

namespace Calsarix.Communication
{
    [Export(typeof(IExtension))]
    public class IpcExtension : IExtension
    {
        #region Constants

        /// <summary>
        /// Both hosts use this pipe base address, and their endpoints are told apart by relative
        /// address.
        /// </summary>
        private const string PipeHostAddress = @"net.pipe://localhost";

        private const string DuplexHttpHostAddress = @"http://localhost:8000";
        private const string HttpHostAddress = @"http://localhost:8008";

        private const string DuplexTcpHostAddress = @"net.tcp://localhost:8001";
        private const string TcpHostAddress = @"net.tcp://localhost:8009";

        #endregion

        #region Fields

        /// <summary>
        /// The imported instance is handed to ServiceHost as its service object, which works only
        /// because its class is marked InstanceContextMode.Single.
        /// </summary>
        [Import]
        private BackEndService simpleService = null;

        [Import]
        private IBackEndDatabaseService databaseService = null;

        private MessageBox messageBox;
        private UpdateService duplexService;
        private ServiceHost duplexHost, simpleHost;

        #endregion

        #region IExtension Members

        public void Initialize()
        {
            duplexService = new UpdateService();
            messageBox = new MessageBox();

            // The callback is set before any coordinates can arrive, because the timer calls
            // SendMessagesCallback without a null check.
            messageBox.SendMessagesCallback = duplexService.SendMessages;
            databaseService.CoordinatesInserted += databaseService_CoordinatesInserted;

            // The simple host opens first. If its Open throws, the duplex host is never created.
            initializeSimpleHost();
            initializeDuplexHost();
        }

        public void Unload()
        {
            databaseService.CoordinatesInserted -= databaseService_CoordinatesInserted;
            // These null checks cover hosts that were never created because Initialize stopped
            // part way.
            if (simpleHost != null)
                simpleHost.Close();
            if (duplexHost != null)
                duplexHost.Close();
            if (messageBox != null)
                messageBox.Stop();
        }

        #endregion

        #region Private

        private void initializeSimpleHost()
        {
            Uri[] baseAddresses = new Uri[] { new Uri(HttpHostAddress), new Uri(PipeHostAddress), new Uri(TcpHostAddress) };
            var ifaceType = typeof(IBackEndService);
            simpleHost = new ServiceHost(simpleService, baseAddresses);
            simpleHost.AddServiceEndpoint(ifaceType, new WSHttpBinding(), "CalsarixHttpSimple");
            simpleHost.AddServiceEndpoint(ifaceType, new NetNamedPipeBinding(), "CalsarixPipeSimple");
            simpleHost.AddServiceEndpoint(ifaceType, new NetTcpBinding(), "CalsarixTcpSimple");
            simpleHost.Open();
            Console.WriteLine("Simple service started...");
        }

        private void initializeDuplexHost()
        {
            Uri[] baseAddresses = new Uri[] { new Uri(DuplexTcpHostAddress), new Uri(PipeHostAddress) };
            var ifaceType = typeof(IUpdateEventService);
            // This is the same object whose SendMessages is the MessageBox callback, so client
            // subscriptions and timer batches meet in one instance.
            duplexHost = new ServiceHost(duplexService, baseAddresses);
            duplexHost.AddServiceEndpoint(ifaceType, new NetTcpBinding(), "CalsarixTcpDuplex");
            duplexHost.AddServiceEndpoint(ifaceType, new NetNamedPipeBinding(), "CalsarixPipeDuplex");
            duplexHost.Open();
            Console.WriteLine("Duplex service started...");
        }

        void databaseService_CoordinatesInserted(object sender, CoordinatesEventArgs e)
        {
            // Each item is cast to Coordinates. The MessageBox keeps only the newest entry per
            // element id.
            foreach (var coord in e.Coordinates)
                messageBox.AddMessage((Coordinates)coord);
        }

        #endregion
    }
}
