#!/usr/bin/env python3
"""Заглушка (stand-in) сервера данных для кнопки "Передача" на вкладке Технология (btnSendToServer_Click).

Принимает POST multipart/form-data (CMD=DevVal, DATA=файл) так, как его шлет программа, и сохраняет
часть DATA в папку как <номер>.dat. Программа считает в Content-Length только данные до конца файла,
поэтому читается ровно Content-Length байт.

Запуск: python3 stubs/data_server.py <порт> <папка>
"""
import http.server
import os
import re
import sys


class Handler(http.server.BaseHTTPRequestHandler):
    def do_POST(self):
        body = self.rfile.read(int(self.headers['Content-Length']))
        boundary = b'--' + re.search(r'boundary=(\S+)', self.headers['Content-Type']).group(1).encode()
        parts = body.split(boundary)
        for i, part in enumerate(parts):
            head, _, data = part.partition(b'\r\n\r\n')
            if b'name="DATA"' in head:
                if i < len(parts) - 1:          # перед следующей границей стоит \r\n
                    data = data[:-2]
                with open(os.path.join(folder, '%d.dat' % len(os.listdir(folder))), 'wb') as f:
                    f.write(data)
        self.send_response(200)
        self.end_headers()


if __name__ == '__main__':
    folder = sys.argv[2]
    os.makedirs(folder, exist_ok=True)
    http.server.HTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()
