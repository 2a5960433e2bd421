/*
 * Links the host's extension lifecycle to the backend client, subscribing to pushed updates on
 * Initialize and unsubscribing on Unload.
 */
using System.ComponentModel.Composition;
using Calsarix.Contracts;

namespace Calsarix.BackendConnection
{
    [Export(typeof(IExtension))]
    public class BackendConnectionExtension : IExtension
    {
        [Import]
        private Client client = null;

        public void Initialize()
        {
            client.SubscribeToService();
        }

        public void Unload()
        {
            client.UnsubscribeFromService();
        }
    }
}
