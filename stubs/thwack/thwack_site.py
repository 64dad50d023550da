#!/usr/bin/env python3
"""Stand-in for the community site ("thwack") that NetDevMonitor imports monitors from and shares them to.

Serves, on 127.0.0.1 only, from a folder of monitor files (<id>.undp, each a <CustomPollers> document):
  GET  /productfeeds/contentlibrary.aspx   the RSS feed ThwackListControl reads (one item per file)
  POST /api/downloadfromproduct.ashx       Username, Password, fileid -> the file; 401 on wrong credentials
  POST /api/uploadfromproduct.ashx         Username, Password, file (the XML) -> stores <next id>.undp, answers the id
The one account is set with --user/--password (default demo / thwack).
"""
import argparse, email.utils, glob, os, re, threading, xml.etree.ElementTree as ET
from http.server import ThreadingHTTPServer, BaseHTTPRequestHandler
from urllib.parse import parse_qs, urlsplit

lock = threading.Lock()
downloads = {}


def monitors(folder):
    """(id, path, first CustomPoller element, Author) for every readable file, by id."""
    found = []
    for path in glob.glob(os.path.join(folder, '*.undp')):
        name = os.path.basename(path)[:-5]
        if not name.isdigit():
            continue
        try:
            root = ET.parse(path).getroot()
        except ET.ParseError:
            continue
        poller = root.find('CustomPoller')
        if poller is not None:
            found.append((int(name), path, poller, root.get('Author', '')))
    return sorted(found)


class Site(BaseHTTPRequestHandler):
    def answer(self, status, body=b'', kind='text/plain'):
        self.send_response(status)
        self.send_header('Content-Type', kind)
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def do_GET(self):
        if urlsplit(self.path).path != '/productfeeds/contentlibrary.aspx':
            return self.answer(404)
        base = 'http://%s:%d' % self.server.server_address
        rss = ET.Element('rss', version='2.0')
        channel = ET.SubElement(rss, 'channel')
        ET.SubElement(channel, 'title').text = 'Network Device Monitors'
        for fid, path, poller, author in monitors(self.server.folder):
            item = ET.SubElement(channel, 'item')
            ET.SubElement(item, 'title').text = poller.get('UniqueName', '')
            ET.SubElement(item, 'link').text = '%s/files/folders/%d/download.aspx' % (base, fid)
            ET.SubElement(item, 'pubdate').text = email.utils.formatdate(os.path.getmtime(path), usegmt=True)
            ET.SubElement(item, 'creator').text = author
            ET.SubElement(item, 'downloads').text = str(downloads.get(fid, 0))
            ET.SubElement(item, 'enclosure', url='%s/files/%d.undp' % (base, fid),
                          length=str(os.path.getsize(path)), type='text/xml')
            ET.SubElement(item, 'description').text = poller.get('Description', '')
            ET.SubElement(item, 'downloadid').text = str(fid)
        self.answer(200, ET.tostring(rss, encoding='utf-8'), 'text/xml; charset=utf-8')

    def do_POST(self):
        form = parse_qs(self.rfile.read(int(self.headers.get('Content-Length', 0))).decode('utf-8'))
        field = lambda name: form.get(name, [''])[0]
        path = urlsplit(self.path).path
        if path not in ('/api/downloadfromproduct.ashx', '/api/uploadfromproduct.ashx'):
            return self.answer(404)
        if (field('Username'), field('Password')) != (self.server.user, self.server.password):
            return self.answer(401, b'Unauthorized')
        folder = self.server.folder
        if path == '/api/downloadfromproduct.ashx':
            fid = field('fileid').strip()
            file = os.path.join(folder, fid + '.undp')
            if not re.fullmatch(r'\d+', fid) or not os.path.isfile(file):
                return self.answer(404, b'No such file')
            with lock:
                downloads[int(fid)] = downloads.get(int(fid), 0) + 1
            with open(file, 'rb') as f:
                return self.answer(200, f.read(), 'text/xml; charset=utf-8')
        try:
            root = ET.fromstring(field('file').encode('utf-8'))
        except ET.ParseError:
            return self.answer(400, b'Not a monitor file')
        poller = root.find('CustomPoller')
        if root.tag != 'CustomPollers' or poller is None or not poller.get('UniqueName', '').strip():
            return self.answer(400, b'Not a monitor file')
        root.set('Author', field('Username'))
        with lock:
            fid = max([m[0] for m in monitors(folder)] + [100]) + 1
            ET.ElementTree(root).write(os.path.join(folder, '%d.undp' % fid), encoding='utf-8', xml_declaration=True)
        self.answer(200, str(fid).encode())


def main():
    here = os.path.dirname(os.path.abspath(__file__))
    p = argparse.ArgumentParser(description=__doc__.splitlines()[0])
    p.add_argument('--port', type=int, default=8087)
    p.add_argument('--folder', default=os.path.join(here, 'monitors'))
    p.add_argument('--user', default='demo')
    p.add_argument('--password', default='thwack')
    a = p.parse_args()
    os.makedirs(a.folder, exist_ok=True)
    server = ThreadingHTTPServer(('127.0.0.1', a.port), Site)
    server.folder, server.user, server.password = a.folder, a.user, a.password
    print('thwack stand-in on http://127.0.0.1:%d, folder %s' % (a.port, a.folder), flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
