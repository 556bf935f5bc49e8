#!/usr/bin/env python3
# Stand-in for every server the programs call: one loopback HTTP server on
# 127.0.0.1:$DH_SERVER_PORT (default 8642), reached as the http_proxy, so requests arrive with
# absolute-URI request lines ("GET http://host/path") and the original Host header. It keeps what
# it receives under $DH_SERVER_DATA (default stubs/run/server). What it answers:
#
# - Driver store SOAP 1.1 service (POST, any host, SOAPAction .../FindUpdates or .../ReportResults,
#   as the DriverStoreService proxy of 009 sends them). FindUpdates matches the request's devices
#   (hardware ids, compatible ids and the device id without its instance part; current driver
#   version and date; System.Os Arch and Major/Minor; Ignores.Drivers and Ignores.Hardware) against
#   the INF packages of stubs/server/catalog/ (one folder a package) and answers, per device, the
#   newest package that is newer than its driver. Requests and answers are kept in
#   driverstore/requests/, ReportResults bodies in driverstore/results/.
# - Driver packages: GET http://HOST/download?package=FOLDER[&...] answers the catalog folder as a
#   zip file (with its Content-Length); FindUpdates gives these URLs on the host it was called on.
# - Feeds, on any host: /advertisements.xml and /directx.xml answer stubs/server/feeds/*.xml.
#   The DirectX feed is <directx><version>V</version><title>T</title><url>U</url></directx>:
#   the latest DirectX runtime's version (a System.Version string), its title and download page.
# - Static files: GET http://HOST/PATH answers stubs/server/www/HOST/PATH when it exists (the
#   updater's definition and files). GET of a host's root answers 200 (the connectivity check).
# - Licence services, which always refuse: SOAP Activate/Deactivate answer an ActivationInfo
#   with Validity SerialKeyInvalid, no instances and an expiry in the past; the serial check
#   (multipart POST to .../application/serial) answers <driverhound><serialError>1</serialError>
#   </driverhound>. Requests are kept in licence/.
# - Uploads: the files of any other multipart POST (the report upload) are kept in
#   uploads/HOST/PATH/; any other SOAP call is kept in soap/OPERATION/ and answered with an empty
#   OPERATIONResponse; any other POST is kept in posts/HOST/ and answered 200 with an empty body.
import datetime
import email.parser
import email.policy
import io
import itertools
import mimetypes
import os
import re
import sys
import threading
import uuid
import zipfile
import zlib
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit
from xml.sax.saxutils import escape

HERE = os.path.dirname(os.path.abspath(__file__))
CATALOG = os.path.join(HERE, "catalog")
FEEDS = os.path.join(HERE, "feeds")
WWW = os.path.join(HERE, "www")
DATA = os.environ.get("DH_SERVER_DATA") or os.path.join(HERE, "..", "run", "server")
PORT = int(os.environ.get("DH_SERVER_PORT") or 8642)

SOAP_NS = "http://schemas.xmlsoap.org/soap/envelope/"
DRIVER_NS = "http://schemas.datacontract.org/2004/07/Cytebex.DriverHound.DriverService"
ACTIVATION_NS = "http://schemas.datacontract.org/2004/07/ActivationServiceModel"

_counter = itertools.count(1)


def keep(folder, name, data):
    """Writes data to DATA/folder/<time>-<n>-name and returns the path."""
    path = os.path.join(DATA, folder)
    os.makedirs(path, exist_ok=True)
    stamp = datetime.datetime.now().strftime("%Y%m%d-%H%M%S")
    path = os.path.join(path, "%s-%d-%s" % (stamp, next(_counter), re.sub(r"[^\w.-]", "_", name)))
    with open(path, "wb") as f:
        f.write(data if isinstance(data, bytes) else data.encode("utf-8"))
    return path


# ---- INF packages --------------------------------------------------------------------------------

def read_inf(path):
    """Sections of an INF file: lower-case name -> list of (key, [values]) with %strings% put in."""
    raw = open(path, "rb").read()
    text = raw.decode("utf-16") if raw[:2] in (b"\xff\xfe", b"\xfe\xff") else raw.decode("utf-8", "replace")
    sections, current = {}, None
    for line in text.splitlines():
        line = re.sub(r';(?=(?:[^"]*"[^"]*")*[^"]*$).*', "", line).strip()
        if not line:
            continue
        if line.startswith("[") and line.endswith("]"):
            current = sections.setdefault(line[1:-1].strip().lower(), [])
        elif current is not None:
            key, sep, value = line.partition("=")
            current.append((key.strip() if sep else None, [v.strip() for v in (value if sep else key).split(",")]))
    strings = {k.lower(): v[0].strip('"') for k, v in sections.get("strings", []) if k}

    def expand(s):
        return re.sub(r"%([^%]+)%", lambda m: strings.get(m.group(1).lower(), m.group(0)), s) if s else s
    return {name: [(expand(k), [expand(v) for v in vals]) for k, vals in lines] for name, lines in sections.items()}


def version_key(version):
    return tuple(int(p) if p.isdigit() else 0 for p in (version or "").split("."))


class Package(object):
    def __init__(self, folder):
        self.folder = folder
        path = os.path.join(CATALOG, folder)
        self.inf = next(f for f in sorted(os.listdir(path)) if f.lower().endswith(".inf"))
        self.sections = read_inf(os.path.join(path, self.inf))
        values = dict((k.lower(), v) for k, v in self.sections.get("version", []) if k)
        date, self.version = (values.get("driverver", ["", ""]) + [""])[:2]
        month, day, year = (int(p) for p in date.split("/"))
        self.date = datetime.date(year, month, day)
        self.id = str(zlib.crc32(folder.encode("utf-8")) & 0x7FFFFFFF)

    def models(self, arch, os_version):
        """(description, hardware id) of the models sections that apply to arch and OS version."""
        for _, values in self.sections.get("manufacturer", []):
            base, decorations = values[0], [d for d in values[1:] if d]
            best = None
            for decoration in decorations:
                parts = decoration.lower().split(".")
                target = [int(p) for p in parts[1:3] if p.isdigit()]
                if parts[0] not in ("nt", arch) or (os_version and tuple(target) > os_version):
                    continue
                rank = (parts[0] == arch, tuple(target))
                if best is None or rank > best[0]:
                    best = (rank, decoration)
            if best is not None:
                name = base + "." + best[1]
            elif arch == "ntx86" or not decorations:
                name = base
            else:
                continue
            for description, ids in self.sections.get(name.lower(), []):
                for hwid in ids[1:]:
                    yield description, hwid

    def zip(self):
        data = io.BytesIO()
        with zipfile.ZipFile(data, "w", zipfile.ZIP_DEFLATED) as z:
            path = os.path.join(CATALOG, self.folder)
            for root, _, files in os.walk(path):
                for f in sorted(files):
                    z.write(os.path.join(root, f), os.path.relpath(os.path.join(root, f), path))
        return data.getvalue()


def catalog():
    return [Package(f) for f in sorted(os.listdir(CATALOG)) if os.path.isdir(os.path.join(CATALOG, f))]


# ---- SOAP ----------------------------------------------------------------------------------------

def local(tag):
    return tag.rsplit("}", 1)[-1]


def child(element, name):
    if element is not None:
        for c in element:
            if local(c.tag) == name:
                return c
    return None


def text(element, name):
    c = child(element, name)
    return c.text.strip() if c is not None and c.text else None


def items(element, name):
    c = child(element, name)
    return list(c) if c is not None else []


def parse_date(value):
    try:
        return datetime.date(*(int(p) for p in value[:10].split("-")))
    except (TypeError, ValueError):
        return None


def device_ids(device):
    """Hardware ids, compatible ids and the device id without its instance part, in upper case."""
    ids = [text(i, "Value") for i in items(device, "HardwareIDs") + items(device, "CompatibleIDs")]
    device_id = text(device, "Id")
    if device_id and "\\" in device_id:
        ids.append(device_id.rsplit("\\", 1)[0])
    return [i.upper() for i in ids if i]


def find_updates(request, host):
    """The DriverUpdate elements of the answer (as XML text) for a DriverRequest element."""
    os_info = child(child(request, "System"), "Os")
    arch = (os_info.get("Arch") if os_info is not None else None) or "ntx86"
    os_version = None
    if os_info is not None and os_info.get("Major"):
        os_version = (int(os_info.get("Major")), int(os_info.get("Minor") or 0))
    ignores = child(request, "Ignores")
    ignored_devices = set(text(d, "DeviceId") for d in items(ignores, "Drivers")) - {None}
    ignored_ids = set((text(h, "Value") or "").upper() for h in items(ignores, "Hardware"))
    # The models that apply to the PC, of each package, once for every device.
    offers = [(package, list(package.models(arch.lower(), os_version))) for package in catalog()]
    answer = []
    for device in items(request, "Devices"):
        driver = child(device, "CurrentDriver")
        device_id = text(device, "Id") or text(driver, "DeviceId")
        if device_id in ignored_devices or (driver is not None and text(driver, "DeviceId") in ignored_devices):
            continue
        ids = [i for i in device_ids(device) if i not in ignored_ids]
        current = (version_key(text(driver, "CurrentDriverVersion")), parse_date(text(driver, "CurrentDriverDate")) or datetime.date.min)
        best = None
        for package, models in offers:
            for description, hwid in models:
                if hwid.upper() in ids:
                    offer = (version_key(package.version), package.date)
                    if offer > current and (best is None or offer > best[0]):
                        best = (offer, package, description, hwid)
                    break
        if best is None:
            continue
        _, package, description, hwid = best
        fields = [("DeviceId", device_id), ("DownloadUrl", "http://%s/download?package=%s" % (host, package.folder)),
                  ("DriverId", package.id), ("InstallHwid", hwid), ("Name", description),
                  ("NewDate", package.date.isoformat() + "T00:00:00"), ("NewVersion", package.version),
                  ("PropositionId", str(zlib.crc32((device_id + package.folder).encode("utf-8")) & 0x7FFFFFFF)),
                  ("RunFile", package.inf)]
        answer.append("<DriverUpdate>%s</DriverUpdate>" % "".join("<%s>%s</%s>" % (k, escape(v or ""), k) for k, v in fields))
    return answer


def activation_refusal():
    now = datetime.datetime.now().replace(microsecond=0)
    return ('<ActivatedInstances>0</ActivatedInstances><Date>%s</Date><Expires>%s</Expires>'
            '<InstancesNumber>0</InstancesNumber><Validity>SerialKeyInvalid</Validity>'
            % (now.isoformat(), (now - datetime.timedelta(days=1)).isoformat()))


def soap(operation, body, host, received):
    """The content of the OPERATIONResponse element for a SOAP call."""
    if operation == "FindUpdates":
        session = str(uuid.uuid4())
        updates = find_updates(child(body, "request"), host)
        result = ('<FindUpdatesResult xmlns:d="%s"><d:DeviceDrivers xmlns="%s">%s</d:DeviceDrivers>'
                  '<d:SessionId>%s</d:SessionId></FindUpdatesResult>' % (DRIVER_NS, DRIVER_NS, "".join(updates), session))
        keep("driverstore/requests", session + ".xml", received)
        keep("driverstore/requests", session + ".answer.xml", result)
        return result
    if operation == "ReportResults":
        keep("driverstore/results", (text(body, "sessionId") or "nosession") + ".xml", received)
        return ""
    if operation in ("Activate", "Deactivate"):
        keep("licence", operation + ".xml", received)
        return '<%sResult xmlns:a="%s">%s</%sResult>' % (
            operation, ACTIVATION_NS, re.sub(r"<(/?)(\w+)>", r"<\1a:\2>", activation_refusal()), operation)
    keep("soap/" + operation, operation + ".xml", received)
    return ""


# ---- HTTP ----------------------------------------------------------------------------------------

class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def target(self):
        url = urlsplit(self.path)
        host = url.netloc or self.headers.get("Host", "localhost")
        return host.lower(), url.path or "/", parse_qs(url.query)

    def answer(self, status, body=b"", content_type="text/xml; charset=utf-8", head=False):
        body = body.encode("utf-8") if isinstance(body, str) else body
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.send_header("Connection", "close")
        self.end_headers()
        if not head:
            self.wfile.write(body)

    def do_HEAD(self):
        self.do_GET(head=True)

    def do_GET(self, head=False):
        host, path, query = self.target()
        static = os.path.normpath(os.path.join(WWW, host, path.lstrip("/")))
        name = os.path.basename(path)
        if static.startswith(WWW + os.sep) and os.path.isfile(static):
            with open(static, "rb") as f:
                return self.answer(200, f.read(), mimetypes.guess_type(static)[0] or "application/octet-stream", head)
        if name in ("advertisements.xml", "directx.xml"):
            with open(os.path.join(FEEDS, name), "rb") as f:
                return self.answer(200, f.read(), head=head)
        if path == "/download":
            package = (query.get("package") or [""])[0]
            if package in os.listdir(CATALOG):
                return self.answer(200, Package(package).zip(), "application/zip", head)
        if path == "/":
            return self.answer(200, "<html><body>%s</body></html>" % escape(host), "text/html", head)
        self.answer(404, "Not found", "text/plain", head)

    def do_POST(self):
        host, path, _ = self.target()
        data = self.rfile.read(int(self.headers.get("Content-Length") or 0))
        content_type = self.headers.get("Content-Type", "")
        if "multipart/form-data" in content_type:
            message = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(
                b"Content-Type: " + content_type.encode("latin-1") + b"\r\n\r\n" + data)
            parts = [p for p in message.iter_parts() if p.get_filename()]
            if path.endswith("/application/serial"):
                for part in parts:
                    keep("licence", "serial.xml", part.get_payload(decode=True))
                return self.answer(200, "<driverhound><serialError>1</serialError></driverhound>")
            for part in parts:
                keep(os.path.join("uploads", host, path.strip("/")), part.get_filename(), part.get_payload(decode=True))
            return self.answer(200)
        if self.headers.get("SOAPAction") is not None or content_type.startswith("application/soap+xml"):
            try:
                envelope = ET.fromstring(data)
                operation_element = next(iter(child(envelope, "Body")))
            except (ET.ParseError, StopIteration, TypeError):
                return self.answer(400, "Bad SOAP request", "text/plain")
            operation = local(operation_element.tag)
            namespace = operation_element.tag[1:].split("}")[0] if operation_element.tag.startswith("{") else ""
            content = soap(operation, operation_element, host, data)
            return self.answer(200, '<?xml version="1.0" encoding="utf-8"?><s:Envelope xmlns:s="%s"><s:Body>'
                                    '<%sResponse xmlns="%s">%s</%sResponse></s:Body></s:Envelope>'
                               % (SOAP_NS, operation, namespace, content, operation))
        keep(os.path.join("posts", host), path.strip("/").replace("/", "_") or "root",
             str(self.headers).encode("utf-8") + b"\r\n" + data)
        self.answer(200)

    def log_message(self, format, *args):
        sys.stderr.write("%s %s\n" % (datetime.datetime.now().strftime("%H:%M:%S"), format % args))


if __name__ == "__main__":
    os.makedirs(DATA, exist_ok=True)
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
