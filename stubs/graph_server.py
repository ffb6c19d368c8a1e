#!/usr/bin/env python3
"""Stand-in for Facebook's Graph API server (and, as an HTTP proxy, for the update server).

A GET for /<path> answers DATA_DIR/<path>.json when access_token equals DATA_DIR/access_token.
A data file that holds {"error": ...} is answered with status 400.
A proxy request for http://<host>/<path> answers DATA_DIR/<host>/<path> as it is.
Files are read afresh on every request.
Usage: python3 stubs/graph_server.py DATA_DIR [--port 8086]
"""
import argparse
import json
import os
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit


class GraphHandler(BaseHTTPRequestHandler):
    data_dir = "."

    def do_GET(self):
        url = urlsplit(self.path)
        if url.scheme:
            # A proxy request for another host: its file is answered as it is, with no token check.
            return self.answer_file(os.path.join(self.data_dir, url.hostname, url.path.lstrip("/")), "text/xml")
        with open(os.path.join(self.data_dir, "access_token")) as token_file:
            token = token_file.read().strip()
        if parse_qs(url.query).get("access_token", [""])[0] != token:
            return self.answer(400, {"error": {"type": "OAuthException", "message": "Invalid OAuth access token."}})
        self.answer_file(os.path.join(self.data_dir, url.path.strip("/") + ".json"), "application/json")

    def answer_file(self, path, content_type):
        if not os.path.isfile(path):
            return self.answer(404, {"error": {"type": "GraphMethodException", "message": "Unsupported get request."}})
        with open(path, "rb") as data_file:
            body = data_file.read()
        # A data file that holds an error reply is answered as one, as the Graph API does.
        error = content_type == "application/json" and "error" in json.loads(body)
        self.answer(400 if error else 200, body, content_type)

    def answer(self, status, body, content_type="application/json"):
        if not isinstance(body, bytes):
            body = json.dumps(body).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("data_dir")
    parser.add_argument("--port", type=int, default=8086)
    args = parser.parse_args()
    GraphHandler.data_dir = args.data_dir
    ThreadingHTTPServer(("127.0.0.1", args.port), GraphHandler).serve_forever()


if __name__ == "__main__":
    main()
