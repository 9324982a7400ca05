namespace KBpVenreBD.ServiceReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://kactus", ConfigurationName="ServiceReference.IKBpVenreWCF", SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IKBpVenreWCF {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/AS_ApplyUpdates", ReplyAction="http://kactus/IKBpVenreWCF/AS_ApplyUpdatesResponse"), System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_ApplyUpdates(string ProviderName, object Delta, int MaxErrors, out int ErrorCount, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/AS_GetRecords", ReplyAction="http://kactus/IKBpVenreWCF/AS_GetRecordsResponse"), System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetRecords(string ProviderName, int Count, out int RecsOut, int Options, string CommandText, ref object[] Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/AS_DataRequest", ReplyAction="http://kactus/IKBpVenreWCF/AS_DataRequestResponse"), System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_DataRequest(string ProviderName, object[] Data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/AS_GetProviderNames", ReplyAction="http://kactus/IKBpVenreWCF/AS_GetProviderNamesResponse")]
        object AS_GetProviderNames();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/AS_GetParams", ReplyAction="http://kactus/IKBpVenreWCF/AS_GetParamsResponse"), System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_GetParams(string ProviderName, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/AS_RowRequest", ReplyAction="http://kactus/IKBpVenreWCF/AS_RowRequestResponse"), System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        object AS_RowRequest(string ProviderName, object Row, int RequestType, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/AS_Execute", ReplyAction="http://kactus/IKBpVenreWCF/AS_ExecuteResponse"), System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AS_Execute(string ProviderName, string CommandText, ref object Params, ref object OwnerData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/ProgramLogin", ReplyAction="http://kactus/IKBpVenreWCF/ProgramLoginResponse"), System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int ProgramLogin(object[] pDataIN, out object[] pDataOUT, out string pStError);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/Generic", ReplyAction="http://kactus/IKBpVenreWCF/GenericResponse"), System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int Generic(object[] pDataIN, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/BuscarFechaServidor", ReplyAction="http://kactus/IKBpVenreWCF/BuscarFechaServidorResponse")]
        System.DateTime BuscarFechaServidor();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/ActualizarSalidas", ReplyAction="http://kactus/IKBpVenreWCF/ActualizarSalidasResponse")]
        void ActualizarSalidas(string pStCodProg);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/BuscarPathProgramaArreglo", ReplyAction="http://kactus/IKBpVenreWCF/BuscarPathProgramaArregloResponse"), System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void BuscarPathProgramaArreglo(object[] pArrPrograma, string pStParams, string pStTipUsua, string pStCodUsua, out object[] pDataOUT);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/GenerarRMT", ReplyAction="http://kactus/IKBpVenreWCF/GenerarRMTResponse"), System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int GenerarRMT(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/AsignaEmpresa", ReplyAction="http://kactus/IKBpVenreWCF/AsignaEmpresaResponse"), System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        void AsignaEmpresa(object[] pDataIN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://kactus/IKBpVenreWCF/EjecutarSQL", ReplyAction="http://kactus/IKBpVenreWCF/EjecutarSQLResponse"), System.ServiceModel.ServiceKnownTypeAttribute(typeof(object[]))]
        int EjecutarSQL(object[] pDataIN, out object[] pDataOUT, out string pStError);
    }
}
