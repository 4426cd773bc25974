#!/usr/bin/env python3
# Stand-in for the hub's wiki server: the subset of the Confluence REST calls HubWriter makes,
# with Basic auth. Pages (with their version) and attachments are kept in a folder:
#   <folder>/pages/<id>.json                      a page: {"id", "title", "version": {"number"}, "body"}
#   <folder>/attachments/<page id>/<attachment id> an attachment's data (its title in .title)
# A page must exist before HubWriter updates it: create one with
#   python3 hub-server.py <folder> --page <id>
# Run: python3 hub-server.py <folder> <port> <user> <password>, then point the program at it with
# SERVICECONFIG_HUB_URL=http://localhost:<port>/
import base64, json, os, re, sys, threading
from email.parser import BytesParser
from email.policy import HTTP
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

FOLDER = sys.argv[1]
LOCK = threading.Lock()
CONTENT = re.compile(r"^/rest/api/content/(\d+)(/child/attachment(?:/([^/]+)/data)?)?$")


def page_path(page):
    return os.path.join(FOLDER, "pages", page + ".json")


def attachments(page):
    folder = os.path.join(FOLDER, "attachments", page)
    os.makedirs(folder, exist_ok=True)
    return folder


def attachment_list(page):
    folder = attachments(page)
    results = []
    for name in sorted(os.listdir(folder)):
        if name.endswith(".title"):
            with open(os.path.join(folder, name)) as f:
                results.append({"id": name[:-6], "type": "attachment", "title": f.read()})
    return {"results": results, "size": len(results)}


class Hub(BaseHTTPRequestHandler):
    def reply(self, status, body):
        data = json.dumps(body).encode()
        self.send_response(status)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def route(self):
        expected = "Basic " + base64.b64encode(("%s:%s" % (USER, PASSWORD)).encode()).decode()
        if self.headers.get("Authorization") != expected:
            self.reply(401, {"statusCode": 401, "message": "Unauthorized"})
            return None
        match = CONTENT.match(self.path.split("?")[0])
        if not match:
            self.reply(404, {"statusCode": 404, "message": "No such resource"})
            return None
        page = match.group(1)
        if not os.path.exists(page_path(page)):
            self.reply(404, {"statusCode": 404, "message": "No content with id " + page})
            return None
        return match

    def do_GET(self):
        match = self.route()
        if not match:
            return
        if match.group(2):
            self.reply(200, attachment_list(match.group(1)))
        else:
            with open(page_path(match.group(1))) as f:
                self.reply(200, json.load(f))

    def do_PUT(self):
        match = self.route()
        if not match:
            return
        with open(page_path(match.group(1))) as f:
            page = json.load(f)
        update = json.loads(self.rfile.read(int(self.headers["Content-Length"])))
        if update["version"]["number"] != page["version"]["number"] + 1:
            self.reply(409, {"statusCode": 409, "message": "Version must be incremented on update"})
            return
        page.update({"title": update["title"], "type": update["type"], "version": update["version"], "body": update["body"]})
        with open(page_path(match.group(1)), "w") as f:
            json.dump(page, f)
        self.reply(200, page)

    def do_POST(self):
        match = self.route()
        if not match or not match.group(2):
            return match and self.reply(405, {"statusCode": 405, "message": "Method not allowed"})
        body = self.rfile.read(int(self.headers["Content-Length"]))
        form = BytesParser(policy=HTTP).parsebytes(b"Content-Type: " + self.headers["Content-Type"].encode() + b"\r\n\r\n" + body)
        upload = next(p for p in form.iter_parts() if p.get_param("name", header="content-disposition") == "file")
        folder = attachments(match.group(1))
        attachment = match.group(3)
        with LOCK:
            if attachment is None:
                attachment = "att%d" % (len(os.listdir(folder)) // 2 + 1)
                with open(os.path.join(folder, attachment + ".title"), "w") as f:
                    f.write(os.path.basename(upload.get_filename()))
            elif not os.path.exists(os.path.join(folder, attachment + ".title")):
                self.reply(404, {"statusCode": 404, "message": "No attachment " + attachment})
                return
            with open(os.path.join(folder, attachment), "wb") as f:
                f.write(upload.get_payload(decode=True))
        self.reply(200, attachment_list(match.group(1)))


if __name__ == "__main__":
    if sys.argv[2] == "--page":
        os.makedirs(os.path.join(FOLDER, "pages"), exist_ok=True)
        with open(page_path(sys.argv[3]), "w") as f:
            json.dump({"id": sys.argv[3], "type": "page", "title": "Page " + sys.argv[3], "version": {"number": 1}, "body": {}}, f)
    else:
        USER, PASSWORD = sys.argv[3], sys.argv[4]
        ThreadingHTTPServer(("localhost", int(sys.argv[2])), Hub).serve_forever()
