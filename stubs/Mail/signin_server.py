#!/usr/bin/env python3
# Stand-in for Google's OAuth2 sign-in (accounts.google.com / oauth2.googleapis.com), for running the
# program on this machine. Plain authorization-code / refresh-token flow on 127.0.0.1:8090 that approves
# every sign-in at once:
#   GET  /auth?redirect_uri=..&state=..[&login_hint=user]  -> 302 redirect_uri?code=..&state=..
#   POST /token  grant_type=authorization_code|refresh_token -> {access_token, refresh_token, expires_in}
#   GET  /tokeninfo?access_token=..                          -> {email, expires_in} (used by the mail stand-in)
# Tokens are kept in ${VENTAS_RUN:-/tmp/ventas-run}/signin/tokens.json.
import json, os, secrets, sys, threading, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs, urlencode

RUN = os.environ.get("VENTAS_RUN", "/tmp/ventas-run")
STORE = os.path.join(RUN, "signin", "tokens.json")
VIGENCIA = 3600
lock = threading.Lock()
datos = {"codes": {}, "access": {}, "refresh": {}}
if os.path.exists(STORE):
    with open(STORE) as f:
        datos = json.load(f)


def guardar():
    os.makedirs(os.path.dirname(STORE), exist_ok=True)
    with open(STORE + ".tmp", "w") as f:
        json.dump(datos, f)
    os.replace(STORE + ".tmp", STORE)


def nuevo_token(email):
    access = "ya29." + secrets.token_urlsafe(32)
    datos["access"][access] = {"email": email, "expira": time.time() + VIGENCIA}
    return access


class Handler(BaseHTTPRequestHandler):
    def responder(self, codigo, cuerpo):
        data = json.dumps(cuerpo).encode()
        self.send_response(codigo)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        url = urlsplit(self.path)
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        if url.path == "/auth":
            if "redirect_uri" not in q:
                return self.responder(400, {"error": "invalid_request"})
            code = secrets.token_urlsafe(16)
            with lock:
                datos["codes"][code] = {"email": q.get("login_hint", ""), "redirect_uri": q["redirect_uri"]}
                guardar()
            destino = {"code": code}
            if "state" in q:
                destino["state"] = q["state"]
            sep = "&" if "?" in q["redirect_uri"] else "?"
            self.send_response(302)
            self.send_header("Location", q["redirect_uri"] + sep + urlencode(destino))
            self.send_header("Content-Length", "0")
            self.end_headers()
        elif url.path == "/tokeninfo":
            with lock:
                t = datos["access"].get(q.get("access_token", ""))
            if t is None or t["expira"] < time.time():
                return self.responder(400, {"error": "invalid_token"})
            self.responder(200, {"email": t["email"], "expires_in": int(t["expira"] - time.time())})
        else:
            self.responder(404, {"error": "not_found"})

    def do_POST(self):
        largo = int(self.headers.get("Content-Length") or 0)
        q = {k: v[0] for k, v in parse_qs(self.rfile.read(largo).decode()).items()}
        if urlsplit(self.path).path != "/token":
            return self.responder(404, {"error": "not_found"})
        with lock:
            if q.get("grant_type") == "authorization_code":
                c = datos["codes"].pop(q.get("code", ""), None)
                if c is None or c["redirect_uri"] != q.get("redirect_uri"):
                    return self.responder(400, {"error": "invalid_grant"})
                refresh = "1//" + secrets.token_urlsafe(32)
                datos["refresh"][refresh] = {"email": c["email"]}
                cuerpo = {"access_token": nuevo_token(c["email"]), "refresh_token": refresh}
            elif q.get("grant_type") == "refresh_token":
                r = datos["refresh"].get(q.get("refresh_token", ""))
                if r is None:
                    return self.responder(400, {"error": "invalid_grant"})
                cuerpo = {"access_token": nuevo_token(r["email"])}
            else:
                return self.responder(400, {"error": "unsupported_grant_type"})
            guardar()
        cuerpo.update({"expires_in": VIGENCIA, "token_type": "Bearer", "scope": "https://mail.google.com/"})
        self.responder(200, cuerpo)

    def log_message(self, fmt, *args):
        sys.stderr.write("%s %s\n" % (time.strftime("%H:%M:%S"), fmt % args))
        sys.stderr.flush()


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(os.environ.get("SIGNIN_PORT", "8090"))), Handler).serve_forever()
