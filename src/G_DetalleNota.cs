/*
 * Shows one note as a text header plus two grids, its lines and its references, and lets the user
 * reprint it or cancel it. The constructor stores the note and calls cargar, which fills the
 * shared row datos. Both button handlers read flags and codes from that row, so they rely on
 * cargar having run first. Printing takes one of three paths, chosen from the row's electronic
 * flag, folio number and print date. Cancelling builds a minimal note and company, saves them with
 * the Anular option and reloads, so the header and the button show the new state.
 */
using System;
using System.Data;
using System.Windows.Forms;
using dte;
using Util;

namespace Ventas
{
    /// <summary>
    /// Una nota con sus líneas y referencias: se reimprime (papel, proforma o electrónica) o se anula.
    /// </summary>
    public partial class G_DetalleNota : Form
    {
        /// <summary>
        /// The note passed in. Its CodNota selects the header row, and the object itself is handed
        /// to the detail, reference and print queries.
        /// </summary>
        private Obj_Nota nota;
        /// <summary>
        /// Row from the most recent cargar call. Handlers read it as it was at that load, not as
        /// the database is now.
        /// </summary>
        private DataRow datos;

        public G_DetalleNota(Obj_Nota nota)
        {
            InitializeComponent();
            this.nota = nota;
            cargar();
        }

        private void cargar()
        {
            // Takes Rows[0] of the query by "Código Nota". If no row comes back, the indexing
            // throws and the form cannot load.
            datos = new BD_Nota().getNota(nota.CodNota.ToString(), "Código Nota", false, "").Rows[0];
            // "ANULADA" is added only when Vigente is false. Fecha Nota is cast straight to
            // DateTime, so a null date throws here.
            textBox_encabezado.Text = datos["Documento"] + " N° " + datos["Número Nota"] + "   (código " + datos["Código Nota"] + ")" +
                (Convert.ToBoolean(datos["Vigente"]) ? "" : "   ANULADA") + Environment.NewLine +
                "Emisor: " + datos["Nombre Empresa"] + "   Fecha: " + ((DateTime)datos["Fecha Nota"]).ToShortDateString() + Environment.NewLine +
                "Cliente: " + datos["Rut Cliente"] + " " + datos["Razón Social Cliente"] + ", " + datos["Dirección"] + ", " + datos["Comuna"] + Environment.NewLine +
                "Neto: " + datos["Neto"] + "   Exento: " + datos["Total Exento"] + "   IVA: " + datos["Iva"] + "   Total: " + datos["Total"] + Environment.NewLine +
                "Observación: " + datos["Observación"];
            dataGridView_detalle.DataSource = new BD_Nota().getDetalleNota(nota);
            dataGridView_referencias.DataSource = new BD_Nota().getNotaReferencias(nota);
            Utilidades.FillAllCells(dataGridView_detalle, true);
            Utilidades.FillAllCells(dataGridView_referencias, true);
            // Cancelling is offered only for a current note. After a successful cancel, cargar
            // runs again and turns this button off.
            button_anular.Enabled = Convert.ToBoolean(datos["Vigente"]);
        }

        /// <summary>
        /// Electrónica con folio: se reimprime el documento timbrado; sin fecha de impresión: la proforma; si no, la nota de papel.
        /// </summary>
        private void button_imprimir_Click(object sender, EventArgs e)
        {
            try
            {
                // An electronic note with a folio number is regenerated through GH_Nota, with the
                // company's addresses, new envelope objects and the "Guardar, NO Enviar e
                // Imprimir" option. An electronic note without a number falls through to the
                // print-date checks.
                if (Convert.ToBoolean(datos["Electrónica"]) && datos["Número Nota"] != DBNull.Value)
                    new GH_Nota().ImprimiryEnviarNotaElectronica(nota, new BD_Empresa().getDirecciones(datos["Código Empresa"].ToString(), "Código Empresa", true, ""),
                        new Obj_EnvioDTE(), new EnvioDTE(), null, "Guardar, NO Enviar e Imprimir");
                else if (datos["Fecha Impresión"] == DBNull.Value)
                    new P_NotaProforma().Preliminar(new BD_Nota().getNotaImprime(nota), new BD_Nota().getNotaReferencias(nota), this);
                else
                    new P_Nota().Preliminar(new BD_Nota().getNotaImprime(nota), new BD_Nota().getNotaReferencias(nota), true, this);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al imprimir la nota", ex, this);
            }
        }

        private void button_anular_Click(object sender, EventArgs e)
        {
            try
            {
                // Any answer other than Yes leaves the note untouched.
                if (DialogResult.Yes != new S_Excepcion().Pregunta("¿Desea anular la nota código " + datos["Código Nota"] + "?", "Anular nota"))
                    return;
                // Only the code, the document type and the electronic flag are copied from the
                // row, and DTE is set to null.
                Obj_Nota n = new Obj_Nota();
                n.CodNota = datos["Código Nota"].ToString();
                n.TipoDT = datos["Tipo Documento"].ToString();
                n.Electronica = datos["Electrónica"].ToString();
                n.DTE = null;
                Obj_Empresa em = new Obj_Empresa();
                em.CodEmpresa = datos["Código Empresa"];
                GH_Nota ghn = new GH_Nota();
                // Anular is sent with an empty client and with the detail and reference tables
                // from GH_Nota, so the data layer gets no lines from this form.
                new BD_Nota().setNota(n, new Obj_Cliente(), em, ghn.getDTDetalleNota(), ghn.getDTDetalleReferencias(), Listados.Opciones.Anular);
                new Mensaje(TipoMensaje.Informacion, "Nota código " + n.CodNota + " anulada.", this);
                // Reloads so the header shows ANULADA and the button is disabled.
                cargar();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al anular la nota", ex, this);
            }
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
