using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Globalization;
using Util;

namespace Ventas {
    internal static class Program {
        const int kSplashUpdateInterval_ms = 200; //!< amount of time to update splash text
        const int kMinAmountOfSplashTime_ms = 2000; //!< amount of time to show splash screen

        private static SplashForm splash = null; //!< splash form object

        /// <summary>
        /// This runs on its own thread and blocks in the splash form's message loop until that form
        /// closes.
        /// </summary>
        public static void StartSplash() {
            splash = new SplashForm(kSplashUpdateInterval_ms);
            Application.Run(splash);
        }

        public static void CloseSplash() {
            if (splash == null) return;

            // The form belongs to the splash thread, so closing it must be marshalled there
            // through Invoke.
            splash.Invoke(new EventHandler(splash.KillMe));

            splash.Dispose();
            splash = null;
        }

        [STAThread]
        static void Main() {
            //set first day in week to Monday, instead of Sunday.
            RegistryKey rksetting = Registry.CurrentUser.OpenSubKey(@"Control Panel\International", true);
            // A value of "0" makes Monday the first day of the week. The change is written to the
            // current user's settings and stays after the application exits.
            string day = (string)rksetting.GetValue("iFirstDayOfWeek");
            if (day.Equals("0") == false)
                rksetting.SetValue("iFirstDayOfWeek", "0");

            // allow insecure hash algorithms for XML and PKCS signatures
            AppContext.SetSwitch("Switch.System.Security.Cryptography.Xml.UseInsecureHashAlgorithms", true);
            AppContext.SetSwitch("Switch.System.Security.Cryptography.Pkcs.UseInsecureHashAlgorithms", true);
            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Both cultures are set before any form is created, so every control formats with the
            // es-CL conventions.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-CL", false);
            Thread.CurrentThread.CurrentCulture = new CultureInfo("es-CL", false);

            if(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator != ".")
                Application.AddMessageFilter(new S_DecimalConverterFilter());

            G_Principal frm_padre = null;
            try {
                // The splash runs on a second thread so the main window can be built meanwhile.
                // The splash then stays up for at least 2000 ms.
                Thread oThread = new Thread(new ThreadStart(StartSplash));
                oThread.IsBackground = true;
                oThread.Start();

                // Wait for the splash screen to load
                Thread.Sleep(1000);

                frm_padre = new G_Principal();

                // Busy-wait, while the splash is not yet created or still up
                while (splash == null || splash.GetUpMilliseconds() < kMinAmountOfSplashTime_ms)
                    // Busy wait...
                    Thread.Sleep(50);

            } catch (Exception ex) {
                // Without a main window the program ends after the message; the splash thread,
                // being a background thread, ends with it.
                new Mensaje(TipoMensaje.INTERNO, "Error al iniciar el Sistema de Ventas", ex, null);
                return;
            }
            Application.Run(frm_padre);
        }
    }
}
