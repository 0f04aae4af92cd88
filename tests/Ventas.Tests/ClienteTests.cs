using System;
using Ventas;
using Xunit;

namespace Ventas.Tests
{
    public class ClienteTests
    {
        [Fact]
        public void Validar_Rut_acepta_digito_correcto_y_rechaza_incorrecto()
        {
            Obj_Cliente cliente = new Obj_Cliente();
            cliente.Rut = "12345678";
            cliente.Dv = "5";
            cliente.Validar_Rut();
            cliente.Dv = "9";
            Assert.Equal("El Rut del cliente es incorrecto", Assert.Throws<Exception>(() => cliente.Validar_Rut()).Message);
        }
    }
}
