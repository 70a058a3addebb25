# Stand-in for the domain's directory (Active Directory's LDAP service) that the Exchange mailbox
# page asks for its root DSE: a minimal LDAPv3 server on 127.0.0.1 that accepts any bind and answers
# every search with one entry holding defaultNamingContext, the value of --naming-context.
import argparse
import socketserver


def encode(tag, body):
    n = len(body)
    length = bytes([n]) if n < 128 else bytes([0x80 | ((n.bit_length() + 7) // 8)]) + n.to_bytes((n.bit_length() + 7) // 8, "big")
    return bytes([tag]) + length + body


def read_element(stream):
    """Reads one BER element; returns (tag, body) or None at end of stream."""
    head = stream.read(2)
    if len(head) < 2:
        return None
    tag, n = head[0], head[1]
    if n & 0x80:
        n = int.from_bytes(stream.read(n & 0x7F), "big")
    return tag, stream.read(n)


def message(message_id, op):
    return encode(0x30, encode(0x02, message_id) + op)


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        done = encode(0x0A, b"\x00") + encode(0x04, b"") + encode(0x04, b"")
        while True:
            element = read_element(self.rfile)
            if element is None:
                return
            body = element[1]
            message_id = body[2:2 + body[1]]
            op = body[2 + body[1]]
            if op == 0x60:  # BindRequest
                self.wfile.write(message(message_id, encode(0x61, done)))
            elif op == 0x63:  # SearchRequest
                value = encode(0x31, encode(0x04, self.server.naming_context.encode()))
                attribute = encode(0x30, encode(0x04, b"defaultNamingContext") + value)
                entry = encode(0x64, encode(0x04, b"") + encode(0x30, attribute))
                self.wfile.write(message(message_id, entry) + message(message_id, encode(0x65, done)))
            elif op == 0x42:  # UnbindRequest
                return


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument("--port", type=int, default=389)
    parser.add_argument("--naming-context", default="DC=corp,DC=example")
    args = parser.parse_args()
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer(("127.0.0.1", args.port), Handler)
    server.naming_context = args.naming_context
    print("listening on 127.0.0.1:%d" % args.port, flush=True)
    server.serve_forever()


if __name__ == "__main__":
    main()
