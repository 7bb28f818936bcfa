#!/usr/bin/env python3
"""Stand-in for three outside services that the library reaches, on one port of 127.0.0.1:

- the WEBPOS service of one cash register (POST /WEBPOS/JsonSelectPOSKEY and
  /WEBPOS/JsonSelectTSQLHisSaleTran), answering a ServiceResultStatus as JSON;
- the weather bureau's RSS feeds, reached as an HTTP proxy: GET http://.../rss/forecast/36_NN.xml
  serves stubs/cwb/36_NN.xml, 404 where there is no such file;
- LINE Notify (POST /api/notify), which appends each accepted notification to a log file.

Usage: stub.py PORT ECR_NO TOKEN LOGFILE
"""
import json
import os
import sys
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PORT, ECR_NO, TOKEN, LOGFILE = int(sys.argv[1]), sys.argv[2], sys.argv[3], sys.argv[4]
CWB = os.path.join(os.path.dirname(os.path.abspath(__file__)), "cwb")


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def reply(self, code, body, ctype="application/json; charset=utf-8"):
        data = body if isinstance(body, bytes) else json.dumps(body, ensure_ascii=False).encode("utf-8")
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        name = os.path.basename(urllib.parse.urlsplit(self.path).path)
        path = os.path.join(CWB, name)
        if "/rss/forecast/" in self.path and os.path.isfile(path):
            with open(path, "rb") as f:
                self.reply(200, f.read(), "application/xml; charset=utf-8")
        else:
            self.reply(404, {"error": "not found"})

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        path = urllib.parse.urlsplit(self.path).path
        if path.startswith("/WEBPOS/"):
            service = path[len("/WEBPOS/"):]
            req = json.loads(body)
            ecr = req if isinstance(req, str) else req.get("ECR_NO", "")
            if ecr == ECR_NO:
                self.reply(200, {"ServiceName": service, "ServiceMessage": "收銀機 %s 已完成" % ecr, "ServiceStatus": 0})
            else:
                self.reply(200, {"ServiceName": service, "ServiceMessage": "非本機號 %s" % ecr, "ServiceStatus": 1})
        elif path == "/api/notify":
            form = {k: v[0] for k, v in urllib.parse.parse_qs(body, keep_blank_values=True).items()}
            if self.headers.get("Authorization", "") != "Bearer " + TOKEN:
                self.reply(401, {"status": 401, "message": "Invalid access token"})
            elif not form.get("message"):
                self.reply(400, {"status": 400, "message": "message: must not be empty"})
            else:
                with open(LOGFILE, "a", encoding="utf-8") as f:
                    f.write(json.dumps(form, ensure_ascii=False) + "\n")
                self.reply(200, {"status": 200, "message": "ok"})
        else:
            self.reply(404, {"error": "not found"})

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
