using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Canal WCF (net.tcp, con sesión) hacia el servicio valueB del servidor valueA (host:puerto)
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), new EndpointAddress("net.tcp://" + valueA + "/" + valueB));
            Channel = factory.CreateChannel();
        }
    }
}
