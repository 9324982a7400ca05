using System.ServiceModel;

namespace KactusDiscovery
{
    // Abre el canal WCF del contrato T hacia el servidor de aplicaciones: net.tcp://{servidor}:{puerto}/{nombre de T sin la I}.
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string servidor, string puerto)
        {
            // Drops the leading I: IKBpVenreWCF gives the path /KBpVenreWCF.
            var direccion = "net.tcp://" + servidor + ":" + puerto + "/" + typeof(T).Name.Substring(1);
            // SecurityMode.None must match the host's binding.
            Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), direccion).CreateChannel();
        }
    }
}
