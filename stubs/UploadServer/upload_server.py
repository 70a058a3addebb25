#!/usr/bin/env python3
"""Stand-in for the product's utility server (a server of the product that can't be had here).

HTTPS on 127.0.0.1. A POST of form fields (username, filename, content in base64, ...) stores the
content under <dir>/<path of the request>/<username>/<filename> and appends the other fields to
<dir>/received.log. A POST to .../lastindex answers the device's last file index and the time its
database was made, kept in <dir>/lastindex/<deviceid>.txt. A GET serves the file <dir>/<path>
(e.g. the setup a remote reinstall downloads).

    python3 upload_server.py --port 9443 --dir /tmp/uploads
The certificate (IP 127.0.0.1) is made on first start in <temp>/BriveDorUploadServer/cert.pem;
Mono trusts it after
    cert-sync --user /tmp/BriveDorUploadServer/cert.pem
"""
import argparse, base64, os, ssl, subprocess, tempfile, time, urllib.parse
from http.server import HTTPServer, BaseHTTPRequestHandler


class Handler(BaseHTTPRequestHandler):
    def reply(self, code, body):
        data = body.encode() if isinstance(body, str) else body
        self.send_response(code)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        path = os.path.join(self.server.root, self.path.strip("/"))
        if ".." in self.path or not os.path.isfile(path):
            return self.reply(404, "not found")
        with open(path, "rb") as f:
            self.reply(200, f.read())

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode()
        fields = {k: v[0] for k, v in urllib.parse.parse_qs(body, keep_blank_values=True).items()}
        user = os.path.basename(fields.get("username", "")) or "unknown"
        if self.path.endswith("/lastindex"):
            return self.reply(200, self.last_index(os.path.basename(fields.get("deviceid", "")) or user))
        name = os.path.basename(fields.get("filename", "")) or "upload"
        folder = os.path.join(self.server.root, self.path.strip("/").replace("..", ""), user)
        os.makedirs(folder, exist_ok=True)
        with open(os.path.join(folder, name), "wb") as f:
            f.write(base64.b64decode(fields.get("content", "")))
        fields.pop("content", None)
        with open(os.path.join(self.server.root, "received.log"), "a") as log:
            log.write(self.path + " " + repr(fields) + "\n")
        self.reply(200, "OK")

    def last_index(self, device):
        folder = os.path.join(self.server.root, "lastindex")
        os.makedirs(folder, exist_ok=True)
        path = os.path.join(folder, device + ".txt")
        if not os.path.exists(path):
            with open(path, "w") as f:
                f.write("index=0\nprevindex=%d\n" % int(time.time()))
        with open(path) as f:
            return f.read()


def serve_https(handler, port, folder, organization, server_class=HTTPServer, names=(), **attributes):
    """Serves the handler over HTTPS on 127.0.0.1:port, the server (of the class given) holding the
    attributes given. Its certificate (IP 127.0.0.1 and the host names given, of the organization
    named) is made on first start in <temp>/<folder>/cert.pem."""
    certs = os.path.join(tempfile.gettempdir(), folder)
    os.makedirs(certs, exist_ok=True)
    cert, key = os.path.join(certs, "cert.pem"), os.path.join(certs, "key.pem")
    if not os.path.exists(cert):
        subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "3650",
                        "-keyout", key, "-out", cert, "-subj", "/O=%s/CN=127.0.0.1" % organization,
                        "-addext", "subjectAltName=" + ",".join(["IP:127.0.0.1"] + ["DNS:" + n for n in names])], check=True, capture_output=True)
    server = server_class(("127.0.0.1", port), handler)
    server.__dict__.update(attributes)
    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(cert, key)
    server.socket = context.wrap_socket(server.socket, server_side=True)
    print("listening", flush=True)
    server.serve_forever()


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=9443)
    parser.add_argument("--dir", default="/tmp/uploads")
    args = parser.parse_args()
    os.makedirs(args.dir, exist_ok=True)
    serve_https(Handler, args.port, "BriveDorUploadServer", "BriveDor Utility Server", root=args.dir)


if __name__ == "__main__":
    main()
