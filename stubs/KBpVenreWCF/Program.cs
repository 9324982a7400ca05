// Stand-in for the Kactus application server, which can't be had here: a console program that hosts the WCF
// service IKBpVenreWCF (Service_References/ServiceReference/Reference.cs) at net.tcp://localhost:{port}/KBpVenreWCF
// and answers each call from what it was sent. Port: first argument, 8090 when none.
using System;
using System.Collections.Concurrent;
using System.ServiceModel;
using System.Threading;
using KBpVenreBD.ServiceReference;

namespace KBpVenreWCF
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerSession, IncludeExceptionDetailInFaults = true)]
    public class Servicio : IKBpVenreWCF
    {
        static readonly ConcurrentDictionary<string, object> datos = new ConcurrentDictionary<string, object>();
        static readonly ConcurrentDictionary<string, object> parametros = new ConcurrentDictionary<string, object>();
        private object empresa;

        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            datos[ProviderName] = Delta;
            ErrorCount = 0;
            return null;
        }

        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData)
        {
            object ret;
            if (!datos.TryGetValue(ProviderName, out ret))
                throw new FaultException("El proveedor " + ProviderName + " no tiene datos");
            RecsOut = Count;
            return ret;
        }

        public object AS_DataRequest(string ProviderName, object[] Data) { return Data[0]; }

        public object AS_GetProviderNames() { return string.Join(",", datos.Keys); }

        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            object ret;
            parametros.TryGetValue(ProviderName, out ret);
            return ret;
        }

        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData) { return Row; }

        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            parametros[ProviderName] = Params;
            OwnerData = CommandText;
        }

        public int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = pDataIN;
            pStError = "";
            if (pDataIN == null || pDataIN.Length == 0 || string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "Usuario o clave no validos";
                return 1;
            }
            return 0;
        }

        public int Generic(object[] pDataIN, out object[] pDataOUT)
        {
            pDataOUT = new object[pDataIN.Length + 1];
            pDataOUT[0] = empresa;
            pDataIN.CopyTo(pDataOUT, 1);
            return pDataIN.Length;
        }

        public DateTime BuscarFechaServidor() { return DateTime.Now; }

        public void ActualizarSalidas(string pStCodProg)
        {
            if (string.IsNullOrEmpty(pStCodProg))
                throw new FaultException("Falta el codigo del programa");
        }

        public void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT)
        {
            pDataOUT = new object[pArrPrograma.Length];
            for (int i = 0; i < pArrPrograma.Length; i++)
                pDataOUT[i] = pArrPrograma[i] + " " + pStParams + " " + pStTipUsua + " " + pStCodUsua;
        }

        public int GenerarRMT(object[] pDataIN) { return pDataIN.Length; }

        public void AsignaEmpresa(object[] pDataIN)
        {
            if (pDataIN == null || pDataIN.Length == 0)
                throw new FaultException("Falta la empresa");
            empresa = pDataIN[0];
        }

        public int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError)
        {
            pDataOUT = pDataIN;
            pStError = "";
            if (string.IsNullOrEmpty(pDataIN[0] as string))
            {
                pStError = "La sentencia SQL esta vacia";
                return 1;
            }
            return 0;
        }
    }

    public static class Program
    {
        public static ServiceHost Abrir(int puerto)
        {
            var host = new ServiceHost(typeof(Servicio));
            host.AddServiceEndpoint(typeof(IKBpVenreWCF), new NetTcpBinding(SecurityMode.None), "net.tcp://localhost:" + puerto + "/KBpVenreWCF");
            host.Open();
            return host;
        }

        static void Main(string[] args)
        {
            var host = Abrir(args.Length > 0 ? int.Parse(args[0]) : 8090);
            Console.WriteLine("Servidor de aplicaciones en " + host.Description.Endpoints[0].Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
