using System;
using System.Collections;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Ventas.Tests
{
    /// <summary>Lo que hace el usuario en una ventana de una prueba: escribe, hace clic, elige una opción del menú de guardar.</summary>
    public static class Ventanas
    {
        /// <summary>Clic en un botón, mostrando antes la pestaña que lo tiene.</summary>
        public static void Clic(Form f, string boton)
        {
            Button b = Dialogos.Control<Button>(f, boton);
            if (b.Parent is TabPage)
                ((TabControl)b.Parent.Parent).SelectedTab = (TabPage)b.Parent;
            b.PerformClick();
        }

        /// <summary>Hace clic en la fila de la grilla cuya columna tiene el valor dado.</summary>
        public static void ClicFila(Form f, string grilla, string columna, string valor)
        {
            DataGridView g = Dialogos.Control<DataGridView>(f, grilla);
            int fila = g.Rows.Cast<DataGridViewRow>().Single(r => r.Cells[columna].Value.ToString() == valor).Index;
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(g, new object[] { new DataGridViewCellEventArgs(0, fila) });
        }

        /// <summary>Llena Archivo > Conectar... con el servidor y la base de las pruebas y conecta.</summary>
        public static void Conectar(Form g, string usuario, string clave)
        {
            g.Show();
            Escribir(g, "textBox_servidor", "localhost", "textBox_baseDatos", "Ventas", "textBox_usuario", usuario, "textBox_contrasena", clave);
            Clic(g, "button_conectar");
        }

        /// <summary>Elige en la lista (ListBox o ComboBox con filas) el elemento cuya columna tiene el valor dado.</summary>
        public static void Elegir(ListControl lista, string columna, string valor)
        {
            int i = 0;
            foreach (DataRowView r in (lista is ListBox ? (IList)((ListBox)lista).Items : ((ComboBox)lista).Items))
            {
                if (r[columna].ToString() == valor)
                    lista.SelectedIndex = i;
                i++;
            }
        }

        /// <summary>Elige la primera fila de la grilla que cumple la condición, como un clic en ella.</summary>
        public static void ElegirFila(DataGridView grilla, Func<DataGridViewRow, bool> fila)
        {
            DataGridViewRow r = grilla.Rows.Cast<DataGridViewRow>().First(fila);
            grilla.CurrentCell = r.Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            r.Selected = true;
        }

        /// <summary>Escribe en cada control el texto que le sigue (control, texto, control, texto...).</summary>
        public static void Escribir(Form f, params string[] controlTexto)
        {
            for (int i = 0; i < controlTexto.Length; i += 2)
                Dialogos.Control<Control>(f, controlTexto[i]).Text = controlTexto[i + 1];
        }

        /// <summary>Campo privado de la ventana (o de otro objeto del programa).</summary>
        public static T Campo<T>(object f, string nombre)
        {
            return (T)f.GetType().GetField(nombre, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
        }

        /// <summary>Tabla de filas iguales con las columnas dadas: las "Fecha ..." con la fecha de hoy, las demás con 1.</summary>
        public static DataTable Tabla(int filas, params string[] columnas)
        {
            DataTable t = new DataTable();
            foreach (string c in columnas)
                t.Columns.Add(c);
            for (int i = 0; i < filas; i++)
                t.Rows.Add(columnas.Select(c => c.StartsWith("Fecha") ? DateTime.Today.ToString() : "1").ToArray());
            return t;
        }

        /// <summary>
        /// Hojas que dibuja un P_* (su printDoc) sin impresora, con los campos que dan sus datos (campo, valor...) y,
        /// si desde no es 0, con el rango de hojas desde-hasta elegido como en el diálogo de impresión.
        /// </summary>
        public static int Hojas(object impresor, int desde, int hasta, params object[] campoValor)
        {
            for (int i = 0; i < campoValor.Length; i += 2)
                impresor.GetType().GetField((string)campoValor[i], BindingFlags.NonPublic | BindingFlags.Instance).SetValue(impresor, campoValor[i + 1]);
            PrintDocument doc = Campo<PrintDocument>(impresor, "printDoc");
            if (desde > 0)
            {
                doc.PrinterSettings.PrintRange = PrintRange.SomePages;
                doc.PrinterSettings.FromPage = desde;
                doc.PrinterSettings.ToPage = hasta;
            }
            PreviewPrintController hojas = new PreviewPrintController();
            doc.PrintController = hojas;
            doc.Print();
            return hojas.GetPreviewPageInfo().Length;
        }

        /// <summary>Llama a un método privado de la ventana (un manejador de evento, por ejemplo).</summary>
        public static void Invocar(Form f, string metodo, params object[] argumentos)
        {
            f.GetType().GetMethod(metodo, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, argumentos);
        }

        /// <summary>Elige la opción del menú de guardar (contextMenuStrip1) con el texto dado.</summary>
        public static void Opcion(Form f, string texto)
        {
            Campo<ContextMenuStrip>(f, "contextMenuStrip1").Items.Cast<ToolStripItem>().Single(i => i.Text == texto).PerformClick();
        }
    }
}
