#!/usr/bin/env python3
# Stand-in for Gmail's SMTP and IMAP servers, for running the program on this machine.
# SMTP on 127.0.0.1:2525: local delivery without authentication (as an MX) and AUTH XOAUTH2 submission.
# IMAP on 127.0.0.1:1143: AUTHENTICATE XOAUTH2, each user sees only the INBOX of its own address
# (SELECT/EXAMINE, SEARCH/UID SEARCH by FROM/SINCE/BEFORE/SUBJECT/BODY, FETCH of whole messages).
# No TLS. Tokens are checked against the sign-in stand-in (/tokeninfo on 127.0.0.1:8090).
# Messages are kept as ${VENTAS_RUN:-/tmp/ventas-run}/mail/<address>/<uid>.eml (mtime = internal date).
import base64, email, email.utils, json, os, re, socketserver, sys, threading, time
import urllib.parse, urllib.request
from datetime import datetime, timezone

RUN = os.environ.get("VENTAS_RUN", "/tmp/ventas-run")
MAIL = os.path.join(RUN, "mail")
SIGNIN = os.environ.get("SIGNIN_URL", "http://127.0.0.1:8090")
lock = threading.Lock()


def log(*a):
    sys.stderr.write(time.strftime("%H:%M:%S ") + " ".join(str(x) for x in a) + "\n")
    sys.stderr.flush()


def carpeta(usuario):
    return os.path.join(MAIL, usuario.strip().lower())


def uids(usuario):
    d = carpeta(usuario)
    if not os.path.isdir(d):
        return []
    return sorted(int(f[:-4]) for f in os.listdir(d) if f.endswith(".eml"))


def entregar(destino, data):
    with lock:
        d = carpeta(destino)
        os.makedirs(d, exist_ok=True)
        u = (max(uids(destino)) if uids(destino) else 0) + 1
        with open(os.path.join(d, "%d.eml" % u), "wb") as f:
            f.write(data)
    log("entregado", destino, "uid", u, len(data), "bytes")


def xoauth2(b64):
    """Returns the user of a valid XOAUTH2 initial response, else None."""
    try:
        partes = dict(p.split("=", 1) for p in base64.b64decode(b64).decode().split("\x01") if "=" in p)
        usuario, token = partes["user"], partes["auth"].split(" ", 1)[1]
        with urllib.request.urlopen(SIGNIN + "/tokeninfo?" + urllib.parse.urlencode({"access_token": token}), timeout=10) as r:
            info = json.load(r)
        if info.get("email") and info["email"].lower() != usuario.lower():
            return None
        return usuario
    except Exception as e:
        log("XOAUTH2 rechazado:", e)
        return None


class Smtp(socketserver.StreamRequestHandler):
    def enviar(self, linea):
        self.wfile.write((linea + "\r\n").encode())

    def handle(self):
        self.enviar("220 127.0.0.1 ESMTP stand-in")
        remitente, destinos = None, []
        while True:
            linea = self.rfile.readline()
            if not linea:
                return
            linea = linea.decode("utf-8", "replace").rstrip("\r\n")
            verbo = linea.split(" ", 1)[0].upper()
            log("SMTP <", linea if verbo != "AUTH" else "AUTH ...")
            if verbo == "EHLO":
                self.enviar("250-127.0.0.1\r\n250-AUTH XOAUTH2\r\n250 8BITMIME")
            elif verbo == "HELO":
                self.enviar("250 127.0.0.1")
            elif verbo == "AUTH":
                p = linea.split()
                if len(p) < 2 or p[1].upper() != "XOAUTH2":
                    self.enviar("504 5.7.4 Unrecognized authentication type")
                    continue
                if len(p) < 3:
                    self.enviar("334 ")
                    p.append(self.rfile.readline().decode().strip())
                if xoauth2(p[2]):
                    self.enviar("235 2.7.0 Accepted")
                else:
                    self.enviar("535 5.7.8 Username and Password not accepted")
            elif verbo == "MAIL":
                m = re.search(r"<([^>]*)>", linea)
                remitente, destinos = (m.group(1) if m else ""), []
                self.enviar("250 2.1.0 OK")
            elif verbo == "RCPT":
                m = re.search(r"<([^>]*)>", linea)
                if remitente is None or not m:
                    self.enviar("503 5.5.1 Bad sequence of commands")
                    continue
                destinos.append(m.group(1))
                self.enviar("250 2.1.5 OK")
            elif verbo == "DATA":
                if not destinos:
                    self.enviar("503 5.5.1 No valid recipients")
                    continue
                self.enviar("354 Go ahead")
                data = bytearray()
                while True:
                    l = self.rfile.readline()
                    if not l or l in (b".\r\n", b".\n"):
                        break
                    data += l[1:] if l.startswith(b".") else l
                for d in destinos:
                    entregar(d, bytes(data))
                remitente, destinos = None, []
                self.enviar("250 2.0.0 OK")
            elif verbo == "RSET":
                remitente, destinos = None, []
                self.enviar("250 2.0.0 OK")
            elif verbo == "NOOP":
                self.enviar("250 2.0.0 OK")
            elif verbo == "QUIT":
                self.enviar("221 2.0.0 Bye")
                return
            else:
                self.enviar("502 5.5.1 Unrecognized command")


CAPACIDADES = "IMAP4rev1 AUTH=XOAUTH2 SASL-IR"
MESES = ["Jan", "Feb", "Mar", "Apr", "May", "Jun", "Jul", "Aug", "Sep", "Oct", "Nov", "Dec"]


def fecha_imap(s):
    d, m, a = s.split("-")
    return datetime(int(a), MESES.index(m.capitalize()) + 1, int(d)).date()


class Imap(socketserver.StreamRequestHandler):
    def enviar(self, data):
        self.wfile.write(data if isinstance(data, bytes) else (data + "\r\n").encode())

    def leer_comando(self):
        """Reads one command line (with its literals) and splits it into tokens; lists stay as text."""
        texto = b""
        while True:
            linea = self.rfile.readline()
            if not linea:
                return None
            linea = linea.rstrip(b"\r\n")
            m = re.search(rb"\{(\d+)\+?\}$", linea)
            if not m:
                texto += linea
                break
            if not linea.endswith(b"+}"):
                self.enviar("+ Ready")
            literal = self.rfile.read(int(m.group(1)))
            texto += linea[:m.start()] + b'"' + literal.replace(b"\\", b"\\\\").replace(b'"', b'\\"') + b'"'
        texto = texto.decode("utf-8", "replace")
        return self.tokens(texto)

    @staticmethod
    def tokens(texto):
        salida = []
        for lista, cita, atomo in re.findall(r'(\([^)]*\))|"((?:[^"\\]|\\.)*)"|([^\s"()]+)', texto):
            if lista:
                salida.append(lista)
            elif atomo:
                salida.append(atomo)
            else:
                salida.append(re.sub(r"\\(.)", r"\1", cita))
        return salida

    def mensajes(self):
        return uids(self.usuario)

    def ruta(self, uid):
        return os.path.join(carpeta(self.usuario), "%d.eml" % uid)

    def buscar(self, criterios):
        resultado = []
        for uid in self.seleccion:
            with open(self.ruta(uid), "rb") as f:
                raw = f.read()
            msg = email.message_from_bytes(raw)
            fecha = datetime.fromtimestamp(os.path.getmtime(self.ruta(uid))).date()
            ok, i = True, 0
            while i < len(criterios):
                c = criterios[i].upper()
                arg = criterios[i + 1] if i + 1 < len(criterios) else ""
                if c in ("ALL", "UNSEEN"):
                    i += 1  # this stand-in never marks messages as seen
                    continue
                if c == "CHARSET":
                    pass
                elif c == "FROM":
                    ok &= arg.lower() in str(msg.get("From", "")).lower()
                elif c == "SUBJECT":
                    ok &= arg.lower() in str(msg.get("Subject", "")).lower()
                elif c in ("BODY", "TEXT"):
                    ok &= arg.lower().encode() in raw.lower()
                elif c == "SINCE":
                    ok &= fecha >= fecha_imap(arg)
                elif c == "BEFORE":
                    ok &= fecha < fecha_imap(arg)
                else:
                    raise ValueError("criterio no soportado: " + c)
                i += 2
            if ok:
                resultado.append(uid)
        return resultado

    def conjunto(self, texto, por_uid):
        """Sequence set -> list of UIDs of the selected mailbox."""
        elegidos = []
        maximo = self.seleccion[-1] if por_uid and self.seleccion else len(self.seleccion)
        for parte in texto.split(","):
            a, _, b = parte.partition(":")
            a = maximo if a == "*" else int(a)
            b = a if not b else (maximo if b == "*" else int(b))
            a, b = min(a, b), max(a, b)
            for n, uid in enumerate(self.seleccion, 1):
                if a <= (uid if por_uid else n) <= b and uid not in elegidos:
                    elegidos.append(uid)
        return elegidos

    def fetch(self, uids_, items):
        items = items.strip("()").upper().split()
        for uid in uids_:
            n = self.seleccion.index(uid) + 1
            partes, literal = ["UID %d" % uid], None
            with open(self.ruta(uid), "rb") as f:
                raw = f.read()
            for it in items:
                if it == "FLAGS":
                    partes.append("FLAGS ()")
                elif it == "INTERNALDATE":
                    d = datetime.fromtimestamp(os.path.getmtime(self.ruta(uid)), timezone.utc)
                    partes.append('INTERNALDATE "%02d-%s-%d %s +0000"' % (d.day, MESES[d.month - 1], d.year, d.strftime("%H:%M:%S")))
                elif it == "RFC822.SIZE":
                    partes.append("RFC822.SIZE %d" % len(raw))
                elif it in ("BODY[]", "BODY.PEEK[]", "RFC822"):
                    literal = ("RFC822" if it == "RFC822" else "BODY[]", raw)
                elif it != "UID":
                    raise ValueError("item no soportado: " + it)
            cabeza = "* %d FETCH (%s" % (n, " ".join(partes))
            if literal:
                self.enviar(("%s %s {%d}\r\n" % (cabeza, literal[0], len(literal[1]))).encode() + literal[1] + b")\r\n")
            else:
                self.enviar(cabeza + ")")

    def handle(self):
        self.usuario, self.seleccion = None, None
        self.enviar("* OK [CAPABILITY %s] stand-in ready" % CAPACIDADES)
        while True:
            t = self.leer_comando()
            if t is None:
                return
            if len(t) < 2:
                self.enviar("* BAD command")
                continue
            tag, cmd, args = t[0], t[1].upper(), t[2:]
            log("IMAP <", tag, cmd, " ".join(args) if cmd != "AUTHENTICATE" else args[:1])
            por_uid = cmd == "UID" and len(args) > 0
            if por_uid:
                cmd, args = "UID " + args[0].upper(), args[1:]
            try:
                if cmd == "CAPABILITY":
                    self.enviar("* CAPABILITY " + CAPACIDADES)
                elif cmd in ("NOOP", "CHECK", "CLOSE", "UNSELECT"):
                    if cmd in ("CLOSE", "UNSELECT"):
                        self.seleccion = None
                elif cmd == "LOGOUT":
                    self.enviar("* BYE logging out")
                    self.enviar(tag + " OK LOGOUT completed")
                    return
                elif cmd == "AUTHENTICATE":
                    if not args or args[0].upper() != "XOAUTH2":
                        self.enviar(tag + " NO unsupported mechanism")
                        continue
                    if len(args) < 2:
                        self.enviar("+ ")
                        args.append(self.rfile.readline().decode().strip())
                    self.usuario = xoauth2(args[1])
                    if not self.usuario:
                        self.enviar(tag + " NO [AUTHENTICATIONFAILED] Invalid credentials")
                        continue
                    self.enviar(tag + " OK [CAPABILITY %s] %s authenticated" % (CAPACIDADES, self.usuario))
                    continue
                elif cmd == "LOGIN":
                    self.enviar(tag + " NO [AUTHENTICATIONFAILED] use AUTHENTICATE XOAUTH2")
                    continue
                elif self.usuario is None:
                    self.enviar(tag + " BAD not authenticated")
                    continue
                elif cmd in ("LIST", "LSUB"):
                    patron = args[1] if len(args) > 1 else ""
                    if patron == "":
                        self.enviar('* %s (\\Noselect) "/" ""' % cmd)
                    elif patron.upper() in ("INBOX", "*", "%"):
                        self.enviar('* %s (\\HasNoChildren) "/" "INBOX"' % cmd)
                elif cmd in ("SELECT", "EXAMINE"):
                    if not args or args[0].upper() != "INBOX":
                        self.seleccion = None
                        self.enviar(tag + " NO no such mailbox")
                        continue
                    self.seleccion = self.mensajes()
                    self.enviar("* FLAGS (\\Seen)")
                    self.enviar("* OK [PERMANENTFLAGS ()] no permanent flags")
                    self.enviar("* %d EXISTS" % len(self.seleccion))
                    self.enviar("* 0 RECENT")
                    self.enviar("* OK [UIDVALIDITY 1] UIDs valid")
                    self.enviar("* OK [UIDNEXT %d] next UID" % ((self.seleccion[-1] if self.seleccion else 0) + 1))
                    self.enviar(tag + " OK [%s] %s completed" % ("READ-ONLY" if cmd == "EXAMINE" else "READ-WRITE", cmd))
                    continue
                elif self.seleccion is None:
                    self.enviar(tag + " BAD no mailbox selected")
                    continue
                elif cmd in ("SEARCH", "UID SEARCH"):
                    encontrados = self.buscar(args)
                    self.enviar("* SEARCH" + "".join(" %d" % (u if por_uid else self.seleccion.index(u) + 1) for u in encontrados))
                elif cmd in ("FETCH", "UID FETCH"):
                    self.fetch(self.conjunto(args[0], por_uid), " ".join(args[1:]))
                else:
                    self.enviar(tag + " BAD unknown command")
                    continue
                self.enviar(tag + " OK %s completed" % cmd)
            except Exception as e:
                log("IMAP error:", e)
                self.enviar(tag + " BAD " + str(e).replace("\r", " ").replace("\n", " "))


class Servidor(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    os.makedirs(MAIL, exist_ok=True)
    smtp = Servidor(("127.0.0.1", int(os.environ.get("SMTP_PORT", "2525"))), Smtp)
    threading.Thread(target=smtp.serve_forever, daemon=True).start()
    Servidor(("127.0.0.1", int(os.environ.get("IMAP_PORT", "1143"))), Imap).serve_forever()
