using System;
using Calsarix.Contracts;
using System.ComponentModel.Composition;
using System.ServiceModel;
using Calsarix.Communication;
using Calsarix.BackEnd.Services;

namespace Calsarix.Communication
{
    [Export(typeof(IExtension))]
    public class IpcExtension : IExtension
    {
        #region Constants

        private const string PipeHostAdress = @"net.pipe://localhost";

        private const string DuplexHttpHostAdress = @"http://localhost:8000";
        private const string HttpHostAdress = @"http://localhost:8008";

        private const string DuplexTcpHostAdress = @"net.tcp://localhost:8001";
        private const string TcpHostAdress = @"net.tcp://localhost:8009";

        #endregion

        #region Fields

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

            messageBox.SendMessagesCallback = duplexService.SendMessages;
            databaseService.CoordinatesInserted += databaseService_CoordinatesInserted;

            initializeSimpleHost();
            initializeDuplexHost();
        }

        public void Unload()
        {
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
            Uri[] baseAdresses = new Uri[] { new Uri(HttpHostAdress), new Uri(PipeHostAdress), new Uri(TcpHostAdress) };
            var ifaceType = typeof(Contracts.Communication.IBackEndService);
            simpleHost = new ServiceHost(simpleService, baseAdresses);
            simpleHost.AddServiceEndpoint(ifaceType, new WSHttpBinding(), "CalsarixHttpSimple");
            simpleHost.AddServiceEndpoint(ifaceType, new NetNamedPipeBinding(), "CalsarixPipeSimple");
            simpleHost.AddServiceEndpoint(ifaceType, new NetTcpBinding(), "CalsarixTcpSimple");
            simpleHost.Open();
            Console.WriteLine("Simple service started...");
        }

        private void initializeDuplexHost()
        {
            Uri[] baseAdresses = new Uri[] { new Uri(DuplexTcpHostAdress), new Uri(PipeHostAdress) };
            var ifaceType = typeof(Contracts.Communication.IUpdateEventService);
            duplexHost = new ServiceHost(duplexService, baseAdresses);
            duplexHost.AddServiceEndpoint(ifaceType, new NetTcpBinding(), "CalsarixTcpDuplex");
            duplexHost.AddServiceEndpoint(ifaceType, new NetNamedPipeBinding(), "CalsarixPipeDuplex");
            duplexHost.Open();
            Console.WriteLine("Duplex service started...");
        }

        void databaseService_CoordinatesInserted(object sender, CoordinatesEventArgs e)
        {
            foreach (var coord in e.Coordinates)
                messageBox.AddMessage((Contracts.Communication.Coordinates)coord);
        }

        #endregion
    }
}
