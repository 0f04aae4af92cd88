using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Ventas
{
    /// <summary>
    /// Escribe en un archivo PDF la misma representación impresa de P_DocumentoElectronico: la
    /// imagen de cada hoja ocupa una página carta del PDF.
    /// </summary>
    public class P_DocumentoElectronicoPDF
    {
        /// <summary>
        /// El archivo queda escrito al volver. mostrarDialogo no se usa: no hay impresora que elegir.
        /// </summary>
        public void Imprimir(DataTable documento, DataTable empresa, DataTable referencias, bool mostrarDialogo, string rutaArchivo)
        {
            P_DocumentoElectronico pde = new P_DocumentoElectronico();
            pde.Preparar(documento, empresa, referencias);
            using (PdfDocument pdf = new PdfDocument())
            {
                pdf.Info.Title = "DTE " + documento.Rows[0]["Tipo Documento"] + " N° " + documento.Rows[0]["Número Documento"];
                bool masPaginas = true;
                while (masPaginas)
                {
                    using (Bitmap hoja = pde.DibujarHoja(out masPaginas))
                    using (MemoryStream imagen = new MemoryStream())
                    {
                        hoja.Save(imagen, ImageFormat.Png);
                        imagen.Position = 0;
                        PdfPage pagina = pdf.AddPage();
                        pagina.Width = XUnit.FromInch(8.5);
                        pagina.Height = XUnit.FromInch(11);
                        using (XGraphics xg = XGraphics.FromPdfPage(pagina))
                        using (XImage xi = XImage.FromStream(imagen))
                        {
                            xi.Interpolate = false;
                            xg.DrawImage(xi, 0, 0, pagina.Width.Point, pagina.Height.Point);
                        }
                    }
                }
                pdf.Save(rutaArchivo);
            }
        }
    }
}
