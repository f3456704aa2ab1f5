# Stand-in for the game's HTTP server: the bundle version list, the bundles (ZIPs built on the fly) and the rank API.
# Python 3 standard library only. Start: python3 stubs/server/server.py [port]   (default 8085, binds 127.0.0.1)
import io
import json
import os
import sys
import threading
import zipfile
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))
REPO = os.path.dirname(os.path.dirname(HERE))
CONFIG_DIR = os.path.join(REPO, "src", "Resources", "data")
CONFIG_PREFIX = "Assets/Kungfu/Bundle/Resources/data/"
scores = {}
scores_lock = threading.Lock()


def versions():
    with open(os.path.join(HERE, "versions.json"), encoding="utf-8") as f:
        return json.load(f)


def build_bundle(name):
    folder, prefix = (CONFIG_DIR, CONFIG_PREFIX) if name == "config" else (os.path.join(HERE, "bundles", name), "")
    buf = io.BytesIO()
    with zipfile.ZipFile(buf, "w", zipfile.ZIP_DEFLATED) as z:
        for base, dirs, files in os.walk(folder):
            dirs.sort()
            for file in sorted(files):
                path = os.path.join(base, file)
                entry = prefix + os.path.relpath(path, folder).replace(os.sep, "/")
                with open(path, "rb") as f:
                    z.writestr(zipfile.ZipInfo(entry, (2020, 1, 1, 0, 0, 0)), f.read(), zipfile.ZIP_DEFLATED)
    return buf.getvalue()


def get_top(body):
    """{"username", "score"} records a score; {"username"} asks for that user's place; {"top": n} asks for the n best."""
    with scores_lock:
        user = body.get("username")
        if user is not None and "score" in body:
            scores[str(user)] = int(body["score"])
        ranked = sorted(scores.items(), key=lambda kv: (-kv[1], kv[0]))
        table = [{"rank": i + 1, "username": u, "score": s} for i, (u, s) in enumerate(ranked)]
    if user is not None:
        mine = [e for e in table if e["username"] == str(user)]
        return mine or [{"rank": None, "username": str(user), "score": 0}]
    return table[: int(body.get("top", 10))]


class Handler(BaseHTTPRequestHandler):
    def log_message(self, *args):
        pass

    def answer(self, code, data, kind="application/json"):
        if not isinstance(data, bytes):
            data = json.dumps(data).encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", kind)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        path = self.path.split("?")[0]
        if path == "/resources/dataversion5.json":
            host = self.headers.get("Host") or "127.0.0.1:%d" % self.server.server_address[1]
            bundles = [{"name": n, "version": v, "link": "http://%s/bundles/%s" % (host, n)} for n, v in versions().items()]
            return self.answer(200, {"bundles": bundles})
        if path.startswith("/bundles/") and path[len("/bundles/"):] in versions():
            return self.answer(200, build_bundle(path[len("/bundles/"):]), "application/zip")
        self.answer(404, {"code": 404, "message": "not found"})

    def do_POST(self):
        if self.path.split("?")[0] != "/api/v1/getTop":
            return self.answer(404, {"code": 404, "message": "not found"})
        raw = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        try:
            body = json.loads(raw.decode("utf-8") or "{}")
            if not isinstance(body, dict):
                raise ValueError("not an object")
            data = get_top(body)
        except (ValueError, TypeError) as e:
            return self.answer(400, {"code": 1, "message": "bad request: %s" % e})
        self.answer(200, {"code": 0, "data": data})


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8085
    server = ThreadingHTTPServer(("127.0.0.1", port), Handler)
    print("stand-in server on http://127.0.0.1:%d" % port, flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
