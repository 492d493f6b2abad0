#!/usr/bin/env python3
"""Stand-in for the game's two servers, the score server and the more-games server, which can't be had here.
python3 stubs/server.py COMMAND...  serves on a free loopback port, runs COMMAND with http_proxy pointing at itself
(so every address in the scripts, the fixed IP included, comes here) and ends with COMMAND's exit code."""
import os, struct, subprocess, sys, threading, zlib
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit
from xml.sax.saxutils import escape

GAMES = os.path.join(os.path.dirname(os.path.abspath(__file__)), "games.tsv")
# A game's store link in the form each platform (prf) uses; the columns of games.tsv in the same order.
LINKS = {"android": "market://details?id={}", "window": "mid:{}", "iphone": "https://apps.apple.com/app/{}"}
scores = []  # (game_id, name, score)


def chunk(kind, data):
    return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data))


# A blank 1 x 1 PNG stands for every image.
PNG = b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", 1, 1, 8, 0, 0, 0, 0)) + chunk(b"IDAT", zlib.compress(b"\0\0")) + chunk(b"IEND", b"")


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        self.rfile.read(int(self.headers.get("Content-Length", 0)))
        self.do_GET()

    def do_GET(self):
        url = urlsplit(self.path)
        q = {k: v[0] for k, v in parse_qs(url.query).items()}
        if url.path == "/sc/score.jsp":
            scores.append((q.get("game_id"), q.get("name", ""), int(q.get("score", 0))))
            self.answer(b"OK", "text/plain")
        elif url.path == "/sc/GetDC":
            best = sorted((s for s in scores if s[0] == q.get("game_id")), key=lambda s: -s[2])
            rows = "".join(f"<score><rank>{i + 1}</rank><name>{escape(name)}</name><value>{score}</value></score>" for i, (_, name, score) in enumerate(best))
            self.answer(f"<?xml version=\"1.0\"?><scores>{rows}</scores>".encode(), "text/xml")
        elif url.path == "/tvs/ads":
            prf = q.get("prf") if q.get("prf") in LINKS else "android"
            column = list(LINKS).index(prf) + 1
            with open(GAMES) as f:
                games = [line.rstrip("\n").split("\t") for line in f if line.strip()]
            items = "".join(f"<game><name>{escape(g[0])}</name><image>http://{self.headers['Host']}/img/{i}.png</image><link>{escape(LINKS[prf].format(g[column]))}</link></game>"
                            for i, g in enumerate(games) if q.get("pid") not in g[1:])
            self.answer(f"<?xml version=\"1.0\"?><games>{items}</games>".encode(), "text/xml")
        elif url.path.startswith("/img/"):
            self.answer(PNG, "image/png")
        else:
            self.send_error(404)

    def answer(self, body, kind):
        self.send_response(200)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


if __name__ == "__main__":
    server = ThreadingHTTPServer(("127.0.0.1", 0), Handler)
    threading.Thread(target=server.serve_forever, daemon=True).start()
    sys.exit(subprocess.call(sys.argv[1:], env=dict(os.environ, http_proxy="http://127.0.0.1:%d" % server.server_port)))
