#!/usr/bin/env python3
"""A stand-in for the device cloud's account service that CustomSeries.VifyUserName posts to.

Answers POST /woommonbbc/{Register,Login,ServerCfgValues,ModifyGroup,DelDeviceId,GetSensorHistoryData}
(form fields as VifyUserName sends them) with the JSON its result classes read. Accounts, devices,
server table and sensor samples start from account_service.json; all changes live in memory.

    python3 stubs/account_service.py [port] [datafile]     (port 0: any free port; default 8005)

Prints "listening on 127.0.0.1:<port>" once it accepts requests.
"""
import json, os, random, sys, threading
from http.server import HTTPServer, BaseHTTPRequestHandler
from urllib.parse import parse_qs

lock = threading.Lock()


def fail(msg):
    return {"REA": 1, "MSG": msg}


class Service:
    def __init__(self, data):
        self.servers = data["servers"]
        self.users = {u["NUI"]: u for u in data["users"]}
        self.samples = data["samples"]

    def Register(self, f):
        nui = str(random.randint(10**15, 10**16 - 1))
        while nui in self.users:
            nui = str(random.randint(10**15, 10**16 - 1))
        self.users[nui] = {"NUI": nui, "NAME": f.get("Name", ""), "PASS": f.get("Password", ""), "DeviceList": []}
        return {"REA": 0, "NUI": nui}

    def user(self, f, uid="PUI", checkpass=False):
        u = self.users.get(f.get(uid, ""))
        return u if u and (not checkpass or u["PASS"] == f.get("Password")) else None

    def Login(self, f):
        u = self.user(f, "UserID", True)
        return dict(u, REA=0) if u else fail("用户名或密码错误")

    def ServerCfgValues(self, f):
        i = int(f.get("index", "-1") or -1)
        return dict(self.servers[i], REA=0) if 0 <= i < len(self.servers) else fail("服务器序号不存在")

    def device(self, f, checkpass=False):
        u = self.user(f, "PUI", checkpass)
        return next((d for d in u["DeviceList"] if d["did"] == f.get("TUI")), None) if u else None

    def ModifyGroup(self, f):
        d = self.device(f, True)
        if not d:
            return fail("用户名、密码或设备错误")
        d["name"], d["gp"] = f.get("Name", ""), f.get("Group", "")
        return {"REA": 0}

    def DelDeviceId(self, f):
        d = self.device(f)
        if not d:
            return fail("设备不存在")
        self.users[f["PUI"]]["DeviceList"].remove(d)
        return {"REA": 0}

    def GetSensorHistoryData(self, f):
        u = self.user(f)
        if not u:
            return fail("用户不存在")
        mine = {u["NUI"]} | {d["did"] for d in u["DeviceList"]}
        start, end = f.get("StartTime", ""), f.get("EndTime", "")
        found = sorted((s for s in self.samples if s["SUI"] in mine
                        and (not f.get("STY") or str(s["STY"]) == f["STY"])
                        and (not start or s["MST"] >= start) and (not end or s["MST"] <= end)),
                       key=lambda s: s["MST"])
        count = int(f.get("Count") or len(found))
        return {"REA": 0, "data": found[:count]}


CALLS = ("Register", "Login", "ServerCfgValues", "ModifyGroup", "DelDeviceId", "GetSensorHistoryData")


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        prefix, _, name = self.path.rpartition("/")
        if prefix != "/woommonbbc" or name not in CALLS:
            self.send_error(404)
            return
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        fields = {k: v[0] for k, v in parse_qs(body, keep_blank_values=True).items()}
        with lock:
            try:
                result = getattr(service, name)(fields)
            except ValueError as e:
                result = fail(str(e))
            out = json.dumps(result, ensure_ascii=False, sort_keys=True).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(out)))
        self.end_headers()
        self.wfile.write(out)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8005
    path = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "account_service.json")
    with open(path, encoding="utf-8") as fh:
        service = Service(json.load(fh))
    server = HTTPServer(("127.0.0.1", port), Handler)
    print("listening on 127.0.0.1:%d" % server.server_port, flush=True)
    server.serve_forever()
