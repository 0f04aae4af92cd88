/*
 * Produces the two signatures the SII requires: an RSA signature over a SHA-1 digest of the stamp
 * text, made with the CAF's PEM private key, and an XMLDSig signature made with an X509
 * certificate. LeerClavePrivadaPEM decodes the PKCS#1 DER by hand, using leerLargo, leerEntero and
 * ajustar with a shared cursor, and builds the RSAParameters that FirmarSHA1withRSA imports.
 * Aplanar produces the flattened text to be signed. FirmarXml and VerificarFirmaXml wrap
 * SignedXml. The ISO-8859-1 encoding declared here is also used by the formatting and upload code,
 * so signed bytes and sent bytes are encoded the same way.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace dte
{
    /// <summary>
    /// Firmas que pide el SII: SHA1withRSA del timbre (TED) con la clave del CAF y firma XMLDSig
    /// (RSA-SHA1, C14N) con el certificado digital.
    /// </summary>
    internal static class Firma
    {
        /// <summary>
        /// Text is turned into bytes with this encoding both when it is signed and when it is sent,
        /// so both steps see the same bytes.
        /// </summary>
        internal static readonly Encoding ISO88591 = Encoding.GetEncoding("ISO-8859-1");

        /// <summary>Lee una clave privada RSA PEM (PKCS#1, "BEGIN RSA PRIVATE KEY") como la del CAF.</summary>
        internal static RSAParameters LeerClavePrivadaPEM(string pem)
        {
            // Keeps only the base64 lines. Armor lines starting with dashes and header lines
            // containing a colon are dropped, and Trim removes the carriage return left behind by
            // splitting on '\n'.
            StringBuilder b64 = new StringBuilder();
            foreach (string linea in pem.Split('\n'))
                if (!linea.StartsWith("-----") && !linea.Contains(":"))
                    b64.Append(linea.Trim());
            byte[] der = Convert.FromBase64String(b64.ToString());
            // pos is the read cursor, passed by reference to leerLargo and leerEntero; each call
            // advances it past what it consumed, so the fields must be read in their DER order.
            int pos = 0;
            // 0x30 is the DER SEQUENCE tag that wraps a PKCS#1 private key.
            if (der[pos++] != 0x30)
                throw new Exception("La clave privada del CAF no es una clave RSA válida.");
            // The sequence length is read only to step past it.
            leerLargo(der, ref pos);
            leerEntero(der, ref pos); // versión
            RSAParameters p = new RSAParameters();
            p.Modulus = leerEntero(der, ref pos);
            p.Exponent = leerEntero(der, ref pos);
            // RSACryptoServiceProvider expects D to be as long as the modulus, and P, Q, DP, DQ
            // and InverseQ to be half that length rounded up. Because leerEntero strips leading
            // zeros, shorter values are padded back. For a 1024-bit key, n is 128 and m is 64.
            int n = p.Modulus.Length, m = (n + 1) / 2;
            p.D = ajustar(leerEntero(der, ref pos), n);
            p.P = ajustar(leerEntero(der, ref pos), m);
            p.Q = ajustar(leerEntero(der, ref pos), m);
            p.DP = ajustar(leerEntero(der, ref pos), m);
            p.DQ = ajustar(leerEntero(der, ref pos), m);
            p.InverseQ = ajustar(leerEntero(der, ref pos), m);
            return p;
        }

        /// <summary>
        /// Reads a DER length. A first byte below 0x80 is the length itself; otherwise its low
        /// seven bits count the big-endian length bytes that follow. For 0x82 0x01 0x0A it reads
        /// two bytes and returns 266.
        /// </summary>
        private static int leerLargo(byte[] der, ref int pos)
        {
            int largo = der[pos++];
            if (largo < 0x80) return largo;
            int bytes = largo & 0x7F;
            largo = 0;
            for (int i = 0; i < bytes; i++) largo = (largo << 8) | der[pos++];
            return largo;
        }

        /// <summary>
        /// Reads a DER INTEGER (tag 0x02) and returns its big-endian magnitude. The cursor moves
        /// past the whole encoded value before any zeros are stripped, so it stays correct even
        /// when the returned array is shorter.
        /// </summary>
        private static byte[] leerEntero(byte[] der, ref int pos)
        {
            if (der[pos++] != 0x02)
                throw new Exception("La clave privada del CAF no es una clave RSA válida.");
            int largo = leerLargo(der, ref pos);
            int inicio = pos;
            pos += largo;
            // Drops the sign padding DER adds before a value whose high bit is set, so 00 C3 5A
            // becomes C3 5A. The loop stops at one byte, so a zero value keeps a single 0x00.
            while (largo > 1 && der[inicio] == 0) { inicio++; largo--; }
            byte[] valor = new byte[largo];
            Buffer.BlockCopy(der, inicio, valor, 0, largo);
            return valor;
        }

        /// <summary>
        /// Left-pads with zeros to the requested length, keeping the big-endian value. Arrays
        /// already that long or longer come back unchanged. For [05] and length 3 the result is 00
        /// 00 05.
        /// </summary>
        private static byte[] ajustar(byte[] valor, int largo)
        {
            if (valor.Length >= largo) return valor;
            byte[] r = new byte[largo];
            Buffer.BlockCopy(valor, 0, r, largo - valor.Length, valor.Length);
            return r;
        }

        /// <summary>
        /// Signs the ISO-8859-1 bytes of texto with RSA PKCS#1 v1.5 over SHA-1 and returns the
        /// signature as base64. A character outside that encoding is replaced before hashing, so
        /// the verifier must rebuild the same bytes.
        /// </summary>
        internal static string FirmarSHA1withRSA(string texto, RSAParameters clave)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(clave);
                return Convert.ToBase64String(rsa.SignData(ISO88591.GetBytes(texto), new SHA1CryptoServiceProvider()));
            }
        }

        /// <summary>
        /// Texto de un nodo como lo aplana el SII para el timbre: sin espacios entre etiquetas, sin
        /// declaraciones de espacio de nombres y con los caracteres especiales como entidades.
        /// </summary>
        internal static string Aplanar(XmlElement e)
        {
            // Builds the markup by hand rather than using OuterXml. Prefixes are dropped through
            // LocalName, xmlns attributes are skipped, and whitespace, comment and
            // processing-instruction nodes are not emitted. For example, <TED version="1.0">
            // <DD>A&B</DD></TED> becomes <TED version="1.0"><DD>A&amp;B</DD></TED>.
            StringBuilder sb = new StringBuilder();
            sb.Append('<').Append(e.LocalName);
            foreach (XmlAttribute a in e.Attributes)
                if (a.Name != "xmlns" && a.Prefix != "xmlns")
                    sb.Append(' ').Append(a.LocalName).Append("=\"").Append(escapar(a.Value)).Append('"');
            sb.Append('>');
            foreach (XmlNode hijo in e.ChildNodes)
            {
                // Child elements are flattened recursively, so the same rules apply at every
                // depth.
                if (hijo is XmlElement)
                    sb.Append(Aplanar((XmlElement)hijo));
                else if (hijo.NodeType == XmlNodeType.Text || hijo.NodeType == XmlNodeType.CDATA)
                    sb.Append(escapar(hijo.Value));
            }
            return sb.Append("</").Append(e.LocalName).Append('>').ToString();
        }

        private static string escapar(string s)
        {
            // The ampersand must be replaced first. Otherwise the ampersands introduced by the
            // later entities would be escaped again, turning < into &amp;lt;.
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
        }

        /// <summary>
        /// Firma XMLDSig del elemento cuyo ID es referencia (o del documento completo, firma
        /// envuelta, si referencia es vacía). Devuelve el elemento Signature, que el llamador ubica.
        /// </summary>
        internal static XmlElement FirmarXml(XmlDocument doc, string referencia, X509Certificate2 certificado)
        {
            if (certificado == null)
                throw new Exception("Debe indicar el certificado digital para firmar.");
            // GetRSAPrivateKey gives null when the certificate carries no RSA private key.
            RSA clave = certificado.GetRSAPrivateKey();
            if (clave == null)
                throw new Exception("El certificado digital no tiene clave privada.");
            SignedXml firmado = new SignedXml(doc);
            firmado.SigningKey = clave;
            firmado.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigC14NTransformUrl;
            firmado.SignedInfo.SignatureMethod = SignedXml.XmlDsigRSASHA1Url;
            // An empty URI signs the whole document and needs the enveloped-signature transform,
            // so the Signature appended later inside the document is left out of the digest. A
            // non-empty reference selects the element whose ID attribute matches.
            Reference r = new Reference(referencia == string.Empty ? "" : "#" + referencia);
            r.DigestMethod = SignedXml.XmlDsigSHA1Url;
            if (referencia == string.Empty)
                r.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            firmado.AddReference(r);
            // KeyInfo carries both the RSA public key values and the certificate;
            // VerificarFirmaXml later looks for the certificate.
            KeyInfo ki = new KeyInfo();
            ki.AddClause(new RSAKeyValue(clave));
            ki.AddClause(new KeyInfoX509Data(certificado));
            firmado.KeyInfo = ki;
            firmado.ComputeSignature();
            // GetXml returns the Signature built outside doc, so it is imported first. The caller
            // appends it, inside the root when the reference is empty.
            return (XmlElement)doc.ImportNode(firmado.GetXml(), true);
        }

        /// <summary>Verifica una firma XMLDSig con el certificado que trae en su KeyInfo.</summary>
        internal static bool VerificarFirmaXml(XmlDocument doc, XmlElement firma)
        {
            SignedXml firmado = new SignedXml(doc);
            firmado.LoadXml(firma);
            // The first KeyInfo certificate is used with verifySignatureOnly set to true, so only
            // the signature value and digests are checked, not the certificate's chain or
            // validity. Without a certificate, CheckSignature falls back to the key found in
            // KeyInfo.
            foreach (KeyInfoClause c in firmado.KeyInfo)
                if (c is KeyInfoX509Data && ((KeyInfoX509Data)c).Certificates.Count > 0)
                    return firmado.CheckSignature((X509Certificate2)((KeyInfoX509Data)c).Certificates[0], true);
            return firmado.CheckSignature();
        }
    }
}
