/*
 * Edits a credit or debit note, paper or electronic, and saves, sends and prints it. Choosing an
 * issuing company loads its addresses and its authorised note types. Searching lists that
 * company's invoices and notes, and adding one as a reference fixes the note's customer. Lines are
 * totalled on every edit into the shared neto, exento, iva and total fields. The print button, its
 * context menu and the proforma button all validate first, build the customer, note and company
 * objects from the form, and save through BD_Nota.setNota. An electronic note also gets a folio, a
 * signed envelope and an envio record before GH_Nota sends and prints it.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using dte;
using Util;

namespace Ventas
{
    /// <summary>
    /// Nota de crédito o débito, en papel (55, 60) o electrónica (56, 61): empresa emisora, documentos a que se
    /// refiere (facturas o notas del mismo cliente), líneas y totales; se guarda e imprime, se envía al SII o se
    /// imprime como proforma.
    /// </summary>
    public partial class G_Nota : Form
    {
        /// <summary>
        /// Passed to setNota. Actualizar also makes guardarNota read the note code from
        /// nota_update, so that value needs the constructor that takes codNota.
        /// </summary>
        private Listados.Opciones contexto;
        private G_Principal principal;
        /// <summary>
        /// Builds the reference and line tables for the grids and the signed electronic envelope,
        /// and sends and prints electronic notes.
        /// </summary>
        private GH_Nota ghn = new GH_Nota();
        /// <summary>
        /// Set only by the constructor that takes codNota. It holds the saved note's header row.
        /// </summary>
        private DataTable nota_update;
        /// <summary>
        /// Addresses of the selected company, reloaded on each company change. It is used for the
        /// electronic folio, the envelope and the issuer name.
        /// </summary>
        private DataTable empresaDireccion;
        /// <summary>
        /// Customer data that has no text box on the form, kept here from the first reference until
        /// the customer is built.
        /// </summary>
        private string codCliente = String.Empty, giroCliente = String.Empty, telefonoCliente = String.Empty;
        /// <summary>
        /// Written only by calcularTotales and read by guardarNota, so totals must be recalculated
        /// before a save.
        /// </summary>
        private long neto, exento, iva, total;

        public G_Nota(Listados.Opciones contexto, G_Principal principal)
        {
            InitializeComponent();
            this.contexto = contexto;
            this.principal = principal;
            // Each CodigoReferencia value adds its description to the reference-code column's
            // choices.
            foreach (Tipos.CodigoReferencia c in Enum.GetValues(typeof(Tipos.CodigoReferencia)))
                DGVCodReferencia.Items.Add(Tipos.GetDescription(c));
            listBox_emisores.DisplayMember = "Nombre Fantasía";
            listBox_emisores.ValueMember = "Código Empresa";
            // The display and value members are set before DataSource, so the first selection
            // already has a value member to read.
            listBox_emisores.DataSource = new BD_Empresa().getEmpresas("", "Cualquiera", true, "");
        }

        /// <summary>
        /// Abre la nota codNota para modificarla: empresa, tipo, cliente, referencias y líneas como se guardaron.
        /// </summary>
        public G_Nota(Listados.Opciones contexto, G_Principal principal, string codNota) : this(contexto, principal)
        {
            // Rows[0] assumes the code exists; an unknown code throws here.
            nota_update = new BD_Nota().getNota(codNota, "Código Nota", false, "");
            DataRow r = nota_update.Rows[0];
            // The company is set before the type because its selection handler reloads the type
            // list, which would discard a type chosen earlier. The list is then locked, since the
            // type list and the references depend on it.
            listBox_emisores.SelectedValue = r["Código Empresa"];
            listBox_emisores.Enabled = false;
            comboBox_tipoDocumento.SelectedValue = r["Tipo Documento"];
            textBox_numeroNota.Text = r["Número Nota"].ToString();
            dateTimePicker_fecha.Value = (DateTime)r["Fecha Nota"];
            textBox_observacion.Text = r["Observación"].ToString();
            Obj_Nota n = new Obj_Nota();
            n.CodNota = codNota;
            DataTable referencias = ghn.getDTDetalleReferencias();
            // Values are added in the column order of getDTDetalleReferencias, the same order
            // button_agregarReferencia_Click uses.
            foreach (DataRow d in new BD_Nota().getNotaReferencias(n).Rows)
                referencias.Rows.Add(d["Código Documento"], d["Código Cliente"], d["Rut Cliente"], d["Razón Social Cliente"], d["Giro Cliente"],
                    d["Teléfono Cliente"], d["Dirección"], d["Comuna"], d["Tipo Documento"], d["Desc. Tipo Documento"], d["Número Documento"],
                    d["Fecha Documento"], d["Neto"], d["Iva"], d["Total"], d["Código Referencia SII"]);
            ghn.setDetalleReferencias(referencias, dataGridView_referencias);
            ponerCliente(r["Código Cliente"].ToString(), r["Rut Cliente"].ToString(), r["Razón Social Cliente"].ToString(),
                r["Giro Cliente"].ToString(), r["Teléfono Cliente"].ToString(), r["Dirección"].ToString(), r["Comuna"].ToString());
            ghn.setDetalleNota(new BD_Nota().getDetalleNota(n), dataGridView_detalleNota);
            calcularTotales();
            // Al mostrarse la ventana la grilla rehace sus filas (RowsRemoved); los totales se calculan de nuevo.
            this.Shown += (s, e) => calcularTotales();
        }

        /// <summary>
        /// Passing empty strings clears the customer, and an empty code later becomes a null
        /// CodCliente.
        /// </summary>
        private void ponerCliente(string cod, string rut, string razonSocial, string giro, string telefono, string direccion, string comuna)
        {
            codCliente = cod;
            giroCliente = giro;
            telefonoCliente = telefono;
            textBox_rut.Text = rut;
            textBox_razonSocial.Text = razonSocial;
            textBox_direccion.Text = direccion;
            textBox_comuna.Text = comuna;
        }

        private string tipoDT()
        {
            // With no type selected this gives an empty string, which matches no type code.
            return Convert.ToString(comboBox_tipoDocumento.SelectedValue);
        }

        /// <summary>
        /// Si el tipo elegido es electrónico; el folio de una nota electrónica lo da el SII (CAF), el de papel se escribe.
        /// </summary>
        private bool checkElectronica()
        {
            // Every call queries the list of electronic type codes again and also enables or
            // disables the number box.
            bool electronica = new BD_Util().getCodigosTipoDTElectronicos().Contains(tipoDT());
            textBox_numeroNota.Enabled = !electronica;
            return electronica;
        }

        /// <summary>
        /// Replaces each "." with the configured decimal separator before parsing; null or
        /// unparseable text counts as 0. With "," as separator, "2.5" is parsed as "2,5".
        /// </summary>
        private decimal numero(object valor)
        {
            decimal d = 0;
            if (valor != null)
                decimal.TryParse(valor.ToString().Replace(".", new BD_Util().getSeparadorDecimales()), out d);
            return d;
        }

        /// <summary>
        /// Total de cada línea (cantidad por precio, redondeado) y de la nota: neto afecto, exento, IVA y total. Una línea
        /// sin marcar es afecta.
        /// </summary>
        private void calcularTotales()
        {
            // Only the accumulated sums need resetting here, because iva and total are recomputed
            // from them below.
            neto = exento = 0;
            foreach (DataGridViewRow r in dataGridView_detalleNota.Rows)
            {
                // The grid's blank new-entry row is skipped.
                if (r.IsNewRow) continue;
                // The line total is rounded half away from zero, so a quantity of 3 at 2.5 gives
                // 7.5, which becomes 8.
                long linea = (long)Math.Round(numero(r.Cells[DGVCantidad.Name].Value) * numero(r.Cells[DGVPrecioUnitario.Name].Value), 0, MidpointRounding.AwayFromZero);
                r.Cells[DGVTotalUnitario.Name].Value = linea;
                // An untouched exempt cell is set to false, so the cast below works and the line
                // counts as taxed.
                if (r.Cells[DGVExento.Name].Value == null)
                    r.Cells[DGVExento.Name].Value = false;
                if ((bool)r.Cells[DGVExento.Name].Value) exento += linea; else neto += linea;
            }
            // VAT is charged on the taxed sum only. For example, a neto of 1,000 with a factor of
            // 0.19 gives 190.
            iva = (long)Math.Round(neto * Obj_Parametros.Iva, 0, MidpointRounding.AwayFromZero);
            total = neto + iva + exento;
            // Shown with group separators and no decimals.
            textBox_neto.Text = neto.ToString("N0");
            textBox_exento.Text = exento.ToString("N0");
            textBox_iva.Text = iva.ToString("N0");
            textBox_total.Text = total.ToString("N0");
        }

        private void validar()
        {
            // Committing the cell still being edited makes the totals include it.
            dataGridView_detalleNota.EndEdit();
            calcularTotales();
            if (comboBox_tipoDocumento.SelectedValue == null)
                throw new Exception("Seleccione el tipo de documento de la nota.");
            if (dataGridView_referencias.Rows.Count == 0)
                throw new Exception("Debe agregar al menos un documento de referencia.");
            // The blank new-entry row does not count as an item.
            if (dataGridView_detalleNota.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow) == 0)
                throw new Exception("Debe agregar al menos 1 ítem.");
        }

        private Obj_Cliente guardarCliente()
        {
            Obj_Cliente c = new Obj_Cliente();
            // An empty code is sent as null.
            c.CodCliente = codCliente == String.Empty ? null : codCliente;
            c.RutCompleto = textBox_rut.Text;
            // Validar_Rut runs on the typed RUT before the rest of the customer is filled in.
            c.Validar_Rut();
            c.RazonSocial = textBox_razonSocial.Text;
            c.Giro = giroCliente;
            c.Telefono = telefonoCliente;
            c.DireccionFacturacion = textBox_direccion.Text;
            c.ComunaFacturacion = textBox_comuna.Text;
            // The comuna text fills both the comuna and the city.
            c.CiudadFacturacion = textBox_comuna.Text;
            return c;
        }

        private Obj_Nota guardarNota(bool imprimir)
        {
            Obj_Nota n = new Obj_Nota();
            // Only an update carries the existing note code.
            if (contexto == Listados.Opciones.Actualizar)
                n.CodNota = nota_update.Rows[0]["Código Nota"].ToString();
            n.TipoDT = tipoDT();
            n.Electronica = checkElectronica();
            // "D" for either debit type, paper or electronic, and "C" for every other type.
            n.DebitoCredito = tipoDT() == ((int)Tipos.TipoDT.NotaDebito).ToString() || tipoDT() == ((int)Tipos.TipoDT.NotaDebitoElectronica).ToString() ? "D" : "C";
            // Una proforma de papel puede guardarse aún sin el número del formulario.
            if (!checkElectronica() && (imprimir || textBox_numeroNota.Text.Trim() != String.Empty))
                n.NumeroNota = textBox_numeroNota.Text.Trim();
            // Only the date part of the picker is kept.
            n.Fecha = dateTimePicker_fecha.Value.Date;
            n.Direccion = textBox_direccion.Text;
            n.Comuna = textBox_comuna.Text;
            n.TotalExento = exento;
            n.Neto = neto;
            n.Iva = iva;
            n.AjusteIva = 0;
            // Exempt only when nothing is taxed and something is exempt. Neto 0 with exento 5,000
            // gives true, and all zeros gives false.
            n.Exenta = neto == 0 && exento > 0;
            n.OtrosImpuestos = 0;
            n.OtrosImpuestosRecuperables = 0;
            n.Total = total;
            n.Observacion = textBox_observacion.Text;
            // Left null here; Imprimir fills DTE and TED for electronic notes after signing.
            n.DTE = null;
            n.Vigente = true;
            // Proformas pass false, so they get no print date.
            if (imprimir)
                n.FechaImpresion = DateTime.Now;
            return n;
        }

        private Obj_Empresa guardarEmpresa()
        {
            Obj_Empresa em = new Obj_Empresa();
            em.CodEmpresa = listBox_emisores.SelectedValue;
            // The list's text is the company's display name.
            em.NombreFantasia = listBox_emisores.Text;
            return em;
        }

        /// <summary>
        /// Guarda la nota y la imprime; una electrónica toma su folio, se firma, su sobre se guarda y, según la opción,
        /// se envía al SII y se imprime (GH_Nota).
        /// </summary>
        private void Imprimir(string opcion)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                validar();
                Obj_Cliente cliente = guardarCliente();
                Obj_Nota nota = guardarNota(true);
                DataTable detalle = new S_Convertir().DataGridView_a_DataTable(dataGridView_detalleNota);
                DataTable referencias = new S_Convertir().DataGridView_a_DataTable(dataGridView_referencias);
                EnvioDTE eDTE = new EnvioDTE();
                Obj_EnvioDTE edte = new Obj_EnvioDTE();
                bool electronica = checkElectronica();
                if (electronica)
                {
                    // An electronic note takes its folio from getNumeroNotaElectronica before the
                    // envelope is built, so the signed document carries it.
                    nota.NumeroNota = new BD_Nota().getNumeroNotaElectronica(nota, empresaDireccion)[0];
                    if (!opcion.Contains("NO Enviar"))
                    {
                        // When sending, the envio record is saved first so that its code can go
                        // into the note before signing.
                        edte.CodEnvioDTE = new BD_EnvioDTE().setEnvioDTE(edte, "Guardar");
                        nota.CodEnvioDTE = edte.CodEnvioDTE;
                    }
                    // The envelope is built from the note as it now stands, with folio and envio
                    // code, the customer, the company addresses and both grids' tables.
                    eDTE = ghn.getEnvioDTE(nota, cliente, empresaDireccion, detalle, referencias);
                    // The note keeps the signed DTE and the stamp of the first included document.
                    nota.DTE = eDTE.DTEincluidos.ElementAt(0).DTETimbradoFirmado;
                    nota.TED = eDTE.DTEincluidos.ElementAt(0).TimbreTED;
                    edte.EnvioDTEXML = eDTE.EnvioDTEFirmado.OuterXml;
                    edte.RutEmisor = eDTE.Caratula.RutEmisor;
                    edte.RazonSocialEmisor = empresaDireccion.Rows[0]["Razón Social"].ToString();
                    edte.RutEnvia = eDTE.Caratula.RutEnvia;
                    edte.RutReceptor = eDTE.Caratula.RutReceptor;
                    edte.RutCliente = cliente.RutCompleto;
                    edte.RazonSocialCliente = cliente.RazonSocial;
                    try
                    {
                        DataTable email = new BD_Cliente().getEmailFacturacionDTE(cliente.RutCompleto.ToString());
                        // An empty result is turned into an exception so that it reaches the same
                        // warning as a failed lookup.
                        if (email.Rows.Count == 0)
                            throw new Exception();
                        edte.EmailCliente = email.Rows[0]["Email Intercambio"].ToString();
                    }
                    catch
                    {
                        // A missing exchange email only warns; the save continues.
                        new Mensaje(TipoMensaje.Alerta, "No se encuentra el email de intercambio del cliente.", null, this);
                    }
                    edte.Vigente = true;
                    // A second save, only when sending, passes the record with its code from the
                    // first save and now with the signed XML and RUTs.
                    if (!opcion.Contains("NO Enviar"))
                        new BD_EnvioDTE().setEnvioDTE(edte, "Guardar");
                }
                // Both paper and electronic notes are saved here, after any folio and envio steps.
                string codNota = new BD_Nota().setNota(nota, cliente, guardarEmpresa(), detalle, referencias, contexto);
                nota.CodNota = codNota;
                new Mensaje(TipoMensaje.Informacion, "Nota código " + codNota + " guardada con éxito.", this);
                // Only electronic notes use the option string; GH_Nota decides from it what to
                // send and print.
                if (electronica)
                    ghn.ImprimiryEnviarNotaElectronica(nota, empresaDireccion, edte, eDTE, principal, opcion);
                else
                    new P_Nota().Imprimir(new BD_Nota().getNotaImprime(nota), new BD_Nota().getNotaReferencias(nota), true, "Nota", 0);
                // The form closes only on success; after an error it stays open with its data.
                this.Dispose();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void listBox_emisores_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                string codEmpresa = Convert.ToString(listBox_emisores.SelectedValue);
                // Changing the company reloads its addresses and its types, limited to codes 55,
                // 56, 60 and 61.
                empresaDireccion = new BD_Empresa().getDirecciones(codEmpresa, "Código Empresa", true, "");
                comboBox_tipoDocumento.DisplayMember = "Descripcion Larga";
                comboBox_tipoDocumento.ValueMember = "Tipo Documento";
                comboBox_tipoDocumento.DataSource = new BD_Empresa().getDocumentosAutorizados(codEmpresa, "Código Empresa",
                    " and [Tipo Documento] in (55, 56, 60, 61)");
                // Documents found for the previous company are cleared.
                dataGridView_documentos.DataSource = null;
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al leer la empresa emisora", ex, this);
            }
        }

        private void comboBox_tipoDocumento_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This enables the number box for paper types and disables it for electronic ones.
            checkElectronica();
        }

        /// <summary>
        /// Facturas y notas con folio de la empresa emisora que contienen el texto buscado.
        /// </summary>
        private void button_buscar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                // The search is limited to the selected company's code and sorted newest first.
                dataGridView_documentos.DataSource = new BD_Nota().getNotasFacturas(textBox_buscar.Text.Trim(), "Cualquiera", true, true,
                    " and [Código Empresa]=" + Convert.ToInt32(listBox_emisores.SelectedValue), " order by [Fecha Documento] desc");
                // The hidden columns remain readable, and button_agregarReferencia_Click reads
                // several of them.
                foreach (string c in new[] { "Código Documento", "Código Empresa", "Nombre Empresa", "Código Cliente", "Vigente" })
                    dataGridView_documentos.Columns[c].Visible = false;
                Utilidades.FillAllCells(dataGridView_documentos, true);
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al buscar los documentos de referencia", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Agrega el documento elegido a las referencias (corrige montos, por omisión); el primero fija el cliente de la nota.
        /// </summary>
        private void button_agregarReferencia_Click(object sender, EventArgs e)
        {
            try
            {
                if (dataGridView_documentos.CurrentRow == null)
                    throw new Exception("Seleccione un documento de referencia.");
                DataGridViewRow d = dataGridView_documentos.CurrentRow;
                // The RUT box holds the first reference's customer, so each later document must
                // have that RUT.
                if (dataGridView_referencias.Rows.Count > 0 && textBox_rut.Text != d.Cells["Rut Cliente"].Value.ToString())
                    throw new Exception("Los documentos de referencia deben ser del mismo cliente.");
                DataTable referencias = ghn.getDTDetalleReferencias();
                referencias.Rows.Add(d.Cells["Código Documento"].Value, d.Cells["Código Cliente"].Value, d.Cells["Rut Cliente"].Value,
                    d.Cells["Razón Social Cliente"].Value, d.Cells["Giro Cliente"].Value, d.Cells["Teléfono Cliente"].Value,
                    d.Cells["Dirección"].Value, d.Cells["Comuna"].Value, d.Cells["Tipo Documento"].Value, d.Cells["Desc. Tipo Documento"].Value,
                    d.Cells["Número Documento"].Value, d.Cells["Fecha Documento"].Value, d.Cells["Neto"].Value, d.Cells["Iva"].Value,
                    d.Cells["Total"].Value, (int)Tipos.CodigoReferencia.CorrigeMontos);
                ghn.setDetalleReferencias(referencias, dataGridView_referencias);
                // A single row after adding means this was the first reference, which then sets
                // the customer.
                if (dataGridView_referencias.Rows.Count == 1)
                    ponerCliente(d.Cells["Código Cliente"].Value.ToString(), d.Cells["Rut Cliente"].Value.ToString(), d.Cells["Razón Social Cliente"].Value.ToString(),
                        d.Cells["Giro Cliente"].Value.ToString(), d.Cells["Teléfono Cliente"].Value.ToString(), d.Cells["Dirección"].Value.ToString(),
                        d.Cells["Comuna"].Value.ToString());
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, ex.Message, ex, this);
            }
        }

        private void dataGridView_documentos_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double-click on the header row is ignored.
            if (e.RowIndex >= 0)
                button_agregarReferencia_Click(sender, e);
        }

        private void button_quitarReferencia_Click(object sender, EventArgs e)
        {
            if (dataGridView_referencias.CurrentRow != null)
                dataGridView_referencias.Rows.Remove(dataGridView_referencias.CurrentRow);
            // Removing the last reference clears the customer, so the next document can belong to
            // any customer.
            if (dataGridView_referencias.Rows.Count == 0)
                ponerCliente(String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty);
        }

        private void dataGridView_detalleNota_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            calcularTotales();
        }

        private void dataGridView_detalleNota_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            calcularTotales();
        }

        /// <summary>
        /// Guarda la nota sin imprimirla como documento (sin folio ni fecha de impresión) e imprime la proforma.
        /// </summary>
        private void button_proForma_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                validar();
                Obj_Nota nota = guardarNota(false);
                // Saved with guardarNota(false): no folio, no print date, and for paper a number
                // only if one was typed.
                string codProForma = new BD_Nota().setNota(nota, guardarCliente(), guardarEmpresa(),
                    new S_Convertir().DataGridView_a_DataTable(dataGridView_detalleNota),
                    new S_Convertir().DataGridView_a_DataTable(dataGridView_referencias), contexto);
                new Mensaje(TipoMensaje.Informacion, "Nota ProForma " + codProForma + " guardada, haga click en Aceptar para comenzar la impresión", this);
                nota.CodNota = codProForma;
                new P_NotaProforma().Imprimir(new BD_Nota().getNotaImprime(nota), new BD_Nota().getNotaReferencias(nota));
                this.Dispose();
            }
            catch (Exception ex)
            {
                new Mensaje(TipoMensaje.Error, "Error al guardar o imprimir la proforma", ex, this);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void button_imprimir_MouseDown(object sender, MouseEventArgs e)
        {
            // Con el botón derecho, las cuatro opciones de guardar, enviar e imprimir (sólo notas electrónicas).
            if (e.Button == MouseButtons.Right)
            {
                // The menu opens above the button, offset upward by its own height minus 10
                // pixels. For paper types a right click does nothing.
                if (checkElectronica())
                    contextMenuStrip1.Show(button_imprimir, e.Location.X, -contextMenuStrip1.Height + 10);
            }
            else
                Imprimir("Guardar, Enviar e Imprimir");
        }

        private void toolStripMenuItem_guardaEnviaImprime_Click(object sender, EventArgs e)
        {
            // Imprimir only checks whether the option contains "NO Enviar"; the printing part is
            // left to GH_Nota.
            Imprimir("Guardar, Enviar e Imprimir");
        }

        private void toolStripMenuItem_guardaEnvia_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, Enviar y NO Imprimir");
        }

        private void toolStripMenuItem_guardaImprime_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, NO Enviar e Imprimir");
        }

        private void toolStripMenuItem_guarda_Click(object sender, EventArgs e)
        {
            Imprimir("Guardar, NO Enviar y NO Imprimir");
        }

        private void button_cerrar_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
