/*
 * Declares the COM-visible contract for the custom calls that KBpVenre forwards to the service:
 * choosing server and port, login, generic and SQL requests, and program path lookups. Payloads
 * travel as COM variants that the implementation casts to object[].
 */
using System;
using System.Runtime.InteropServices;

namespace KBpVenreBD
{
    [ComVisible(true), Guid("8246C05A-B09B-40C6-8B67-CF98E26EA8F7")]
    public interface IKBpVenre
    {
        void Set_Appserver(string pStServidor, string pStPuerto);
        int ProgramLogin(object p_data_in, out object p_data_out, out string p_txtError);
        int Generic(object pDataIN, out object pDataOUT);
        System.DateTime BuscarFechaServidor();
        void ActualizarSalidas(string pStCodProg);
        void BuscarPathProgramaArreglo(object pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object pDataOUT);
        int GenerarRMT(object pDataIN);
        void AsignaEmpresa(object pDataIN);
        int EjecutarSQL(object pDataIN, out object pDataOUT, out string pStError);
    }
}
