// Stand-in for the SII (Servicio de Impuestos Internos) web services, for running the program on this
// machine. HTTP on 127.0.0.1:8088 (SII_PUERTO): CrSeed.jws / GetTokenFromSeed.jws (SOAP), DTEUpload
// (multipart, answers RECEPCIONDTE; an EnvioDTE or a book: LibroCompraVenta, LibroGuia), RTCAnotEnvio.cgi (an AEC for the cession registry, answers RECEPCIONAEC), and GET /caf?rut=&tipo=&desde=&hasta=[&razon=] handing out a CAF
// signed with the stand-in's own key. After an accepted upload it mails the RESULTADO_ENVIO, as SII
// does, to sistema@empresa.example by SMTP on 127.0.0.1:2525 (skipped if nothing listens).
// State under ${VENTAS_RUN:-/tmp/ventas-run}/sii/: clave_sii.pem, contador.txt, recibidos/.
using System.Globalization;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

class Sii
{
    const string NsSii = "http://www.sii.cl/SiiDte";
    static readonly Encoding Latin1 = Encoding.Latin1;
    static string dir, recibidos;
    static RSA claveSii;
    static readonly object candado = new object();
    static readonly Dictionary<string, DateTime> semillas = new();
    static readonly Dictionary<string, DateTime> tokens = new();
    static readonly Random azar = new();

    static void Main()
    {
        string run = Environment.GetEnvironmentVariable("VENTAS_RUN") ?? "/tmp/ventas-run";
        dir = Path.Combine(run, "sii");
        recibidos = Path.Combine(dir, "recibidos");
        Directory.CreateDirectory(recibidos);
        string pem = Path.Combine(dir, "clave_sii.pem");
        claveSii = RSA.Create();
        if (File.Exists(pem)) claveSii.ImportFromPem(File.ReadAllText(pem));
        else { claveSii = RSA.Create(1024); File.WriteAllText(pem, claveSii.ExportRSAPrivateKeyPem()); }

        string puerto = Environment.GetEnvironmentVariable("SII_PUERTO") ?? "8088";
        HttpListener http = new HttpListener();
        http.Prefixes.Add("http://127.0.0.1:" + puerto + "/");
        http.Start();
        Log("SII stand-in en http://127.0.0.1:" + puerto + "/");
        while (true)
        {
            HttpListenerContext ctx = http.GetContext();
            Task.Run(() => Atender(ctx));
        }
    }

    static void Log(string s) => Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ") + s);

    static void Atender(HttpListenerContext ctx)
    {
        string ruta = ctx.Request.Url.AbsolutePath, tipo = "text/xml; charset=ISO-8859-1", resp;
        int codigo = 200;
        try
        {
            byte[] cuerpo;
            using (MemoryStream ms = new MemoryStream()) { ctx.Request.InputStream.CopyTo(ms); cuerpo = ms.ToArray(); }
            Log(ctx.Request.HttpMethod + " " + ctx.Request.Url.PathAndQuery + " (" + cuerpo.Length + " bytes)");
            if (ruta.EndsWith("/CrSeed.jws")) resp = Soap("getSeed", Semilla());
            else if (ruta.EndsWith("/GetTokenFromSeed.jws")) resp = Soap("getToken", Token(Encoding.UTF8.GetString(cuerpo)));
            else if (ruta.EndsWith("/DTEUpload")) resp = Upload(ctx.Request, cuerpo, false);
            else if (ruta.EndsWith("/RTCAnotEnvio.cgi")) resp = Upload(ctx.Request, cuerpo, true).Replace("RECEPCIONDTE>", "RECEPCIONAEC>");
            else if (ruta == "/caf") resp = Caf(ctx.Request.QueryString);
            else { codigo = 404; resp = "<ERROR>No existe " + WebUtility.HtmlEncode(ruta) + "</ERROR>"; }
        }
        catch (Exception ex)
        {
            Log("error: " + ex);
            codigo = 500; resp = "<ERROR>" + WebUtility.HtmlEncode(ex.Message) + "</ERROR>";
        }
        byte[] datos = Latin1.GetBytes(resp);
        ctx.Response.StatusCode = codigo;
        ctx.Response.ContentType = tipo;
        ctx.Response.ContentLength64 = datos.Length;
        ctx.Response.OutputStream.Write(datos, 0, datos.Length);
        ctx.Response.Close();
    }

    // ---------- semilla y token ----------

    static string Respuesta(string cuerpo, string estado, string glosa) =>
        "<?xml version=\"1.0\" encoding=\"UTF-8\"?><SII:RESPUESTA xmlns:SII=\"http://www.sii.cl/XMLSchema\"><SII:RESP_BODY>" + cuerpo +
        "</SII:RESP_BODY><SII:RESP_HDR><ESTADO>" + estado + "</ESTADO>" + (glosa == null ? "" : "<GLOSA>" + WebUtility.HtmlEncode(glosa) + "</GLOSA>") +
        "</SII:RESP_HDR></SII:RESPUESTA>";

    static string Soap(string operacion, string retorno) =>
        "<?xml version=\"1.0\" encoding=\"UTF-8\"?><soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Body>" +
        "<ns1:" + operacion + "Response xmlns:ns1=\"http://DefaultNamespace\"><" + operacion + "Return>" + WebUtility.HtmlEncode(retorno) +
        "</" + operacion + "Return></ns1:" + operacion + "Response></soapenv:Body></soapenv:Envelope>";

    static string Semilla()
    {
        string s;
        lock (candado) { s = azar.NextInt64(100000000000, 999999999999).ToString(); semillas[s] = DateTime.Now; }
        return Respuesta("<SEMILLA>" + s + "</SEMILLA>", "00", null);
    }

    static string Token(string soap)
    {
        XmlDocument sobre = new XmlDocument();
        sobre.LoadXml(soap);
        XmlNode psz = sobre.SelectSingleNode("//*[local-name()='pszXml']");
        if (psz == null) return Respuesta("", "-07", "Falta pszXml");
        XmlDocument pedido = new XmlDocument { PreserveWhitespace = true };
        pedido.LoadXml(psz.InnerText);
        string semilla = pedido.SelectSingleNode("/getToken/item/Semilla")?.InnerText.Trim();
        lock (candado)
        {
            if (semilla == null || !semillas.Remove(semilla, out DateTime t) || DateTime.Now - t > TimeSpan.FromMinutes(5))
                return Respuesta("", "-07", "Semilla invalida o vencida");
        }
        XmlElement firma = FirmaDe(pedido.DocumentElement);
        string error = firma == null ? "Falta la firma" : VerificarXml(pedido, firma, "");
        if (error != null) return Respuesta("", "08", "Error de firma: " + error);
        string token = "";
        const string letras = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
        lock (candado) { for (int i = 0; i < 13; i++) token += letras[azar.Next(letras.Length)]; tokens[token] = DateTime.Now; }
        return Respuesta("<TOKEN>" + token + "</TOKEN>", "00", "Token Creado");
    }

    // ---------- firmas ----------

    static XmlElement FirmaDe(XmlElement padre)
    {
        foreach (XmlNode n in padre.ChildNodes)
            if (n is XmlElement e && e.LocalName == "Signature" && e.NamespaceURI == SignedXml.XmlDsigNamespaceUrl) return e;
        return null;
    }

    /// <summary>Verifica una firma XMLDSig RSA-SHA1 que referencia uri; devuelve null o el error.</summary>
    static string VerificarXml(XmlDocument doc, XmlElement firma, string uri)
    {
        try
        {
            SignedXml sx = new SignedXml(doc);
            sx.LoadXml(firma);
            if (sx.SignedInfo.References.Count != 1 || ((Reference)sx.SignedInfo.References[0]).Uri != uri)
                return "la firma no referencia " + (uri == "" ? "el documento" : uri);
            X509Certificate2 cert = null;
            foreach (KeyInfoClause c in sx.KeyInfo)
                if (c is KeyInfoX509Data x && x.Certificates.Count > 0) cert = (X509Certificate2)x.Certificates[0];
            if (cert == null) return "la firma no trae el certificado";
            return sx.CheckSignature(cert, true) ? null : "firma o digest no coinciden";
        }
        catch (Exception ex) { return ex.Message; }
    }

    static string Aplanar(XmlElement e)
    {
        StringBuilder sb = new StringBuilder("<" + e.LocalName);
        foreach (XmlAttribute a in e.Attributes)
            if (a.Name != "xmlns" && a.Prefix != "xmlns") sb.Append(' ').Append(a.LocalName).Append("=\"").Append(Escapar(a.Value)).Append('"');
        sb.Append('>');
        foreach (XmlNode h in e.ChildNodes)
            if (h is XmlElement he) sb.Append(Aplanar(he));
            else if (h.NodeType == XmlNodeType.Text || h.NodeType == XmlNodeType.CDATA) sb.Append(Escapar(h.Value));
        return sb.Append("</").Append(e.LocalName).Append('>').ToString();
    }

    static string Escapar(string s) => s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");

    // ---------- CAF ----------

    static string Caf(System.Collections.Specialized.NameValueCollection q)
    {
        string rut = q["rut"]?.Replace(".", "").ToUpperInvariant();
        if (string.IsNullOrEmpty(rut) || !int.TryParse(q["tipo"], out int tipo) || !long.TryParse(q["desde"], out long desde)
            || !long.TryParse(q["hasta"], out long hasta) || desde < 1 || hasta < desde)
            throw new Exception("Uso: /caf?rut=12345678-9&tipo=33&desde=1&hasta=100[&razon=...]");
        if (!rut.Contains('-')) rut = rut[..^1] + "-" + rut[^1..];
        string razon = q["razon"] ?? "EMPRESA";
        if (razon.Length > 40) razon = razon[..40];
        using RSA clave = RSA.Create(512);
        RSAParameters p = clave.ExportParameters(false);
        XmlDocument doc = new XmlDocument();
        XmlElement aut = doc.CreateElement("AUTORIZACION");
        doc.AppendChild(aut);
        XmlElement caf = Hijo(aut, "CAF", null);
        caf.SetAttribute("version", "1.0");
        XmlElement da = Hijo(caf, "DA", null);
        Hijo(da, "RE", rut); Hijo(da, "RS", razon); Hijo(da, "TD", tipo.ToString());
        XmlElement rng = Hijo(da, "RNG", null); Hijo(rng, "D", desde.ToString()); Hijo(rng, "H", hasta.ToString());
        Hijo(da, "FA", DateTime.Today.ToString("yyyy-MM-dd"));
        XmlElement pk = Hijo(da, "RSAPK", null); Hijo(pk, "M", Convert.ToBase64String(p.Modulus)); Hijo(pk, "E", Convert.ToBase64String(p.Exponent));
        Hijo(da, "IDK", "100");
        XmlElement frma = Hijo(caf, "FRMA", Convert.ToBase64String(claveSii.SignData(Latin1.GetBytes(Aplanar(da)), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1)));
        frma.SetAttribute("algoritmo", "SHA1withRSA");
        Hijo(aut, "RSASK", clave.ExportRSAPrivateKeyPem());
        Hijo(aut, "RSAPUBK", clave.ExportSubjectPublicKeyInfoPem());
        Log("CAF entregado: " + rut + " tipo " + tipo + " folios " + desde + "-" + hasta);
        return "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\n" + aut.OuterXml.Replace("><", ">\n<") + "\n";
    }

    static XmlElement Hijo(XmlElement padre, string nombre, string texto)
    {
        XmlElement e = padre.OwnerDocument.CreateElement(nombre, padre.NamespaceURI);
        if (texto != null) e.InnerText = texto;
        return (XmlElement)padre.AppendChild(e);
    }

    // ---------- envío ----------

    static string Recepcion(string rutSender, string rutCompany, string archivo, int status, string trackId, string error) =>
        "<?xml version=\"1.0\"?>\n<RECEPCIONDTE>\n<RUTSENDER>" + rutSender + "</RUTSENDER>\n<RUTCOMPANY>" + rutCompany + "</RUTCOMPANY>\n<FILE>" +
        WebUtility.HtmlEncode(archivo) + "</FILE>\n<TIMESTAMP>" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "</TIMESTAMP>\n<STATUS>" + status + "</STATUS>\n" +
        (trackId != null ? "<TRACKID>" + trackId + "</TRACKID>\n" : "") +
        (error != null ? "<DETAIL>\n<ERROR>" + WebUtility.HtmlEncode(error) + "</ERROR>\n</DETAIL>\n" : "") + "</RECEPCIONDTE>\n";

    static string Upload(HttpListenerRequest req, byte[] cuerpo, bool aec)
    {
        Dictionary<string, string> campos = new(), nombres = new();
        string ct = req.ContentType ?? "";
        int ib = ct.IndexOf("boundary=");
        if (ib >= 0)
        {
            string limite = "--" + ct[(ib + 9)..].Trim('"');
            foreach (string parte in Latin1.GetString(cuerpo).Split(limite))
            {
                int fin = parte.IndexOf("\r\n\r\n");
                if (fin < 0) continue;
                string cab = parte[..fin], val = parte[(fin + 4)..];
                if (val.EndsWith("\r\n")) val = val[..^2];
                var m = System.Text.RegularExpressions.Regex.Match(cab, "name=\"([^\"]*)\"(; filename=\"([^\"]*)\")?");
                if (m.Success) { campos[m.Groups[1].Value] = val; nombres[m.Groups[1].Value] = m.Groups[3].Value; }
            }
        }
        string rutSender = campos.GetValueOrDefault("rutSender", "") + "-" + campos.GetValueOrDefault("dvSender", "");
        string rutCompany = campos.GetValueOrDefault("rutCompany", "") + "-" + campos.GetValueOrDefault("dvCompany", "");
        string nombre = nombres.GetValueOrDefault("archivo", "");

        string token = null;
        foreach (string c in (req.Headers["Cookie"] ?? "").Split(';'))
            if (c.Trim().StartsWith("TOKEN=")) token = c.Trim()[6..];
        lock (candado)
            if (token == null || !tokens.TryGetValue(token, out DateTime t) || DateTime.Now - t > TimeSpan.FromHours(1))
                return Recepcion(rutSender, rutCompany, nombre, 5, null, "No esta autenticado (TOKEN invalido o vencido)");
        if (!campos.TryGetValue("archivo", out string xml) || xml.Length == 0)
            return Recepcion(rutSender, rutCompany, nombre, 2, null, "Falta el archivo");

        XmlDocument doc = new XmlDocument { PreserveWhitespace = true };
        XmlNamespaceManager ns = new XmlNamespaceManager(doc.NameTable);
        ns.AddNamespace("s", NsSii);
        try { doc.LoadXml(xml); }
        catch (Exception ex) { return Recepcion(rutSender, rutCompany, nombre, 7, null, "XML mal formado: " + ex.Message); }
        if (aec) return RecibirAEC(doc, ns, rutCompany, nombre);
        if (doc.DocumentElement.LocalName == "LibroCompraVenta" || doc.DocumentElement.LocalName == "LibroGuia")
            return UploadLibro(doc, ns, rutSender, rutCompany, nombre, xml);
        XmlElement set = (XmlElement)doc.SelectSingleNode("/s:EnvioDTE/s:SetDTE[@ID]", ns);
        XmlNode car = set?.SelectSingleNode("s:Caratula", ns);
        // Only these few elements are checked. The real SII also validates the whole envío against
        // its XML schema and answers status 7 on any schema error.
        if (set == null || car == null || set.SelectNodes("s:DTE", ns).Count == 0)
            return Recepcion(rutSender, rutCompany, nombre, 7, null, "No es un EnvioDTE con SetDTE, Caratula y DTE");
        string rutEmisor = car.SelectSingleNode("s:RutEmisor", ns)?.InnerText, rutEnvia = car.SelectSingleNode("s:RutEnvia", ns)?.InnerText;
        if (rutEmisor != rutCompany || rutEnvia != rutSender)
            return Recepcion(rutSender, rutCompany, nombre, 1, null, "rutCompany/rutSender no coinciden con la caratula (" + rutEmisor + ", " + rutEnvia + ")");
        XmlElement firmaSet = FirmaDe(doc.DocumentElement);
        string error = firmaSet == null ? "El SetDTE no esta firmado" : VerificarXml(doc, firmaSet, "#" + set.GetAttribute("ID"));
        if (error != null)
            return Recepcion(rutSender, rutCompany, nombre, 8, null, "Firma del SetDTE: " + error);

        string track = NuevoTrack();
        string recepcion = Recepcion(rutSender, rutCompany, nombre, 0, track, null);
        File.WriteAllText(Path.Combine(recibidos, track + "_envio.xml"), xml, Latin1);
        File.WriteAllText(Path.Combine(recibidos, track + "_recepcion.xml"), recepcion, Latin1);
        Log("envio recibido, track " + track + " de " + rutCompany);
        DateTime recibido = DateTime.Now;
        Task.Run(() => Revisar(doc, ns, track, rutEmisor, rutEnvia, recibido));
        return recepcion;
    }

    static string NuevoTrack()
    {
        lock (candado)
        {
            string cont = Path.Combine(dir, "contador.txt");
            long n = File.Exists(cont) ? long.Parse(File.ReadAllText(cont).Trim()) + 1 : 1000000001;
            File.WriteAllText(cont, n.ToString());
            return n.ToString();
        }
    }

    /// <summary>
    /// AEC: la carátula es del cedente (rutCompany); se verifican la firma del AEC, la del DTECedido, la de cada
    /// Cesion y la del DTE cedido, y que la cesión identifique a ese DTE.
    /// </summary>
    static string RecibirAEC(XmlDocument doc, XmlNamespaceManager ns, string rutCompany, string nombre)
    {
        XmlElement docAec = (XmlElement)doc.SelectSingleNode("/s:AEC/s:DocumentoAEC[@ID]", ns);
        XmlElement dteCedido = (XmlElement)docAec?.SelectSingleNode("s:Cesiones/s:DTECedido", ns);
        XmlElement docDte = (XmlElement)dteCedido?.SelectSingleNode("s:DocumentoDTECedido[@ID]", ns);
        XmlElement dte = (XmlElement)docDte?.SelectSingleNode("s:DTE", ns);
        XmlElement documento = (XmlElement)dte?.SelectSingleNode("s:Documento[@ID]", ns);
        XmlNodeList cesiones = docAec?.SelectNodes("s:Cesiones/s:Cesion", ns);
        if (documento == null || cesiones.Count == 0)
            return Recepcion("", rutCompany, nombre, 7, null, "No es un AEC con DocumentoAEC, DTECedido con su DTE y Cesion");
        string rutCedente = docAec.SelectSingleNode("s:Caratula/s:RutCedente", ns)?.InnerText;
        if (rutCedente != rutCompany)
            return Recepcion("", rutCompany, nombre, 1, null, "rutCompany no coincide con el RutCedente de la caratula (" + rutCedente + ")");
        var firmas = new List<(XmlElement padre, string id, string que)>
            { (doc.DocumentElement, docAec.GetAttribute("ID"), "AEC"), (dteCedido, docDte.GetAttribute("ID"), "DTECedido"), (dte, documento.GetAttribute("ID"), "DTE cedido") };
        foreach (XmlElement c in cesiones)
        {
            XmlElement dc = (XmlElement)c.SelectSingleNode("s:DocumentoCesion[@ID]", ns);
            if (dc == null) return Recepcion("", rutCompany, nombre, 7, null, "Cesion sin DocumentoCesion");
            firmas.Add((c, dc.GetAttribute("ID"), "Cesion " + dc.SelectSingleNode("s:SeqCesion", ns)?.InnerText));
            string V(XmlNode n, string r) => n.SelectSingleNode(r, ns)?.InnerText;
            string enc = "s:Encabezado/", idDte = "s:IdDTE/";
            if (V(dc, idDte + "s:TipoDTE") != V(documento, enc + "s:IdDoc/s:TipoDTE") || V(dc, idDte + "s:Folio") != V(documento, enc + "s:IdDoc/s:Folio")
                || V(dc, idDte + "s:RUTEmisor") != V(documento, enc + "s:Emisor/s:RUTEmisor") || V(dc, idDte + "s:RUTReceptor") != V(documento, enc + "s:Receptor/s:RUTRecep")
                || V(dc, idDte + "s:MntTotal") != V(documento, enc + "s:Totales/s:MntTotal"))
                return Recepcion("", rutCompany, nombre, 7, null, "La cesion no identifica al DTE cedido (IdDTE)");
        }
        foreach (var (padre, id, que) in firmas)
        {
            XmlElement firma = FirmaDe(padre);
            string error = firma == null ? "sin firma" : VerificarXml(doc, firma, "#" + id);
            if (error != null) return Recepcion("", rutCompany, nombre, 8, null, "Firma del " + que + ": " + error);
        }
        string track = NuevoTrack();
        string recepcion = Recepcion("", rutCompany, nombre, 0, track, null);
        File.WriteAllText(Path.Combine(recibidos, track + "_aec.xml"), doc.OuterXml, Latin1);
        Log("AEC recibido, track " + track + " de " + rutCompany);
        return recepcion;
    }


    // ---------- libros (LibroCompraVenta, LibroGuia) ----------

    /// <summary>Un libro se recibe como un envío: carátula con RutEmisorLibro y RutEnvia, EnvioLibro firmado; track y resultado por correo.</summary>
    static string UploadLibro(XmlDocument doc, XmlNamespaceManager ns, string rutSender, string rutCompany, string nombre, string xml)
    {
        string raiz = doc.DocumentElement.LocalName;
        XmlElement envio = (XmlElement)doc.SelectSingleNode("/s:" + raiz + "/s:EnvioLibro[@ID]", ns);
        XmlNode car = envio?.SelectSingleNode("s:Caratula", ns);
        if (envio == null || car == null)
            return Recepcion(rutSender, rutCompany, nombre, 7, null, "No es un " + raiz + " con EnvioLibro y Caratula");
        string rutEmisor = car.SelectSingleNode("s:RutEmisorLibro", ns)?.InnerText, rutEnvia = car.SelectSingleNode("s:RutEnvia", ns)?.InnerText;
        if (rutEmisor != rutCompany || rutEnvia != rutSender)
            return Recepcion(rutSender, rutCompany, nombre, 1, null, "rutCompany/rutSender no coinciden con la caratula (" + rutEmisor + ", " + rutEnvia + ")");
        XmlElement firma = FirmaDe(doc.DocumentElement);
        string error = firma == null ? "El libro no esta firmado" : VerificarXml(doc, firma, "#" + envio.GetAttribute("ID"));
        if (error != null)
            return Recepcion(rutSender, rutCompany, nombre, 8, null, "Firma del libro: " + error);
        string track = NuevoTrack(), recepcion = Recepcion(rutSender, rutCompany, nombre, 0, track, null);
        File.WriteAllText(Path.Combine(recibidos, track + "_libro.xml"), xml, Latin1);
        File.WriteAllText(Path.Combine(recibidos, track + "_recepcion.xml"), recepcion, Latin1);
        Log(raiz + " recibido, track " + track + " de " + rutCompany);
        DateTime recibido = DateTime.Now;
        Task.Run(() => RevisarLibro(envio, ns, raiz, track, rutEmisor, rutEnvia, recibido));
        return recepcion;
    }

    /// <summary>El libro está cuadrado si los totales del resumen coinciden con la suma de sus detalles (por tipo de documento, o de las guías de venta).</summary>
    static void RevisarLibro(XmlElement envio, XmlNamespaceManager ns, string raiz, string track, string rutEmisor, string rutEnvia, DateTime recibido)
    {
        try
        {
            long N(XmlNode n, string r) => long.TryParse(n?.SelectSingleNode(r, ns)?.InnerText, out long v) ? v : 0;
            var detalles = envio.SelectNodes("s:Detalle", ns).Cast<XmlElement>().ToList();
            var revision = new List<(string tipo, int informados, string error)>();
            if (raiz == "LibroCompraVenta")
                foreach (XmlElement tot in envio.SelectNodes("s:ResumenPeriodo/s:TotalesPeriodo", ns))
                {
                    string tipo = tot.SelectSingleNode("s:TpoDoc", ns)?.InnerText ?? "?";
                    var docs = detalles.Where(d => d.SelectSingleNode("s:TpoDoc", ns)?.InnerText == tipo && d.SelectSingleNode("s:Anulado", ns) == null).ToList();
                    string e = docs.Count != N(tot, "s:TotDoc") ? "TotDoc no coincide con el detalle"
                        : docs.Sum(d => N(d, "s:MntTotal")) != N(tot, "s:TotMntTotal") ? "TotMntTotal no coincide con el detalle"
                        : docs.Sum(d => N(d, "s:MntNeto")) != N(tot, "s:TotMntNeto") ? "TotMntNeto no coincide con el detalle" : null;
                    revision.Add((tipo, docs.Count, e));
                }
            else
            {
                XmlNode res = envio.SelectSingleNode("s:ResumenPeriodo", ns);
                var ventas = detalles.Where(d => d.SelectSingleNode("s:TpoOper", ns)?.InnerText == "1" && d.SelectSingleNode("s:Anulado", ns) == null).ToList();
                string e = ventas.Count != N(res, "s:TotGuiaVenta") || ventas.Sum(d => N(d, "s:MntTotal")) != N(res, "s:TotMntGuiaVta")
                    ? "Los totales de guias de venta no coinciden con el detalle" : null;
                revision.Add(("52", detalles.Count, e));
            }
            bool cuadrado = revision.All(r => r.error == null);
            string estado = cuadrado ? "LOK - Libro Cuadrado" : "LRH - Libro Rechazado";
            StringBuilder est = new StringBuilder(), txt = new StringBuilder();
            foreach (var r in revision)
            {
                est.Append("<SUBTOTAL><TIPODOC>" + r.tipo + "</TIPODOC><INFORMADO>" + r.informados + "</INFORMADO><ACEPTA>" + (r.error == null ? r.informados : 0) +
                    "</ACEPTA><RECHAZO>" + (r.error == null ? 0 : r.informados) + "</RECHAZO><REPARO>0</REPARO></SUBTOTAL>");
                txt.Append("Tipo " + r.tipo + ": informados " + r.informados + (r.error == null ? ", cuadrado" : ", rechazado (" + r.error + ")") + "\r\n");
            }
            string resultado = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\n<RESULTADO_ENVIO><IDENTIFICACION><RUTEMISOR>" + rutEmisor + "</RUTEMISOR><RUTENVIA>" + rutEnvia +
                "</RUTENVIA><TRACKID>" + track + "</TRACKID><TMSTRECEPCION>" + recibido.ToString("yyyy-MM-dd HH:mm:ss") + "</TMSTRECEPCION><ESTADO>" + estado +
                "</ESTADO></IDENTIFICACION><ESTADISTICA>" + est + "</ESTADISTICA></RESULTADO_ENVIO>\n";
            string texto = "Resultado de la revision del libro " + track + " (" + raiz + ")\r\nRut Emisor: " + rutEmisor + "\r\nRut Envia: " + rutEnvia +
                "\r\nRecibido: " + recibido.ToString("yyyy-MM-dd HH:mm:ss") + "\r\nEstado: " + estado + "\r\n" + txt;
            File.WriteAllText(Path.Combine(recibidos, track + "_resultado.xml"), resultado, Latin1);
            Log("libro " + track + " revisado: " + estado);
            Correo(track, rutEmisor, resultado, texto);
        }
        catch (Exception ex) { Log("error al revisar el libro " + track + ": " + ex); }
    }

    /// <summary>Revisa cada DTE (firma, timbre, folio, montos), guarda el RESULTADO_ENVIO y lo envía por correo.</summary>
    static void Revisar(XmlDocument doc, XmlNamespaceManager ns, string track, string rutEmisor, string rutEnvia, DateTime recibido)
    {
        try
        {
            var subtotales = new SortedDictionary<string, int[]>(); // informado, acepta, rechazo, reparo
            StringBuilder revision = new StringBuilder(), texto = new StringBuilder();
            foreach (XmlElement d in doc.SelectNodes("/s:EnvioDTE/s:SetDTE/s:DTE", ns))
            {
                string tipo = d.SelectSingleNode("s:Documento/s:Encabezado/s:IdDoc/s:TipoDTE", ns)?.InnerText ?? "?";
                string folio = d.SelectSingleNode("s:Documento/s:Encabezado/s:IdDoc/s:Folio", ns)?.InnerText ?? "?";
                string rechazo = RevisarDTE(doc, d, ns, rutEmisor), reparo = rechazo == null ? RevisarMontos(d, ns) : null;
                if (!subtotales.ContainsKey(tipo)) subtotales[tipo] = new int[4];
                int[] st = subtotales[tipo];
                st[0]++;
                st[rechazo != null ? 2 : reparo != null ? 3 : 1]++;
                if (rechazo != null || reparo != null)
                {
                    string estado = rechazo != null ? "RCH - DTE Rechazado" : "RPR - Aceptado con Reparos";
                    revision.Append("<REVISIONDTE><FOLIO>" + folio + "</FOLIO><TIPODTE>" + tipo + "</TIPODTE><ESTADO>" + estado + "</ESTADO><DETALLE>" +
                        WebUtility.HtmlEncode(rechazo ?? reparo) + "</DETALLE></REVISIONDTE>");
                    texto.Append("Tipo " + tipo + " folio " + folio + ": " + estado + " (" + (rechazo ?? reparo) + ")\r\n");
                }
                else texto.Append("Tipo " + tipo + " folio " + folio + ": Aceptado\r\n");
            }
            StringBuilder est = new StringBuilder(), resumen = new StringBuilder();
            foreach (var st in subtotales)
            {
                est.Append("<SUBTOTAL><TIPODOC>" + st.Key + "</TIPODOC><INFORMADO>" + st.Value[0] + "</INFORMADO><ACEPTA>" + st.Value[1] +
                    "</ACEPTA><RECHAZO>" + st.Value[2] + "</RECHAZO><REPARO>" + st.Value[3] + "</REPARO></SUBTOTAL>");
                resumen.Append("Tipo " + st.Key + ": informados " + st.Value[0] + ", aceptados " + st.Value[1] + ", rechazados " + st.Value[2] + ", reparos " + st.Value[3] + "\r\n");
            }
            string resultado = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\"?>\n<RESULTADO_ENVIO><IDENTIFICACION><RUTEMISOR>" + rutEmisor + "</RUTEMISOR><RUTENVIA>" + rutEnvia +
                "</RUTENVIA><TRACKID>" + track + "</TRACKID><TMSTRECEPCION>" + recibido.ToString("yyyy-MM-dd HH:mm:ss") + "</TMSTRECEPCION><ESTADO>EPR - Envio Procesado</ESTADO></IDENTIFICACION><ESTADISTICA>" +
                est + "</ESTADISTICA>" + (revision.Length > 0 ? "<REVISIONENVIO>" + revision + "</REVISIONENVIO>" : "") + "</RESULTADO_ENVIO>\n";
            string txt = "Resultado de la revision del envio " + track + "\r\nRut Emisor: " + rutEmisor + "\r\nRut Envia: " + rutEnvia +
                "\r\nRecibido: " + recibido.ToString("yyyy-MM-dd HH:mm:ss") + "\r\nEstado: EPR - Envio Procesado\r\n" + resumen + texto;
            File.WriteAllText(Path.Combine(recibidos, track + "_resultado.xml"), resultado, Latin1);
            Log("envio " + track + " revisado:\n" + resumen + texto);
            Correo(track, rutEmisor, resultado, txt);
        }
        catch (Exception ex) { Log("error al revisar " + track + ": " + ex); }
    }

    /// <summary>Firma del DTE y timbre (CAF del SII, FRMT con la clave del CAF, datos del DD y rango de folios).</summary>
    static string RevisarDTE(XmlDocument doc, XmlElement d, XmlNamespaceManager ns, string rutEmisor)
    {
        XmlElement documento = (XmlElement)d.SelectSingleNode("s:Documento[@ID]", ns);
        if (documento == null) return "DTE sin Documento";
        XmlElement firma = FirmaDe(d);
        string error = firma == null ? "DTE sin firma" : VerificarXml(doc, firma, "#" + documento.GetAttribute("ID"));
        if (error != null) return "Firma del DTE: " + error;
        XmlElement dd = (XmlElement)documento.SelectSingleNode("s:TED/s:DD", ns), da = (XmlElement)dd?.SelectSingleNode("s:CAF/s:DA", ns);
        string frmt = documento.SelectSingleNode("s:TED/s:FRMT", ns)?.InnerText, frma = dd?.SelectSingleNode("s:CAF/s:FRMA", ns)?.InnerText;
        if (dd == null || da == null || frmt == null || frma == null) return "Timbre (TED) incompleto";
        try
        {
            if (!claveSii.VerifyData(Latin1.GetBytes(Aplanar(da)), Convert.FromBase64String(frma), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1))
                return "CAF no autorizado por el SII";
            using RSA cafPub = RSA.Create();
            cafPub.ImportParameters(new RSAParameters
            {
                Modulus = Convert.FromBase64String(da.SelectSingleNode("s:RSAPK/s:M", ns).InnerText),
                Exponent = Convert.FromBase64String(da.SelectSingleNode("s:RSAPK/s:E", ns).InnerText)
            });
            if (!cafPub.VerifyData(Latin1.GetBytes(Aplanar(dd)), Convert.FromBase64String(frmt), HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1))
                return "Firma del timbre (FRMT) no valida";
        }
        catch (Exception ex) { return "Timbre no valido: " + ex.Message; }
        string V(XmlNode n, string r) => n.SelectSingleNode(r, ns)?.InnerText;
        string idDoc = "s:Encabezado/s:IdDoc/";
        if (V(dd, "s:RE") != rutEmisor || V(da, "s:RE") != rutEmisor || V(dd, "s:TD") != V(documento, idDoc + "s:TipoDTE") || V(da, "s:TD") != V(dd, "s:TD")
            || V(dd, "s:F") != V(documento, idDoc + "s:Folio") || V(dd, "s:FE") != V(documento, idDoc + "s:FchEmis")
            || V(dd, "s:RR") != V(documento, "s:Encabezado/s:Receptor/s:RUTRecep") || V(dd, "s:MNT") != V(documento, "s:Encabezado/s:Totales/s:MntTotal"))
            return "Los datos del timbre no coinciden con el documento";
        long folio = long.Parse(V(dd, "s:F"));
        if (folio < long.Parse(V(da, "s:RNG/s:D")) || folio > long.Parse(V(da, "s:RNG/s:H")))
            return "Folio " + folio + " fuera del rango autorizado";
        return null;
    }

    /// <summary>Reparos: totales que no cuadran.</summary>
    static string RevisarMontos(XmlElement d, XmlNamespaceManager ns)
    {
        long M(string e) => long.TryParse(d.SelectSingleNode("s:Documento/s:Encabezado/s:Totales/s:" + e, ns)?.InnerText, out long v) ? v : 0;
        if (M("MntNeto") + M("MntExe") + M("IVA") != M("MntTotal"))
            return "MntTotal no corresponde a MntNeto + MntExe + IVA";
        string tasa = d.SelectSingleNode("s:Documento/s:Encabezado/s:Totales/s:TasaIVA", ns)?.InnerText;
        if (tasa != null && Math.Abs(Math.Round(M("MntNeto") * decimal.Parse(tasa, CultureInfo.InvariantCulture) / 100, MidpointRounding.AwayFromZero) - M("IVA")) > 1)
            return "IVA no corresponde a MntNeto por TasaIVA";
        return null;
    }

    static void Correo(string track, string rutEmisor, string resultado, string txt)
    {
        string servidor = Environment.GetEnvironmentVariable("SII_SMTP") ?? "127.0.0.1:2525";
        // Results always go to this fixed address. The real SII mails the RESULTADO_ENVIO to the
        // address the company has registered with it.
        const string destino = "sistema@empresa.example";
        try
        {
            using SmtpClient smtp = new SmtpClient(servidor.Split(':')[0], int.Parse(servidor.Split(':')[1]));
            using MailMessage m = new MailMessage(new MailAddress("siiresponde@sii.cl", "SII - Servicio de Impuestos Internos"), new MailAddress(destino));
            m.Subject = "Resultado de Revision Envio " + track + " - " + rutEmisor;
            m.Body = "Se adjunta el resultado de la revision del envio de documentos tributarios electronicos con Track ID " + track +
                " del contribuyente " + rutEmisor + ".\r\n\r\n" + txt;
            foreach (var (contenido, ext, tipo) in new[] { (resultado, ".xml", "text/xml"), (txt, ".txt", "text/plain") })
            {
                Attachment a = new Attachment(new MemoryStream(Latin1.GetBytes(contenido)), "RESULTADO_ENVIO_" + track + ext, tipo);
                a.ContentDisposition.FileName = "RESULTADO_ENVIO_" + track + ext;
                m.Attachments.Add(a);
            }
            smtp.Send(m);
            Log("resultado " + track + " enviado a " + destino);
        }
        catch (Exception ex) { Log("correo del resultado " + track + " no enviado: " + ex.Message); }
    }
}
