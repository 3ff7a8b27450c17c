#!/usr/bin/env python3
"""Stand-in for the update web server (not the real one): serves the version texts and the update
zip, both computed from the files of a folder, on 127.0.0.1 at the port it is given.

Usage: update_server.py PORT FOLDER BIGVER SMALLVER
  GET /Itexam/Ver/<km>       zxrdver[BIGVER]
  GET /Itexam/SmallVer/<km>  zxrdver[BIGVER][Ver]SMALLVER[endVer][Md5]<zip md5>[endMd5][addr]<zip url>[endaddr]
  GET /Itexam/Zip/<km>       the zip: every file of FOLDER, below the folder <km><SMALLVER>/
"""
import hashlib, io, os, sys, zipfile
from http.server import BaseHTTPRequestHandler, HTTPServer

port, folder, big, small = int(sys.argv[1]), sys.argv[2], sys.argv[3], sys.argv[4]


def make_zip(km):
    buf = io.BytesIO()
    with zipfile.ZipFile(buf, "w", zipfile.ZIP_DEFLATED) as z:
        for root, _, files in sorted(os.walk(folder)):
            for name in sorted(files):
                path = os.path.join(root, name)
                z.write(path, km + small + "/" + os.path.relpath(path, folder))
    return buf.getvalue()


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        parts = self.path.split("?")[0].strip("/").split("/")
        if len(parts) != 3 or parts[0] != "Itexam":
            return self.send_error(404)
        kind, km = parts[1], parts[2]
        if kind == "Ver":
            body = ("zxrdver[%s]" % big).encode()
        elif kind == "SmallVer":
            md5 = hashlib.md5(make_zip(km)).hexdigest()
            addr = "http://127.0.0.1:%d/Itexam/Zip/%s" % (port, km)
            body = ("zxrdver[%s][Ver]%s[endVer][Md5]%s[endMd5][addr]%s[endaddr]" % (big, small, md5, addr)).encode()
        elif kind == "Zip":
            body = make_zip(km)
        else:
            return self.send_error(404)
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


HTTPServer(("127.0.0.1", port), Handler).serve_forever()
