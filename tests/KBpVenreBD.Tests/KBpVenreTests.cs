/*
 * Runs KBpVenre end to end against the KBpVenreWCF server, which the static constructor opens once
 * on port 18090 for the whole class. Conectar builds a client, points it at localhost and logs in
 * without checking the result. Provider data on that server sits in static dictionaries shared by
 * every session, so each test uses its own provider name. Server faults reach the caller as
 * COMException carrying the fault text.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KBpVenreBD;
using Xunit;

public class KBpVenreTests
{
    static KBpVenreTests()
    {
        KBpVenreWCF.Program.Abrir(18090);
    }

    /// <summary>
    /// The login result is discarded, so an empty usuario still yields a client; its later calls
    /// fail with the login message, as checked in the reconnect test.
    /// </summary>
    static KBpVenre Conectar(string usuario, int puerto = 18090)
    {
        var kb = new KBpVenre();
        kb.Set_Appserver("localhost", puerto.ToString());
        object datos;
        string error;
        kb.ProgramLogin(new object[] { usuario, "clave" }, out datos, out error);
        return kb;
    }

    [Fact]
    public void ProgramLogin_AnswersZeroWithData_OrOneWithError()
    {
        var kb = new KBpVenre();
        kb.Set_Appserver("localhost", "18090");
        object datos;
        string error;
        Assert.Equal(0, kb.ProgramLogin(new object[] { "usuario", "clave" }, out datos, out error));
        // The server copies pDataIN into pDataOUT, so the login data equal the array sent.
        Assert.Equal(new object[] { "usuario", "clave" }, (object[])datos);
        Assert.Equal(1, kb.ProgramLogin(new object[] { "", "clave" }, out datos, out error));
        Assert.Equal("Usuario o clave no validos", error);
    }

    [Fact]
    public void AS_GetRecords_GivesBackWhatAS_ApplyUpdatesKept()
    {
        var kb = Conectar("usuario");
        int errores, registros;
        object owner = null, parametros = new object[] { "p" };
        // The server returns null here, which reaches the caller as DBNull.Value.
        Assert.Equal(DBNull.Value, kb.AS_ApplyUpdates("Registros", new byte[] { 1, 2, 3 }, -1, out errores, ref owner));
        Assert.Equal(new byte[] { 1, 2, 3 }, kb.AS_GetRecords("Registros", 5, out registros, 0, "", ref parametros, ref owner));
        // The server sets RecsOut to the requested Count, so asking for 5 gives 5.
        Assert.Equal(5, registros);
    }

    [Fact]
    public void ProviderCommandParamsNamesDataAndRows()
    {
        var kb = Conectar("usuario");
        int errores;
        object owner = null, parametros = "a=1";
        kb.AS_ApplyUpdates("Proveedor", "datos", -1, out errores, ref owner);
        kb.AS_Execute("Proveedor", "UPDATE X", ref parametros, ref owner);
        // AS_Execute writes CommandText into OwnerData and keeps Params per provider, which
        // AS_GetParams then returns.
        Assert.Equal("UPDATE X", owner);
        Assert.Equal("a=1", kb.AS_GetParams("Proveedor", ref owner));
        // Names are comma-joined over every provider that any test stored, so only membership is
        // checked.
        Assert.Contains("Proveedor", ((string)kb.AS_GetProviderNames()).Split(','));
        // The server answers with the first element of the data array, here "d1".
        Assert.Equal("d1", kb.AS_DataRequest("Proveedor", new object[] { "d1", "d2" }));
        Assert.Equal(7, kb.AS_RowRequest("Proveedor", 7, 0, ref owner));
    }

    [Fact]
    public void Generic_GivesTheCompanyFirst()
    {
        var kb = Conectar("usuario");
        object salida;
        // The company lives in a per-session field, so only calls on this same client see it;
        // Generic puts it first and returns the input length, 2.
        kb.AsignaEmpresa(new object[] { "EMP01" });
        Assert.Equal(2, kb.Generic(new object[] { "a", "b" }, out salida));
        Assert.Equal(new object[] { "EMP01", "a", "b" }, (object[])salida);
    }

    [Fact]
    public void ServerDateExitsPathsRmtAndSql()
    {
        var kb = Conectar("usuario");
        object salida;
        string error;
        // A one-minute margin either way absorbs clock and call delay.
        Assert.InRange(kb.BuscarFechaServidor(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        kb.ActualizarSalidas("PROG1");
        kb.BuscarPathProgramaArreglo(new object[] { "P1", "P2" }, "-x", "A", "U1", out salida);
        // Each path element is joined by spaces with the parameters, user type and user code.
        Assert.Equal(new object[] { "P1 -x A U1", "P2 -x A U1" }, (object[])salida);
        Assert.Equal(3, kb.GenerarRMT(new object[] { 1, 2, 3 }));
        Assert.Equal(0, kb.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
        Assert.Equal(new object[] { "SELECT 1" }, (object[])salida);
        Assert.Equal(1, kb.EjecutarSQL(new object[] { "" }, out salida, out error));
        Assert.Equal("La sentencia SQL esta vacia", error);
    }

    [Fact]
    public void ServerFaultReachesTheCallerAsComException()
    {
        var kb = Conectar("usuario");
        int registros;
        object owner = null, parametros = "";
        Assert.Equal("Falta el codigo del programa", Assert.Throws<COMException>(() => kb.ActualizarSalidas("")).Message);
        Assert.Equal("El proveedor Ninguno no tiene datos",
            Assert.Throws<COMException>(() => kb.AS_GetRecords("Ninguno", -1, out registros, 0, "", ref parametros, ref owner)).Message);
    }

    [Fact]
    public void Reconnect_LogsInAgainWithTheKeptLogin()
    {
        // A separate server on 18091 lets this test close and reopen it without disturbing the
        // shared one on 18090.
        var servidor = KBpVenreWCF.Program.Abrir(18091);
        var kb = Conectar("usuario", 18091);
        var rechazado = Conectar("", 18091);
        int errores, registros;
        object owner = null, parametros = "", salida;
        string error;
        // The stored value survives the restarts below because the server's dictionary is static
        // in this process.
        kb.AS_ApplyUpdates("Reconexion", "r", -1, out errores, ref owner);
        servidor.Close();
        servidor = KBpVenreWCF.Program.Abrir(18091);
        Assert.Equal("r", kb.AS_GetRecords("Reconexion", -1, out registros, 0, "", ref parametros, ref owner));
        servidor.Close();
        servidor = KBpVenreWCF.Program.Abrir(18091);
        // After this restart the first call fails with a message naming TimeoutException, and the
        // next call succeeds.
        Assert.Contains("TimeoutException", Assert.Throws<COMException>(() => kb.AS_ApplyUpdates("Reconexion", "s", -1, out errores, ref owner)).Message);
        Assert.Equal(0, kb.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
        servidor.Close();
        servidor = KBpVenreWCF.Program.Abrir(18091);
        Assert.Contains("TimeoutException", Assert.Throws<COMException>(() => kb.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error)).Message);
        Assert.Equal(0, kb.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error));
        // The client whose login was refused gets the server's login message as a COMException,
        // not a return of 1.
        Assert.Equal("Usuario o clave no validos",
            Assert.Throws<COMException>(() => rechazado.EjecutarSQL(new object[] { "SELECT 1" }, out salida, out error)).Message);
        servidor.Close();
    }

    [Fact]
    public void ConversionsOfDBNullNullAndSingleValues()
    {
        var kb = Conectar("usuario");
        int errores, registros;
        object owner = null, parametros = DBNull.Value, salida;
        kb.AS_ApplyUpdates("Conversion", "c", -1, out errores, ref owner);
        Assert.Equal("c", kb.AS_GetRecords("Conversion", -1, out registros, 0, null, ref parametros, ref owner));
        // Whether DBNull.Value or 5 is passed in, parametros reads "" after the call.
        Assert.Equal("", parametros);
        parametros = 5;
        Assert.Equal("c", kb.AS_GetRecords("Conversion", -1, out registros, 0, null, ref parametros, ref owner));
        Assert.Equal("", parametros);
        // DBNull.Value goes out as a one-element array holding "", so the result is 1 and element
        // 1 of the output is "", after the company slot.
        Assert.Equal(1, kb.Generic(DBNull.Value, out salida));
        Assert.Equal("", ((object[])salida)[1]);
        // The server returns the first data element, so DBNull.Value comes back as "".
        Assert.Equal("", kb.AS_DataRequest("Conversion", DBNull.Value));
    }

    [Fact]
    public void Dispose_ClosesTheChannel()
    {
        var kb = Conectar("usuario");
        kb.Dispose();
        Assert.Throws<COMException>(() => kb.GenerarRMT(new object[] { 1 }));
    }
}
