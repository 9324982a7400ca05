using System.ServiceModel;

namespace KactusDiscovery
{
    // Abre el canal WCF del contrato T hacia el servidor de aplicaciones: net.tcp://{valueA}:{valueB}/{nombre de T sin la I}.
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            var direccion = "net.tcp://" + valueA + ":" + valueB + "/" + typeof(T).Name.Substring(1);
            Channel = new ChannelFactory<T>(new NetTcpBinding(SecurityMode.None), direccion).CreateChannel();
        }
    }
}
