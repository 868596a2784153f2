#!/usr/bin/env python3
"""Stand-in for the label cloud service that the designer's LabelApi talks to.

A small HTTP server on 127.0.0.1 that:
  GET/PUT/HEAD /<name>    keeps label files by remote name in a folder (404 for a missing one)
  GET /api/info           tells the latest version: {"version": "..."}
  POST .../Url?Format=... answers LabelDataClient with label data (JSON) made from the label
                          XML it is sent, plus the TEMPLATEDATA of the query
  POST .../LABEL/NEXT?... answers LabelImageService with a PNG of the WIDTH x HEIGHT (inches)
                          the query asks, at 100 dots an inch, marking each component

LabelImageService uses a fixed http address; point the designer's http_proxy at this server
and it answers that too (a proxied request line carries the whole URL).

    python3 stubs/cloud/label_cloud.py [--port 8765] [--root DIR] [--latest-version 2.0.0]
"""
import argparse
import json
import os
import struct
import sys
import tempfile
import urllib.parse
import xml.etree.ElementTree as ET
import zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

DOTS_PER_INCH = 100


def png(width, height, marks):
    """A white PNG with a black frame and a grey box at each (x, y, w, h) mark."""
    pixels = [bytearray(b"\xff" * width) for _ in range(height)]
    for x, y, w, h in marks + [(0, 0, width, height)]:
        for px in range(max(0, x), min(width, x + w)):
            for py in (y, y + h - 1):
                if 0 <= py < height:
                    pixels[py][px] = 0x60
        for py in range(max(0, y), min(height, y + h)):
            for px in (x, x + w - 1):
                if 0 <= px < width:
                    pixels[py][px] = 0x60
    raw = b"".join(b"\x00" + bytes(row) for row in pixels)

    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data) & 0xFFFFFFFF)

    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", width, height, 8, 0, 0, 0, 0))
            + chunk(b"IDAT", zlib.compress(raw)) + chunk(b"IEND", b""))


def label_data(xml_text, template_data):
    """The label's settings and components as JSON, with the template data the query carried."""
    root = ET.fromstring(xml_text)
    components = []
    for child in root:
        if child.tag == "dataCommand":
            continue
        components.append({"type": child.tag, "attributes": dict(child.attrib), "text": (child.text or "").strip()})
    data = {"label": dict(root.attrib), "components": components}
    if template_data:
        data["templateData"] = json.loads(template_data)
    return json.dumps(data)


class Handler(BaseHTTPRequestHandler):
    server_version = "LabelCloudStandIn/1.0"

    def split(self):
        path = self.path
        if path.startswith("http://") or path.startswith("https://"):
            path = "/" + path.split("/", 3)[3] if path.count("/") >= 3 else "/"
        path, _, query = path.partition("?")
        return path, urllib.parse.parse_qs(query)

    def file_path(self, path):
        name = urllib.parse.unquote(path.lstrip("/"))
        if not name or "/" in name or "\\" in name or name.startswith("."):
            return None
        return os.path.join(self.server.root, name)

    def reply(self, status, body=b"", content_type="application/octet-stream", head=False):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if not head:
            self.wfile.write(body)

    def do_HEAD(self):
        self.do_GET(head=True)

    def do_GET(self, head=False):
        path, _ = self.split()
        if path == "/api/info":
            return self.reply(200, json.dumps({"version": self.server.latest_version}).encode(), "application/json", head)
        target = self.file_path(path)
        if target is None or not os.path.isfile(target):
            return self.reply(404, b"not found", "text/plain", head)
        with open(target, "rb") as f:
            self.reply(200, f.read(), "application/xml", head)

    def do_PUT(self):
        path, _ = self.split()
        target = self.file_path(path)
        if target is None:
            return self.reply(400, b"bad name", "text/plain")
        body = self.rfile.read(int(self.headers.get("Content-Length", 0)))
        existed = os.path.isfile(target)
        with open(target, "wb") as f:
            f.write(body)
        self.reply(200 if existed else 201, b"", "text/plain")

    def do_DELETE(self):
        path, _ = self.split()
        target = self.file_path(path)
        if target is None or not os.path.isfile(target):
            return self.reply(404, b"not found", "text/plain")
        os.remove(target)
        self.reply(204)

    def do_POST(self):
        path, query = self.split()
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        try:
            if path.rstrip("/").endswith("/Url"):
                data = label_data(body, query.get("TEMPLATEDATA", [None])[0])
                return self.reply(200, data.encode(), "application/json")
            if path.endswith("/LABEL/NEXT"):
                width = max(1, int(float(query["WIDTH"][0]) * DOTS_PER_INCH))
                height = max(1, int(float(query["HEIGHT"][0]) * DOTS_PER_INCH))
                marks = []
                for component in json.loads(body).get("components", []):
                    attributes = component["attributes"]
                    x = int(int(attributes.get("x", 0)) * DOTS_PER_INCH / 100)
                    y = int(int(attributes.get("y", 0)) * DOTS_PER_INCH / 100)
                    marks.append((x, y, 20, 10))
                return self.reply(200, png(min(width, 4000), min(height, 4000), marks), "image/png")
        except (ET.ParseError, ValueError, KeyError) as error:
            return self.reply(400, str(error).encode(), "text/plain")
        self.reply(404, b"not found", "text/plain")


def main():
    parser = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    parser.add_argument("--port", type=int, default=8765)
    parser.add_argument("--root", default=os.path.join(tempfile.gettempdir(), "label-cloud"))
    parser.add_argument("--latest-version", default="2.0.0")
    args = parser.parse_args()
    os.makedirs(args.root, exist_ok=True)
    server = ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    server.root = args.root
    server.latest_version = args.latest_version
    print("label cloud stand-in on http://127.0.0.1:%d/ keeping files in %s" % (args.port, args.root), flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass


if __name__ == "__main__":
    sys.exit(main())
