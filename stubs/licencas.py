#!/usr/bin/env python3
"""Stand-in for the licence server, which can't be had: a small HTTP server on 127.0.0.1.

It takes the POST field "dados" as ClassLicenceKey.EnviaDadosParaServidor sends it (Base64 of
ClassChamp.EncriptaPHP of the licence's JSON), decrypts it, prints the key and product that it
received, and always refuses: it answers "LIC?@NL" (licence not found), encoded the way that
EnviaDadosParaServidor decodes its answer.

Usage: python3 stubs/licencas.py PORT
"""
import base64
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs

from cryptography.hazmat.primitives import padding
from cryptography.hazmat.primitives.ciphers import Cipher, algorithms, modes

CHAVE = b"PLACEHOLDER_KEY!"  # the fixed key of ClassChamp.EncriptaPHP and DecriptaPHP
RECUSA = "LIC?@NL"


def encripta_php(texto):
    preenchedor = padding.PKCS7(128).padder()
    dados = preenchedor.update(texto.encode()) + preenchedor.finalize()
    cifrador = Cipher(algorithms.AES(CHAVE), modes.ECB()).encryptor()
    return base64.b64encode(cifrador.update(dados) + cifrador.finalize()).decode()


def decripta_php(texto):
    decifrador = Cipher(algorithms.AES(CHAVE), modes.ECB()).decryptor()
    dados = decifrador.update(base64.b64decode(texto)) + decifrador.finalize()
    removedor = padding.PKCS7(128).unpadder()
    return (removedor.update(dados) + removedor.finalize()).decode()


class Licencas(BaseHTTPRequestHandler):
    def do_POST(self):
        corpo = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode()
        dados = parse_qs(corpo)["dados"][0]
        licenca = json.loads(decripta_php(base64.b64decode(dados).decode()))
        print("chave:", licenca.get("Chave"), "produto:", licenca.get("Produto"), flush=True)
        resposta = base64.b64encode(encripta_php(RECUSA).encode())
        self.send_response(200)
        self.send_header("Content-Type", "text/plain")
        self.send_header("Content-Length", str(len(resposta)))
        self.end_headers()
        self.wfile.write(resposta)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Licencas).serve_forever()
