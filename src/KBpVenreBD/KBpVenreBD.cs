/*
 * Exposes a WCF service to COM clients: KBpVenre implements IKBpVenre and Midas.IAppServer by
 * forwarding each call to a channel built by Set_Appserver, reshaping COM variants into the
 * object[] arrays the contract expects. Set_Appserver must run first, since com stays null until
 * then, and a reconnect replays whatever ProgramLogin last stored in g_data_in. Several methods
 * catch a CommunicationException, rebuild the channel, log in again and repeat the call once.
 * Other failures become a COMException, mostly prefixed with the exception type name. Dispose
 * closes or aborts the channel.
 */
using System;
using System.Runtime.InteropServices;
using KactusDiscovery;

namespace KBpVenreBD
{
    /// <summary>
    /// AutoDual makes COM expose a class interface with every public member, including the
    /// Midas.IAppServer methods, so COM clients can create the class by this ProgId and call it
    /// early- or late-bound.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ProgId("KBpVenreBD.KBpVenre"), ComVisible(true), Guid("860D54F7-F56C-4DA7-8951-3A95A096CFC0")]
    public class KBpVenre : IKBpVenre, Midas.IAppServer, IDisposable
    {
        /// <summary>
        /// Client channel to the service, cast to IClientChannel in Dispose. Only Set_Appserver
        /// assigns it, so every other call made before Set_Appserver fails with a
        /// NullReferenceException, which the general catch turns into a COMException.
        /// </summary>
        private ServiceReference.IKBpVenreWCF com;
        /// <summary>
        /// Fixed text appended to the exception type name when a call times out or loses its
        /// connection, with no separator in the AS_ methods and Generic. For example, an
        /// AS_DataRequest timeout reads "System.TimeoutException" followed directly by this text.
        /// </summary>
        private string Message = "El tiempo de inactividad ha sido superado, por favor ingrese nuevamente";
        /// <summary>
        /// Last login payload passed to ProgramLogin, kept so InicializaServer can log in again
        /// with the same data after a reconnect.
        /// </summary>
        private Object g_data_in;
        /// <summary>
        /// Output and error text of the login replayed by InicializaServer. g_Txterror becomes the
        /// COMException message when that login returns 1.
        /// </summary>
        private Object g_data_out;
        private string g_Txterror;
        /// <summary>
        /// Server and port from the last Set_Appserver call, reused by InicializaServer to build a
        /// new channel.
        /// </summary>
        private string g_servidor;
        private string g_puerto;
        /// <summary>
        /// Creates no channel. A COM client is expected to call Set_Appserver next.
        /// </summary>
        public KBpVenre()
        {
        }

        /// <summary>
        /// Rebuilds the channel from the saved server and port, then repeats the saved login. Only
        /// a login result of 1 raises an error here, carrying the service's error text. Any
        /// exception from these steps leaves the calling catch block unhandled by that method's
        /// other catch clauses.
        /// </summary>
        private void InicializaServer()
        {
            Set_Appserver(g_servidor, g_puerto);
            if (ProgramLogin(g_data_in, out g_data_out, out g_Txterror) == 1)
                throw new COMException(g_Txterror);
        }

        /// <summary>
        /// The values are stored before the channel is built, so a later InicializaServer rebuilds
        /// against the same endpoint.
        /// </summary>
        public void Set_Appserver(string pStServidor, string pStPuerto)
        {
            g_servidor = pStServidor;
            g_puerto = pStPuerto;
            com = new KactusDiscovery.ServiceWrapper<ServiceReference.IKBpVenreWCF>(pStServidor, pStPuerto).Channel;
        }

        /// <summary>
        /// The catch order matters throughout this class: FaultException derives from
        /// CommunicationException, so it must be caught first. Otherwise a fault returned by the
        /// service would trigger a reconnect and a repeat of the call.
        /// </summary>
        public object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData)
        {
            try
            {
                // A null result is returned as DBNull.Value, which COM interop hands to the caller
                // as a null variant rather than an empty object.
                var ret = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData); if (ret == null) { return DBNull.Value; } else { return ret; };
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // After a reconnect the update is sent once more. An exception from this second
                // call passes to the COM caller unwrapped.
                InicializaServer();
                var ret = com.AS_ApplyUpdates(ProviderName, Delta, MaxErrors, out ErrorCount, ref OwnerData); if (ret == null) { return DBNull.Value; } else { return ret; };
            }
            catch (TimeoutException ex)
            {
                // On timeout the channel is rebuilt for later calls, but the updates are not
                // resent, so the caller gets an error and must apply them again.
                InicializaServer();
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// The contract takes Params as object[], so the COM variant is normalised first. DBNull
        /// becomes "" and is then wrapped, giving { "" }. An array passes through as is, and any
        /// other single value v becomes { v }.
        /// </summary>
        public object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object Params, ref object OwnerData)
        {

            if (CommandText == null)
            {
                CommandText = "";
            }
            if (Params is DBNull) { Params = ""; }
            object[] g_Params;
            if ((Params is object[] && !(Params is DBNull)))
            {
                g_Params = (object[])Params;
            }
            else
            {
                g_Params = new object[1]; g_Params[0] = Params;
            }

            try
            {
                var ret1 = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref g_Params, ref OwnerData);
                // Params is always handed back to the caller as "", whatever the service wrote
                // into g_Params.
                Params = "";
                return ret1;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                var ret1 = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref g_Params, ref OwnerData);
                Params = "";
                return ret1;
            }
            catch (TimeoutException ex)
            {
                // Unlike AS_ApplyUpdates, a timeout here reconnects and repeats the read instead
                // of failing.
                InicializaServer();
                var ret1 = com.AS_GetRecords(ProviderName, Count, out RecsOut, Options, CommandText, ref g_Params, ref OwnerData);
                Params = "";
                return ret1;
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }


        public object AS_DataRequest(string ProviderName, object Data)
        {
            // The cast sits outside the try, so a Data value that is neither DBNull nor an
            // object[] raises InvalidCastException directly to the caller. A null Data passes
            // through as a null array.
            object[] g_Data;
            if (!(Data is DBNull))
            {
                g_Data = (object[])Data;
            }
            else
            {
                g_Data = new object[1]; g_Data[0] = "";
            }
            try
            {
                return com.AS_DataRequest(ProviderName, g_Data);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Reconnects and repeats once on a lost connection. A timeout only reports an
                // error, without reconnecting.
                InicializaServer();
                return com.AS_DataRequest(ProviderName, g_Data);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Same retry rule as AS_DataRequest: a CommunicationException leads to one reconnect and
        /// one repeat, while a timeout becomes an error.
        /// </summary>
        public object AS_GetProviderNames()
        {
            try { return com.AS_GetProviderNames(); }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetProviderNames();
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Same retry rule as AS_DataRequest. OwnerData is passed by reference, so the caller sees
        /// whatever the service returns in it.
        /// </summary>
        public object AS_GetParams(string ProviderName, ref object OwnerData)
        {
            try
            {
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                return com.AS_GetParams(ProviderName, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// Row is forwarded unchanged. Only a lost connection leads to a reconnect and one repeat.
        /// </summary>
        public object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData)
        {
            try
            {
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                return com.AS_RowRequest(ProviderName, Row, RequestType, ref OwnerData);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// No failure here reconnects or repeats the command. A lost connection is reported with
        /// the plain exception message. Params and OwnerData go by reference, so values returned by
        /// the service reach the caller.
        /// </summary>
        public void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData)
        {
            try
            {
                com.AS_Execute(ProviderName, CommandText, ref Params, ref OwnerData);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }

        }

        public int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError)
        {
            try
            {
                // The payload is saved before the cast, so InicializaServer replays exactly what
                // the caller sent.
                g_data_in = p_data_in;
                var rt = (object[])p_data_in;
                object[] paDataOUT;
                var ret = com.ProgramLogin(rt, out paDataOUT, out p_txtError);
                p_data_out = paDataOUT;
                return ret;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // A lost connection or a timeout is reported through the return value, not an
                // exception. The result is 0, p_data_out is set to the boxed integer 0, and
                // p_txtError holds the exception message.
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (TimeoutException ex)
            {
                p_data_out = 0;
                p_txtError = ex.Message;
                return 0;
            }
            catch (Exception ex)
            {
                // A payload that is not an object[] ends up here, reported with the bare message
                // and no type name prefix.
                throw new COMException(ex.Message);
            }
        }

        public int Generic(object pDataIN, out object pDataOUT)
        {
            object[] entrada;
            // DBNull becomes the one-element array { "" }. Any other value is cast outside the
            // try, so a non-array raises InvalidCastException to the caller unwrapped.
            if (pDataIN is DBNull)
            {
                entrada = new object[1];
                entrada[0] = "";
            }
            else
            {
                entrada = (object[])pDataIN;
            }
            try
            {

                object[] paDataOUT;
                var ret = com.Generic(entrada, out paDataOUT);
                pDataOUT = paDataOUT;
                return ret;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                // Generic never reconnects. A lost connection and a timeout both produce the type
                // name followed by the fixed Message text.
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + ex.Message);
            }
        }

        /// <summary>
        /// From here on, errors are reported as the type name, two spaces, then the text. For
        /// example, a timeout reads "System.TimeoutException  " followed by Message. None of these
        /// methods reconnect.
        /// </summary>
        public DateTime BuscarFechaServidor()
        {
            try
            {
                return com.BuscarFechaServidor();
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards the program code unchanged. Any failure surfaces as a COMException.
        /// </summary>
        public void ActualizarSalidas(string pStCodProg)
        {
            try
            {
                com.ActualizarSalidas(pStCodProg);

            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// The program array is cast inside the try, so a non-array arrives as a COMException that
        /// starts with "System.InvalidCastException  ".
        /// </summary>
        public void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT)
        {
            try
            {
                object[] rt = (object[])pArrPrograma;
                object[] paDataOUT;
                com.BuscarPathProgramaArreglo(rt, pStParams, pStTipUsua, pStCodUsua, out paDataOUT);
                pDataOUT = paDataOUT;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns the service's integer result unchanged. The payload must be an object[], or the
        /// call fails with a COMException naming the cast error.
        /// </summary>
        public int GenerarRMT(object pDataIN)
        {
            try
            {
                object[] rt = (object[])pDataIN;
                return com.GenerarRMT(rt);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// Forwards the payload as an object[]. Like the methods above, it has no reconnect path.
        /// </summary>
        public void AsignaEmpresa(object pDataIN)
        {
            try
            {
                object[] rt = (object[])pDataIN;
                com.AsignaEmpresa(rt);
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (TimeoutException ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        /// <summary>
        /// After a lost connection, this method reconnects, logs in again and repeats the statement
        /// once. A timeout also reconnects, but it does not repeat the statement, since it may
        /// already have run on the server, and the caller receives an error instead.
        /// </summary>
        public int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError)
        {
            try
            {
                object[] rt = (object[])pDataIN;
                object[] paDataOUT;
                int returnValue;
                returnValue = com.EjecutarSQL(rt, out paDataOUT, out pStError);
                pDataOUT = paDataOUT;
                return returnValue;
            }
            catch (System.ServiceModel.FaultException ex)
            {
                throw new System.Runtime.InteropServices.COMException(ex.Message);
            }
            catch (System.ServiceModel.CommunicationException ex)
            {
                InicializaServer();
                // The payload is cast again because the variables declared in the try block are
                // out of scope in this catch.
                object[] rt = (object[])pDataIN;
                object[] paDataOUT;
                int returnValue;
                returnValue = com.EjecutarSQL(rt, out paDataOUT, out pStError);
                pDataOUT = paDataOUT;
                return returnValue;

            }
            catch (TimeoutException ex)
            {
                InicializaServer();
                throw new COMException(ex.GetType().FullName + "  " + Message);
            }
            catch (Exception ex)
            {
                throw new COMException(ex.GetType().FullName + "  " + ex.Message);
            }
        }

        private void OnChannelFaulted(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// A faulted WCF channel cannot be closed gracefully, because Close on it throws, so it is
        /// aborted. A channel in any other state is closed normally.
        /// </summary>
        public void Dispose()
        {
            if (com != null)
            {
                if (((System.ServiceModel.IClientChannel)com).State == System.ServiceModel.CommunicationState.Faulted)
                {
                    ((System.ServiceModel.IClientChannel)com).Abort();
                }
                else
                {
                    ((System.ServiceModel.ICommunicationObject)com).Close();
                }
            }
        }
    }
}
