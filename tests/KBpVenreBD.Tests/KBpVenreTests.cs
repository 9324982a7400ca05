using System;
using System.Runtime.InteropServices;
using System.ServiceModel;
using KBpVenreBD;
using Xunit;

public class KBpVenreTests
{
    static readonly ServiceHost host = KBpVenreWCF.Program.Abrir(18090);

    [Fact]
    public void ProgramLogin_AnswersZeroWithData_OrOneWithError()
    {
        var kb = new KBpVenre();
        kb.Set_Appserver("localhost", "18090");
        object datos;
        string error;
        Assert.Equal(0, kb.ProgramLogin(new object[] { "usuario", "clave" }, out datos, out error));
        Assert.Equal(new object[] { "usuario", "clave" }, (object[])datos);
        Assert.Equal(1, kb.ProgramLogin(new object[] { "", "clave" }, out datos, out error));
        Assert.Equal("Usuario o clave no validos", error);
    }
}
