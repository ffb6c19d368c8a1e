#!/usr/bin/env python3
"""Stand-in for Growl for Windows: reads GNTP/1.0 REGISTER and NOTIFY messages and prints one line each.

A NOTIFY for an application or type not registered, or a key hash that does not match
--password, is answered with an error and printed as REFUSED. Registrations are kept in memory,
or, with --registrations FILE, loaded from FILE at start and written back to it as JSON after
each REGISTER, so that they last across restarts as Growl's do.
Usage: python3 stubs/growl_server.py [--port 23053] [--password P] [--registrations FILE]
"""
import argparse
import hashlib
import json
import os
import socketserver

RESOURCE = "x-growl-resource://"
registered = {}
password = ""
registrations_file = None


def read_block(rfile):
    """Reads header lines up to an empty line; returns them as a dict in their order."""
    headers = {}
    while True:
        line = b""
        # A header line ends in CR LF; a bare LF before it stays in the value as a line break.
        while not line.endswith(b"\r\n"):
            part = rfile.readline()
            if not part:
                raise EOFError
            line += part
        line = line[:-2].decode("utf-8")
        if not line:
            return headers
        name, _, value = line.partition(":")
        headers[name.strip()] = value.strip()


def authorized(information):
    if not password:
        return True
    parts = information.split()
    if len(parts) < 4 or not parts[3].upper().startswith("SHA256:") or "." not in parts[3]:
        return False
    key_hash, salt = parts[3][7:].split(".", 1)
    key = hashlib.sha256(password.encode("utf-8") + bytes.fromhex(salt)).digest()
    return hashlib.sha256(key).hexdigest().upper() == key_hash.upper()


class GntpHandler(socketserver.StreamRequestHandler):
    def handle(self):
        information = self.rfile.readline().decode("utf-8").strip()
        blocks = [read_block(self.rfile)]
        message_type = information.split()[1] if len(information.split()) > 1 else ""
        if message_type == "REGISTER":
            blocks += [read_block(self.rfile) for _ in range(int(blocks[0].get("Notifications-Count", "0")))]
        # Binary resources follow the headers, one block for each distinct identifier.
        sizes = {}
        ids = [value[len(RESOURCE):] for block in blocks for value in block.values() if value.startswith(RESOURCE)]
        for _ in dict.fromkeys(ids):
            resource = read_block(self.rfile)
            data = self.rfile.read(int(resource["Length"]))
            sizes[resource["Identifier"]] = len(data)
            self.rfile.readline()
            self.rfile.readline()
        headers = blocks[0]
        app = headers.get("Application-Name", "")
        error = None
        if not authorized(information):
            error = ("400", "NOT_AUTHORIZED")
        elif message_type == "REGISTER":
            registered[app] = [block.get("Notification-Name", "") for block in blocks[1:]]
            print("REGISTER %s: %s" % (app, ", ".join(registered[app])), flush=True)
            if registrations_file:
                os.makedirs(os.path.dirname(os.path.abspath(registrations_file)), exist_ok=True)
                with open(registrations_file, "w") as file:
                    json.dump(registered, file)
        elif message_type == "NOTIFY":
            if app not in registered:
                error = ("401", "UNKNOWN_APPLICATION " + app)
            elif headers.get("Notification-Name") not in registered[app]:
                error = ("402", "UNKNOWN_NOTIFICATION " + headers.get("Notification-Name", ""))
            else:
                icon = headers.get("Notification-Icon", "")
                if icon.startswith(RESOURCE):
                    icon = "%d bytes" % sizes.get(icon[len(RESOURCE):], 0)
                print("NOTIFY %s | %s | %s | icon: %s | callback: %s" % (
                    headers.get("Notification-Name"), headers.get("Notification-Title", ""),
                    headers.get("Notification-Text", "").replace("\n", "\\n"), icon,
                    headers.get("Notification-Callback-Target", "")), flush=True)
        else:
            error = ("300", "INVALID_REQUEST")
        if error:
            print("REFUSED %s: %s %s" % (message_type, error[0], error[1]), flush=True)
            self.wfile.write(("GNTP/1.0 -ERROR NONE\r\nError-Code: %s\r\nError-Description: %s\r\n\r\n" % error).encode("utf-8"))
        else:
            self.wfile.write(("GNTP/1.0 -OK NONE\r\nResponse-Action: %s\r\n\r\n" % message_type).encode("utf-8"))


def main():
    global password, registrations_file
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=23053)
    parser.add_argument("--password", default="")
    parser.add_argument("--registrations")
    args = parser.parse_args()
    password = args.password
    registrations_file = args.registrations
    if registrations_file and os.path.exists(registrations_file):
        with open(registrations_file) as file:
            registered.update(json.load(file))
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer(("127.0.0.1", args.port), GntpHandler).serve_forever()


if __name__ == "__main__":
    main()
