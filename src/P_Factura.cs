using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Ventas 
{
	/// <summary>
	/// Prints an invoice onto a pre-printed form on letter paper. Only data is drawn, optionally
	/// with its field labels, and there are up to thirty item rows per page.
	/// </summary>
	public class P_Factura 
	{
        #region Declaración de Variables
        float PosicionY;
		float altoLetra,
		ajusteVertical;
		private System.Drawing.Printing.PrintDocument printDoc = new Util.S_DocumentoImpreso(); //Documento de Impresión
        private System.Drawing.Printing.PaperSize papel = new System.Drawing.Printing.PaperSize("Carta",850,1100); //Papel de impresión (Carta)
        private System.Drawing.Printing.PageSettings pgSettings = new System.Drawing.Printing.PageSettings(); //Configuración de Página
        private System.Drawing.Font fuenteMuyGrande = new System.Drawing.Font("Microsoft Sans Serif", 14, System.Drawing.FontStyle.Bold), //Declaración de estilos de texto
                                    fuente = new System.Drawing.Font("Microsoft Sans Serif", 10),
                                    fuenteNegrita = new System.Drawing.Font("Microsoft Sans Serif",10,System.Drawing.FontStyle.Bold),
									fuenteGrande = new System.Drawing.Font("Microsoft Sans Serif",12),
                                    fuenteChica = new System.Drawing.Font("Microsoft Sans Serif", 9);
        /// <summary>
        /// Line height per point of Microsoft Sans Serif size. At size 10 a line is 1.509114 * 10 +
        /// 2 = 17.09 units.
        /// </summary>
        private readonly float altoSansSerif = 1.509114f; //Constante que indica alto de la letra Sans Serif
        DataTable datos; //Recibe los datos a imprimir
		int cantidad_registros; //Cantidad de registros a imprimir
		int nro_hoja; //Número de hoja
		int i; //Variable para el buble que imprime los datos
        /// <summary>
        /// When true, each value prints with its label. When false, only the value prints, shifted
        /// right to land after the label already printed on the form.
        /// </summary>
        private bool conLeyenda;
        #endregion

        #region Constructor
		public P_Factura()
		{
            printDoc.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(printDoc_PrintPage); //Se crea el manejador de eventos de para diseñar e imprimir.
            printDoc.BeginPrint += new System.Drawing.Printing.PrintEventHandler(printDoc_BeginPrint);   //Este evento se ejecuta al inicio.

            pgSettings.PaperSize = papel; //Selección de papel carta
            pgSettings.Margins.Top = 0;       //Indica todos los margenes en 0.
            pgSettings.Margins.Left = 0;
            pgSettings.Margins.Right = 0;
            pgSettings.Margins.Bottom = 0;
        }
        #endregion

        #region Eventos
        /// <summary>
        /// Both preview and printing raise BeginPrint, so every rendering restarts at page one and
        /// row zero, or at the first page of the range chosen in the print dialog.
        /// </summary>
        private void printDoc_BeginPrint(object sender, System.Drawing.Printing.PrintEventArgs e) 
		{
			nro_hoja = 1; //Al comenzar a imprimir se establecen estos atributos a sus valores iniciales.
			i = 0;
			if (printDoc.PrinterSettings.PrintRange == System.Drawing.Printing.PrintRange.SomePages)
			{
				nro_hoja = printDoc.PrinterSettings.FromPage;
				i = (nro_hoja - 1) * 30;
			}
        }
		#endregion

		#region Métodos Públicos
		/// <summary>
		/// Stores the options used by PrintPage and shows a non-modal preview. The table needs at
		/// least one row, because header fields come from Rows[0].
		/// </summary>
		public void Preliminar(DataTable datos, bool conLeyenda, float ajusteVertical, System.Windows.Forms.IWin32Window win)
		{
			this.datos = datos;
			this.conLeyenda = conLeyenda;
			this.ajusteVertical = ajusteVertical;
			cantidad_registros = datos.Rows.Count;
			try
			{
				printDoc.DefaultPageSettings = pgSettings;
				PrintPreviewDialog p = new PrintPreviewDialog(); //Se muestra le preliminar
				p.ClientSize = new System.Drawing.Size(800,600);
				p.ShowIcon = false;
				p.MainMenuStrip = null;
				p.Document = printDoc;
				p.Show(win);
			}
			catch
			{
				System.Windows.Forms.MessageBox.Show("Ocurrió un problema al mostrar la vista preliminar","Error de impresión",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
			}//fin de catch
		}

		/// <summary>
		/// Same options as the preview, then asks for a printer. Cancelling prints nothing.
		/// </summary>
		public void Imprimir(DataTable datos, bool conLeyenda, float ajusteVertical)
		{
			this.datos = datos;
			this.conLeyenda = conLeyenda;
			this.ajusteVertical = ajusteVertical;
			cantidad_registros = datos.Rows.Count;
			try 
			{
				PrintDialog pDlg = new PrintDialog(); //Se muestra la ventana que indica la impresora
				pDlg.UseEXDialog = true;
				pDlg.AllowPrintToFile = false;	
				pDlg.AllowCurrentPage = false;
				pDlg.AllowSelection = false;
				pDlg.AllowSomePages = true;
				DialogResult dResult = pDlg.ShowDialog();
				if (dResult == DialogResult.OK)
				{
					pgSettings.PrinterSettings.PrinterName = pDlg.PrinterSettings.PrinterName;
					printDoc.DefaultPageSettings = pgSettings;
					printDoc.PrinterSettings = pDlg.PrinterSettings;
					// The spooler job name comes from the first row's invoice number.
					printDoc.DocumentName = "Factura N° " + datos.Rows[0]["Número Factura"].ToString();
					printDoc.Print();
				}
			}
			catch
			{
                System.Windows.Forms.MessageBox.Show("Ocurrió un problema al intentar imprimir","Error de impresión",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Error);
			}//fin del catch
		}
		#endregion	

		#region Métodos Privados
		private void printDoc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
		{
            #region Declaración de Variables e instancias
            Util.S_PrinterBounds bounds = new Util.S_PrinterBounds(e);  //Se lee la información del presupuesto.
            int Margen1 = bounds.HardMarginLeft,
                Margen2 = bounds.HardMarginTop,
                limiteDerecha = Margen1 + 700, //Limite del área de impresión horizontal
                limiteAbajo = e.MarginBounds.Bottom; //Límite del área de impresión verticall
            // Removes the hard left margin so the left edge is 62 units from the paper edge on any
            // printer.
            Margen1 = 62 - bounds.HardMarginLeft; //Corrección horizontal de impresión
            limiteDerecha = Margen1 + 700; //Nuevo límite derecho
            // Margen2 always ends as 30, since the hard top margin is subtracted and added back.
            Margen2 = 30 - bounds.HardMarginTop; //Corrección vertical de impresión
            Margen2 += bounds.HardMarginTop;
            altoLetra = (altoSansSerif * fuente.Size) + 2; //Alto de la lentra que será de tamaño 10
            // The caller's offset is applied here and again at each fixed position below, so the
            // whole page moves together.
            PosicionY = Margen2 + ajusteVertical; //La posición donde se imprimen los datos
            PosicionY += altoLetra; //Sale a imprimir a otra línea
            Brush cuadro = System.Drawing.Brushes.Black; //Escritura de los datos
            StringFormat stringFormat = new System.Drawing.StringFormat(); //Operador para designación
            stringFormat.Alignment = System.Drawing.StringAlignment.Center; //Alineamiento al centro
            #endregion

            #region Impresión
            // Skips 12 lines, about 205 units, to clear the letterhead printed on the form.
            PosicionY += altoLetra * 12;//Se salta las líneas de la representación impresa en papel le membrete

            // Without labels each value moves right by a fixed amount to sit after the printed
            // label. These offsets have to match the form.
            if (conLeyenda)
                e.Graphics.DrawString("Fecha: " + System.DateTime.Parse(datos.Rows[0]["Fecha Factura"].ToString()).ToLongDateString(), fuente, cuadro, Margen1, PosicionY); //Se imprimer la fecha
            else
                e.Graphics.DrawString(DateTime.Parse(datos.Rows[0]["Fecha Factura"].ToString()).ToLongDateString(), fuente, cuadro, Margen1 + 80, PosicionY);

            if (conLeyenda)
                e.Graphics.DrawString("Rut: " + datos.Rows[0]["Rut Cliente"].ToString(), fuente, cuadro, Margen1 + 500, PosicionY);
            else
                e.Graphics.DrawString(datos.Rows[0]["Rut Cliente"].ToString(), fuente, cuadro, Margen1 + 540, PosicionY);
            // Row gaps of 1.4 and 1.5 lines follow the spacing of the form's fields.
            PosicionY += altoLetra * 1.4f;

            if (conLeyenda)
                e.Graphics.DrawString("Señor(es): " + datos.Rows[0]["Razón Social Cliente"].ToString(), fuente, cuadro, Margen1, PosicionY); //Nombre del cliente
            else
                e.Graphics.DrawString(datos.Rows[0]["Razón Social Cliente"].ToString(), fuente, cuadro, Margen1 + 50, PosicionY);

            if (conLeyenda)
                e.Graphics.DrawString("Comuna: " + datos.Rows[0]["Comuna Facturación"].ToString(), fuente, cuadro, Margen1 + 500, PosicionY); 
            else
                e.Graphics.DrawString(datos.Rows[0]["Comuna Facturación"].ToString(), fuente, cuadro, Margen1 + 560, PosicionY);
            PosicionY += altoLetra * 1.5f;

            if (conLeyenda)
                e.Graphics.DrawString("Dirección: " + datos.Rows[0]["Dirección Facturación"].ToString(), fuente, cuadro, Margen1, PosicionY); //Datos del Proveedor
            else
                e.Graphics.DrawString(datos.Rows[0]["Dirección Facturación"].ToString(), fuente, cuadro, Margen1 + 45, PosicionY);

            if (conLeyenda)
                e.Graphics.DrawString("Teléfono: " + datos.Rows[0]["Teléfono"].ToString(), fuente, cuadro, Margen1 + 500, PosicionY);
            else
                e.Graphics.DrawString(datos.Rows[0]["Teléfono"].ToString(), fuente, cuadro, Margen1 + 540, PosicionY);

            PosicionY += altoLetra * 1.4f;

            if (conLeyenda)
                e.Graphics.DrawString("Giro: " + datos.Rows[0]["Giro Cliente"].ToString(), fuente, cuadro, Margen1, PosicionY);
            else
                e.Graphics.DrawString(datos.Rows[0]["Giro Cliente"].ToString(), fuente, cuadro, Margen1 + 20, PosicionY);

            if (conLeyenda)
                e.Graphics.DrawString("Condiciones de Venta: " + datos.Rows[0]["Condiciones Venta"].ToString(), fuente, cuadro, Margen1 + 500, PosicionY);
            else
                e.Graphics.DrawString(datos.Rows[0]["Condiciones Venta"].ToString(), fuente, cuadro, Margen1 + 620, PosicionY);
            PosicionY += altoLetra * 1.5f;

            if (conLeyenda)
                e.Graphics.DrawString("Orden de Compra N°: " + datos.Rows[0]["Orden Compra"].ToString(), fuente, cuadro, Margen1, PosicionY);//Datos de la Operación
            else
                e.Graphics.DrawString(datos.Rows[0]["Orden Compra"].ToString(), fuente, cuadro, Margen1 + 620, PosicionY);

			//Detalle de Trabajos
            PosicionY = 426.5f + ajusteVertical;
            // Column starts are fixed to the form. Unlike the quotation, items are left-aligned
            // and no lines or boxes are drawn.
            int Columna1Inicio = Margen1 + 20, //CANTIDAD
            Columna2Inicio = Margen1 + 80, //DETALLE
            Columna3Inicio = Margen1 + 530, //P.UNITARIO
            Columna4Inicio = Margen1 + 640; //TOTAL

			int j = 0;

			//ciclo para imprimir las filas que se necesiten
			while(j<30 && i<cantidad_registros)
			{
				e.Graphics.DrawString(datos.Rows[i]["Cantidad"].ToString(),fuenteChica,cuadro,Columna1Inicio,PosicionY);
				e.Graphics.DrawString(datos.Rows[i]["Descripción"].ToString(),fuenteChica,cuadro,Columna2Inicio,PosicionY);
                // The net price is rounded to two decimals before formatting. Parse uses the
                // current culture and throws on empty or non-numeric text.
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(decimal.Round(decimal.Parse(datos.Rows[i]["Precio Neto"].ToString()), 2).ToString()), fuenteChica, cuadro, Columna3Inicio, PosicionY);
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[i]["Total Unitario"].ToString()), fuenteChica, cuadro, Columna4Inicio, PosicionY);
				i++;
				j++;
				// Each size-9 row takes 1.509114 * 9 + 1.5 = 15.08 units.
				PosicionY += altoSansSerif*fuenteChica.Size+1.5f;
            }//fin de while -> j
            //Fin Detalle de Trabajos

            //Parte Final de la página
            j = 0;
            PosicionY += altoLetra;

            // An observation is printed only when non-empty. It wraps in a 450 x 4-line area one
            // line below the last item row.
            if (!datos.Rows[0]["Observación"].ToString().Equals(""))
                e.Graphics.DrawString("Observación: " + datos.Rows[0]["Observación"].ToString(), fuente, cuadro, getRectangleF(Columna2Inicio, PosicionY, 450, altoLetra * 4));

            // Totals go at a fixed height of 925 plus the offset on every page.
            PosicionY = 925 + ajusteVertical;
            bool Exenta = false;
            // If the value does not parse as a boolean, Exenta stays false and the invoice is
            // treated as taxed.
            bool.TryParse(datos.Rows[0]["Exenta"].ToString(), out Exenta);

            stringFormat.Alignment = StringAlignment.Far;
            // Exempt invoices skip the net line, so the exempt total moves up into its place.
            if (!Exenta)
            {
                if (conLeyenda)
                    e.Graphics.DrawString("TOTAL NETO: ", fuente, cuadro, Columna3Inicio, PosicionY);
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Neto"].ToString()), fuente, cuadro, Columna4Inicio, PosicionY);
                PosicionY += altoLetra + 5;
            }

            // This label is printed even when conLeyenda is false.
            e.Graphics.DrawString("TOTAL EXENTO:", fuente, cuadro, Columna3Inicio, PosicionY);
            string exento = new Util.S_Convertir().ToMoneda(datos.Rows[0]["Total Exento"].ToString());
            // An empty formatted amount prints as 0, so the field is never blank.
            if (exento == string.Empty)
                exento = "0";
            e.Graphics.DrawString(exento, fuente, cuadro, Columna4Inicio, PosicionY);
            PosicionY += altoLetra + 5;

            if (!Exenta)
            {
                if (conLeyenda)
                    e.Graphics.DrawString("I.V.A. 19%: ", fuente, cuadro, Columna3Inicio, PosicionY);
                else
                    e.Graphics.DrawString("19%", fuente, cuadro, Columna3Inicio + 20, PosicionY);
                e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Iva"].ToString()), fuente, cuadro, Columna4Inicio, PosicionY);
            }
            // Advances even for exempt invoices, leaving the tax line blank so the total keeps its
            // position on the form.
            PosicionY += altoLetra + 5;

            if (conLeyenda)
                e.Graphics.DrawString("TOTAL: ", fuente, cuadro, Columna3Inicio, PosicionY);
            e.Graphics.DrawString(new Util.S_Convertir().ToMoneda(datos.Rows[0]["Total"].ToString()), fuente, cuadro, Columna4Inicio, PosicionY);
            //Fin Parte Final		
            #endregion

            #region Validaciones de Páginas
            if(nro_hoja < (cantidad_registros/30F) && (printDoc.PrinterSettings.PrintRange != System.Drawing.Printing.PrintRange.SomePages || nro_hoja < printDoc.PrinterSettings.ToPage)) 
                {
                    e.HasMorePages = true;
                    nro_hoja++;
                }
                else
                    e.HasMorePages = false;
                #endregion
            }

        /// <summary>
        /// Wraps four floats into a RectangleF, used for the wrapped observation area.
        /// </summary>
        private RectangleF getRectangleF(float PosicionH, float PosicionV, float Ancho, float Alto)
        {
            RectangleF r = new RectangleF(PosicionH, PosicionV, Ancho, Alto);
            return r;
        }
        #endregion
    }
}
