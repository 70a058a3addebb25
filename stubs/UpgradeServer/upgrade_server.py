#!/usr/bin/env python3
"""Stand-in for the product's upgrade web server (a purchase server that can't be had here).

HTTPS on 127.0.0.1. POST /upgrade?username=..&pwd=..&op_type=upgrade (what the context-menu
helper sends for a mobile-only account): when the account and password are a "user:password"
line of <dir>/accounts, it opens a purchase session and answers "SUCCESS:<session>", else 401.
GET /purchase?session=<session> shows the session's purchase page: the account stays on its
unpaid plan, as this stand-in takes no payment and grants no paid state. GET /signup shows the
sign-up page. Every request is appended to <dir>/received.log.

    python3 upgrade_server.py --port 443 --dir /tmp/upgrades
It serves through the utility server's stand-in (../UploadServer). The certificate (IP 127.0.0.1)
is made on first start in <temp>/BriveDorUpgradeServer/cert.pem; Mono trusts it after
    cert-sync --user /tmp/BriveDorUpgradeServer/cert.pem
"""
import argparse, os, secrets, sys, urllib.parse
from http.server import BaseHTTPRequestHandler

sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "UploadServer"))
from upload_server import serve_https


class Handler(BaseHTTPRequestHandler):
    def reply(self, code, body):
        data = body.encode()
        self.send_response(code)
        self.send_header("Content-Type", "text/html; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def request_fields(self):
        url = urllib.parse.urlsplit(self.path)
        fields = {k: v[0] for k, v in urllib.parse.parse_qs(url.query, keep_blank_values=True).items()}
        with open(os.path.join(self.server.root, "received.log"), "a") as log:
            shown = dict(fields, pwd="***") if "pwd" in fields else fields
            log.write("%s %s %r\n" % (self.command, url.path, shown))
        return url.path, fields

    def do_POST(self):
        self.rfile.read(int(self.headers.get("Content-Length", 0)))
        path, fields = self.request_fields()
        user, password = fields.get("username", ""), fields.get("pwd", "")
        if path != "/upgrade" or fields.get("op_type") != "upgrade":
            return self.reply(404, "not found")
        if not user or user + ":" + password not in self.accounts():
            return self.reply(401, "ERROR: unknown account or wrong password")
        session = secrets.token_hex(8)
        self.server.sessions[session] = user
        self.reply(200, "SUCCESS:" + session)

    def do_GET(self):
        path, fields = self.request_fields()
        if path == "/signup":
            return self.reply(200, "<h1>BriveDor sign-up</h1><p>Create an account.</p>")
        user = self.server.sessions.get(fields.get("session", ""))
        if path != "/purchase" or user is None:
            return self.reply(404, "not found")
        self.reply(200, "<h1>BriveDor upgrade</h1><p>Account %s: mobile-only plan, unpaid. "
                        "Payment is not taken here; the plan does not change.</p>" % user)

    def accounts(self):
        path = os.path.join(self.server.root, "accounts")
        if not os.path.exists(path):
            return set()
        with open(path) as f:
            return {line.strip() for line in f if line.strip()}


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=443)
    parser.add_argument("--dir", default="/tmp/upgrades")
    args = parser.parse_args()
    os.makedirs(args.dir, exist_ok=True)
    serve_https(Handler, args.port, "BriveDorUpgradeServer", "BriveDor Upgrade Server", root=args.dir, sessions={})


if __name__ == "__main__":
    main()
