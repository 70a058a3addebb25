#!/usr/bin/env python3
"""Stand-in for the product's web endpoints (servers that can't be had here): the web-link sign-in
and upgrade (purchase) server, the daily desktop notice, the update check and the error report.

HTTPS on 127.0.0.1. The accounts it knows are the "user:password" lines of <dir>/accounts.
- POST /upgrade?username=..&pwd=..&op_type=<upgrade|home|referral|pwd_change|...> (the web links of
  the context-menu helper and the tray): for a known account and password it opens a session for
  that operation and answers "SUCCESS:<session>", else 401.
- GET /purchase?session=<session> (a repeated field counts by its last non-empty value) shows the
  session's page: for an upgrade the purchase page, on which the account stays on its unpaid plan,
  as this stand-in takes no payment and grants no paid state; for another operation the account's
  page of that operation. GET /signup shows the sign-up page, GET /<language>/ the home page.
- POST /(sc/)cgi-bin/get_desktop_notification.cgi (username, password): the notice of
  <dir>/notice (its lines "title=", "message=", "link="), as XML with the account first, then
  result, message1@desc, TITLE, LHS_IMG, Button_IMG, Button_LINK; "failure" for an unknown account
  or without a notice. The images are the files of <dir>/images (GET or HEAD /images/<name>).
- POST /qmanager/jsp/getAppVersionAndSetup.jsp (appname): the latest version of the application
  from the "<appname> <version> <setupname>" lines of <dir>/versions, as JSON {"version",
  "setupname"}; else "No application with the given name". GET /downloads/<appname or setupname>
  shows the application's download page.
- POST /(sc/)cgi-bin/Notify_unicode (EMAIL, SUBJECT, CONTENT, user_email): keeps the report as
  <dir>/reports/<n>.txt and answers "SUCCESS".
Every request is appended to <dir>/received.log (passwords and report contents left out).

    python3 upgrade_server.py --port 443 --dir /tmp/upgrades
It serves through the utility server's stand-in (../UploadServer). The certificate (IP 127.0.0.1
and the update server's host name, which .ci/run points at this machine in /etc/hosts) is made on
first start in <temp>/BriveDorWebServer/cert.pem; Mono trusts it after
    cert-sync --user /tmp/BriveDorWebServer/cert.pem
"""
import argparse, json, os, secrets, sys, urllib.parse
from http.server import BaseHTTPRequestHandler
from xml.sax.saxutils import escape, quoteattr

sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "UploadServer"))
from upload_server import serve_https

UPDATE_HOST = "www5.appupdates.example"


class Handler(BaseHTTPRequestHandler):
    def reply(self, code, body, kind="text/html; charset=utf-8", send=True):
        data = body.encode()
        self.send_response(code)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        if send:
            self.wfile.write(data)

    def request_fields(self, body=""):
        url = urllib.parse.urlsplit(self.path)
        fields = {k: ([x for x in v if x] or [""])[-1]
                  for k, v in urllib.parse.parse_qs(url.query + "&" + body, keep_blank_values=True).items()}
        with open(os.path.join(self.server.root, "received.log"), "a") as log:
            shown = {k: ("***" if k in ("pwd", "password", "CONTENT") else v) for k, v in fields.items()}
            log.write("%s %s %r\n" % (self.command, url.path, shown))
        return url.path.replace("/sc/cgi-bin/", "/cgi-bin/"), fields

    def do_POST(self):
        path, fields = self.request_fields(self.rfile.read(int(self.headers.get("Content-Length", 0))).decode())
        if path == "/cgi-bin/get_desktop_notification.cgi":
            return self.reply(200, self.notice(fields.get("username", ""), fields.get("password", "")), "text/xml")
        if path == "/qmanager/jsp/getAppVersionAndSetup.jsp":
            app = self.data("versions").get(fields.get("appname", ""))
            if app is None:
                return self.reply(200, "No application with the given name", "text/plain")
            return self.reply(200, json.dumps({"version": app[0], "setupname": app[1]}), "application/json")
        if path == "/cgi-bin/Notify_unicode":
            return self.reply(200, self.keep_report(fields), "text/plain")
        user, password = fields.get("username", ""), fields.get("pwd", "")
        if path != "/upgrade" or not fields.get("op_type"):
            return self.reply(404, "not found")
        if not self.known(user, password):
            return self.reply(401, "ERROR: unknown account or wrong password")
        session = secrets.token_hex(8)
        self.server.sessions[session] = (user, fields["op_type"])
        self.reply(200, "SUCCESS:" + session)

    def do_HEAD(self):
        self.do_GET(send=False)

    def do_GET(self, send=True):
        path, fields = self.request_fields()
        parts = path.strip("/").split("/")
        if path == "/signup":
            return self.reply(200, "<h1>BriveDor sign-up</h1><p>Create an account.</p>", send=send)
        if path.endswith("/") and len(parts) == 1:
            return self.reply(200, "<h1>BriveDor</h1><p>Home page (%s).</p>" % (parts[0] or "default language"), send=send)
        if parts[0] == "images" and len(parts) == 2 and os.path.isfile(os.path.join(self.server.root, "images", parts[1])):
            with open(os.path.join(self.server.root, "images", parts[1]), "rb") as f:
                data = f.read()
            self.send_response(200)
            self.send_header("Content-Length", str(len(data)))
            self.end_headers()
            return self.wfile.write(data) if send else None
        for app, (version, setup) in self.data("versions").items():
            if parts[0] == "downloads" and len(parts) == 2 and parts[1] in (app, setup):
                return self.reply(200, "<h1>BriveDor downloads</h1><p>%s %s: %s</p>" % (app, version, setup), send=send)
        user, operation = self.server.sessions.get(fields.get("session", ""), (None, None))
        if path != "/purchase" or user is None:
            return self.reply(404, "not found", send=send)
        if operation == "upgrade":
            return self.reply(200, "<h1>BriveDor upgrade</h1><p>Account %s: mobile-only plan, unpaid. "
                                   "Payment is not taken here; the plan does not change.</p>" % user, send=send)
        self.reply(200, "<h1>BriveDor account</h1><p>Account %s signed in: %s page.</p>" % (user, operation), send=send)

    def notice(self, user, password):
        notice = self.data("notice")
        if not self.known(user, password) or not notice:
            return "<notification><user>%s</user><result>failure</result></notification>" % escape(user)
        images = "https://%s:%d/images/" % self.server.server_address[:2]
        return ("<notification><user>%s</user><result>success</result><message1 desc=%s/><TITLE>%s</TITLE>"
                "<LHS_IMG>%slhs.png</LHS_IMG><Button_IMG>%sbutton.png</Button_IMG><Button_LINK>%s</Button_LINK>"
                "</notification>") % (escape(user), quoteattr(notice.get("message", "")), escape(notice.get("title", "")),
                                      images, images, escape(notice.get("link", "")))

    def keep_report(self, fields):
        folder = os.path.join(self.server.root, "reports")
        os.makedirs(folder, exist_ok=True)
        with open(os.path.join(folder, "%d.txt" % (len(os.listdir(folder)) + 1)), "w") as f:
            f.write("To: %s\nFrom: %s\nSubject: %s\n\n%s\n" % (fields.get("EMAIL", ""), fields.get("user_email", ""),
                                                             fields.get("SUBJECT", ""), fields.get("CONTENT", "")))
        return "SUCCESS"

    def data(self, name):
        """<dir>/notice as its key=value lines, <dir>/versions as appname -> (version, setupname)."""
        path = os.path.join(self.server.root, name)
        if not os.path.exists(path):
            return {}
        with open(path) as f:
            lines = [line.strip() for line in f if line.strip()]
        if name == "notice":
            return dict(line.split("=", 1) for line in lines if "=" in line)
        return {line.split()[0]: tuple(line.split()[1:3]) for line in lines if len(line.split()) >= 3}

    def known(self, user, password):
        path = os.path.join(self.server.root, "accounts")
        if not user or not os.path.exists(path):
            return False
        with open(path) as f:
            return user + ":" + password in {line.strip() for line in f if line.strip()}


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=443)
    parser.add_argument("--dir", default="/tmp/upgrades")
    args = parser.parse_args()
    os.makedirs(args.dir, exist_ok=True)
    serve_https(Handler, args.port, "BriveDorWebServer", "BriveDor Web Server", names=("127.0.0.1", UPDATE_HOST),
                root=args.dir, sessions={})


if __name__ == "__main__":
    main()
