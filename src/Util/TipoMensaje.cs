/*
 * Message kinds; Mensaje maps each one to a dialog title and icon.
 */
namespace Util
{
    public enum TipoMensaje
    {
        Error,
        INTERNO,
        Informacion,
        Advertencia,
        Alerta,
        Aviso,
        Peligro
    }
}
