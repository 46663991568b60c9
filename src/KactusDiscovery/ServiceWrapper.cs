using System.ServiceModel;

namespace KactusDiscovery
{
    /// <summary>
    /// Canal WCF (net.tcp, con sesión) hacia el servicio de un servidor (host:puerto)
    /// </summary>
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string servicio)
        {
            var factory = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.Transport), new EndpointAddress("net.tcp://" + servidor + "/" + servicio));
            Channel = factory.CreateChannel();
        }
    }
}
