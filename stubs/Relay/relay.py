#!/usr/bin/env python3
"""Stand-in for the remote-management relay and its token server (a server that commands other
machines, and sign-in: neither can be had here). HTTPS and WSS on 127.0.0.1, one process.

What the service (parts 001/002) calls, old API:
  /rm/gettoken, /rm/getadmintoken   uid, pwd -> {"token": <the server time, digit-shuffled>}
  /rm/getgrpname                    -> {"grps": ""}
  /sub /websockr /push /clear /cdpush /cbpush   channels, with the token as st
  wss /ws/evsnotify/...             the machine's WebSocket session
  wss /ws/evsnotifydb/<aname>/[prop/]  one request to the stored tables; a "timeout" frame first
A channel holds what one side pushed for the other: the service reads what the browser pushed and
the reverse; with ps=1 a push or sub is of the stored value of the channel instead.
What a test does as the browser, under /browser/ (no token):
  push, sub (cname, content, ps)  cbpush (as above)  db (table aname mid pname content=JSON: merges)
  send (frame=JSON: to every machine session)  recv (the frames the machines sent; cleared)
  state (everything stored, as JSON)

    python3 relay.py --port 443
It serves through the utility server's stand-in (../UploadServer). The certificate (IP 127.0.0.1)
is made on first start in <temp>/BriveDorRelay/cert.pem; Mono trusts it after
    cert-sync --user /tmp/BriveDorRelay/cert.pem
"""
import argparse, base64, hashlib, json, os, select, struct, sys, threading, time, urllib.parse
from http.server import ThreadingHTTPServer, BaseHTTPRequestHandler

sys.path.insert(0, os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "UploadServer"))
from upload_server import serve_https

LOCK = threading.Lock()
STORE, TO_AGENT, TO_BROWSER, MACHINES, DB, SESSIONS, RECEIVED = {}, {}, {}, {}, {}, [], []
SEQ = [0]


def shuffle(digits):
    """The token's digit order: each group of four has its halves swapped (its own inverse)."""
    return "".join(digits[i + 2:i + 4] + digits[i:i + 2] for i in range(0, 16, 4))


def token():
    return shuffle(str(int(time.time())).ljust(16, "0"))


def token_valid(st):
    try:
        return abs(int(shuffle(st.zfill(16))[:10]) - time.time()) < 3600
    except ValueError:
        return False


def next_seq():
    SEQ[0] += 1
    return SEQ[0]


def read_channel(queues, cname, ps):
    with LOCK:
        if ps == "1":
            if cname not in STORE:
                return {"type": "noop", "content": "noop"}
            return {"type": "data", "seq": 1, "content": STORE[cname]}
        queue = queues.get(cname)
        if not queue:
            return {"type": "noop", "content": "noop"}
        seq, content = queue.pop(0)
        return {"type": "data", "seq": seq, "content": content}


def write_channel(queues, cname, content, ps):
    with LOCK:
        if ps in ("1", "2"):
            STORE[cname] = content
            return {"type": "ok", "seq": next_seq()}
        seq = next_seq()
        queues.setdefault(cname, []).append((seq, content))
        return {"type": "ok", "seq": seq}


def cbpush(f):
    """A browser (bid, stage, time) or an adoption request (did, mid, pname, dtime) on <aname>_browser."""
    with LOCK:
        lists = STORE.setdefault(f.get("cname", ""), {"browser": [], "device": []})
        kind, key = ("browser", "bid") if f.get("bid") else ("device", "did")
        entries = [e for e in lists[kind] if e.get(key) != f.get(key)]
        if f.get("rm") != "1":
            fields = ("bid", "stage", "time") if kind == "browser" else ("did", "mid", "pname", "dtime")
            entries.append({k: f.get(k, "") for k in fields})
        lists[kind] = entries
    return {"type": "ok"}


def db_request(request, prop):
    """A request of the service to the stored tables: read, insert or delete of its row."""
    table, kind, content = request.get("table", ""), request.get("channeltype"), request.get("content")
    key = "/".join([request.get("aname") or ""] + ([] if prop else [request.get("mid") or "", request.get("pname") or ""]))
    with LOCK:
        rows = DB.setdefault(key, {})
        if kind == "insert":
            if table == "userinformation":
                row = rows.setdefault(table, [{}])[0]
                row["cname"] = request.get("cname")
                for item in content if isinstance(content, list) else []:
                    row.update(item)
            else:
                rows[table] = content
        elif kind == "delete":
            rows.pop(table, None)
        result = dict(rows) if table == "all" else rows.get(table, [])
    return {"channeltype": "read", "table": table, "cname": request.get("cname"), "aname": request.get("aname"),
            "pname": request.get("pname"), "mid": request.get("mid"), "content": result if kind == "read" else "ok"}


def encode_frame(data, opcode=1):
    header = bytes([0x80 | opcode])
    n = len(data)
    header += bytes([n]) if n < 126 else bytes([126]) + struct.pack(">H", n) if n < 65536 else bytes([127]) + struct.pack(">Q", n)
    return header + data


def frame_text(obj):
    return encode_frame(base64.b64encode(json.dumps(obj).encode()))


class Session:
    """One WebSocket connection. Only its own thread reads and writes the TLS socket; the frames
    other threads send wait in its outbox. A machine's session gets a heartbeat frame each second."""
    def __init__(self, handler, path):
        self.sock, self.path, self.outbox, self.beat = handler.connection, path, [], 0.0

    def send(self, data):
        with LOCK:
            self.outbox.append(data)

    def flush(self):
        with LOCK:
            frames, self.outbox[:] = self.outbox[:], []
        for data in frames:
            self.sock.sendall(data)

    def recv(self, n):
        data = b""
        while len(data) < n:
            chunk = self.sock.recv(n - len(data))
            if not chunk:
                raise OSError("closed")
            data += chunk
        return data

    def read(self):
        """The next text frame (str); None when the client closed. Pings are answered."""
        while True:
            self.flush()
            if not self.sock.pending() and not select.select([self.sock], [], [], 0.1)[0]:
                if self.path.startswith("/ws/evsnotify/") and time.time() - self.beat > 1:
                    self.beat = time.time()
                    self.send(frame_text({"channeltype": "heartbeat"}))
                continue
            head = self.recv(2)
            opcode, n = head[0] & 0x0F, head[1] & 0x7F
            if n == 126:
                n = struct.unpack(">H", self.recv(2))[0]
            elif n == 127:
                n = struct.unpack(">Q", self.recv(8))[0]
            mask = self.recv(4) if head[1] & 0x80 else b"\0\0\0\0"
            data = bytes(b ^ mask[i % 4] for i, b in enumerate(self.recv(n)))
            if opcode == 8:
                self.sock.sendall(encode_frame(data[:2], 8))
                return None
            if opcode == 9:
                self.send(encode_frame(data, 10))
            elif opcode == 1:
                return data.decode()


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, *args):
        pass

    def reply(self, obj, code=200):
        data = (obj if isinstance(obj, str) else json.dumps(obj)).encode()
        self.send_response(code)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def fields(self):
        url = urllib.parse.urlsplit(self.path)
        body = self.rfile.read(int(self.headers.get("Content-Length", 0) or 0)).decode()
        pairs = urllib.parse.parse_qsl(url.query, keep_blank_values=True) + urllib.parse.parse_qsl(body, keep_blank_values=True)
        return url.path.rstrip("/"), dict(pairs)

    def do_GET(self):
        if self.headers.get("Upgrade", "").lower() == "websocket":
            return self.websocket()
        self.do_POST()

    def do_POST(self):
        path, f = self.fields()
        if path in ("/rm/gettoken", "/rm/getadmintoken"):
            return self.reply({"token": token()} if f.get("uid") and f.get("pwd") else "invalid login")
        if path == "/rm/getgrpname":
            return self.reply({"grps": ""})
        if path.startswith("/browser/"):
            return self.reply(self.browser(path[9:], f))
        if not token_valid(f.get("st", "")):
            return self.reply({"type": "user authentication failed"})
        cname = f.get("cname", "")
        if path in ("/sub", "/websockr"):
            return self.reply(read_channel(TO_AGENT, cname, f.get("ps")))
        if path == "/push":
            return self.reply(write_channel(TO_BROWSER, cname, f.get("content", ""), f.get("ps")))
        if path == "/clear":
            return self.reply({"type": "ok", "seq": f.get("seq", "1")})
        if path == "/cdpush":
            with LOCK:
                MACHINES.setdefault(cname + "/" + f.get("mid", "") + "/" + f.get("pname", ""), {}).update(f)
            return self.reply({"type": "ok"})
        if path == "/cbpush":
            return self.reply(cbpush(f))
        self.reply({"type": "noop"}, 404)

    def browser(self, op, f):
        if op == "push":
            return write_channel(TO_AGENT, f.get("cname", ""), f.get("content", ""), f.get("ps"))
        if op == "sub":
            return read_channel(TO_BROWSER, f.get("cname", ""), f.get("ps"))
        if op == "cbpush":
            return cbpush(f)
        if op == "db":
            with LOCK:
                row = DB.setdefault("/".join([f.get("aname", ""), f.get("mid", ""), f.get("pname", "")]), {}).setdefault(f.get("table", ""), [{}])
                row[0].update(json.loads(f.get("content", "{}")))
            return {"type": "ok"}
        if op == "send":
            for session in list(SESSIONS):
                session.send(encode_frame(base64.b64encode(f.get("frame", "").encode())))
            return {"type": "ok", "sessions": len(SESSIONS)}
        if op == "recv":
            with LOCK:
                frames = RECEIVED[:]
                del RECEIVED[:]
            return frames
        with LOCK:
            return {"machines": MACHINES, "store": STORE, "db": DB, "sessions": [s.path for s in SESSIONS]}

    def websocket(self):
        key = self.headers.get("Sec-WebSocket-Key", "")
        accept = base64.b64encode(hashlib.sha1((key + "258EAFA5-E914-47DA-95CA-C5AB0DC85B11").encode()).digest()).decode()
        self.send_response(101)
        self.send_header("Upgrade", "websocket")
        self.send_header("Connection", "Upgrade")
        self.send_header("Sec-WebSocket-Accept", accept)
        self.end_headers()
        self.close_connection = True
        session = Session(self, urllib.parse.urlsplit(self.path).path)
        if not token_valid(self.headers.get("st", "")):
            return session.sock.sendall(encode_frame(struct.pack(">H", 4009) + b"user authentication failed", 8))
        session.send(frame_text({"channeltype": "timeout", "content": "30"}))
        try:
            if session.path.startswith("/ws/evsnotifydb/"):
                text = session.read()
                if text is not None:
                    session.send(frame_text(db_request(json.loads(base64.b64decode(text)), session.path.rstrip("/").endswith("/prop"))))
                    session.read()
                return
        except OSError:
            return
        SESSIONS.append(session)
        try:
            while True:
                text = session.read()
                if text is None:
                    break
                with LOCK:
                    RECEIVED.append(json.loads(base64.b64decode(text)))
        except (OSError, ValueError):
            pass
        finally:
            SESSIONS.remove(session)


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=443)
    serve_https(Handler, parser.parse_args().port, "BriveDorRelay", "BriveDor Relay", ThreadingHTTPServer)


if __name__ == "__main__":
    main()
