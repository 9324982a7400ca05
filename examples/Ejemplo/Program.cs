// Hace la parte del cliente MIDAS que carga KBpVenre por COM: Ejemplo host puerto usuario clave
using System;
using System.Text;
using KBpVenreBD;

/// <summary>
/// Host and port come from the first two arguments, and user and key from the next two, so fewer
/// than four arguments throws IndexOutOfRangeException.
/// </summary>
class Program
{
    static void Main(string[] args)
    {
        var kb = new KBpVenre();
        kb.Set_Appserver(args[0], args[1]);
        object datosLogin;
        string error;
        // A result of 1 means the login was refused, with the reason in error; any other result
        // carries on.
        if (kb.ProgramLogin(new object[] { args[2], args[3] }, out datosLogin, out error) == 1)
        {
            Console.WriteLine("ProgramLogin: " + error);
            return;
        }
        Console.WriteLine("ProgramLogin: 0 " + string.Join(" ", (object[])datosLogin));

        int errores, registros;
        object owner = null, parametros = DBNull.Value;
        // The tests expect DBNull.Value back from AS_ApplyUpdates, so this line prints DBNull.
        Console.WriteLine("AS_ApplyUpdates: " + kb.AS_ApplyUpdates("Clientes", Encoding.UTF8.GetBytes("paquete de clientes"), -1, out errores, ref owner).GetType().Name + ", errores " + errores);
        var paquete = (byte[])kb.AS_GetRecords("Clientes", -1, out registros, 0, null, ref parametros, ref owner);
        Console.WriteLine("AS_GetRecords: " + Encoding.UTF8.GetString(paquete));

        object salida;
        var ret = kb.EjecutarSQL(new object[] { "SELECT * FROM CLIENTES" }, out salida, out error);
        Console.WriteLine("EjecutarSQL: " + ret + " " + string.Join(" ", (object[])salida) + error);
        Console.WriteLine("BuscarFechaServidor: " + kb.BuscarFechaServidor());
        // Once disposed, calls on kb throw COMException, as the tests check.
        kb.Dispose();
    }
}
