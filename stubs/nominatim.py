#!/usr/bin/env python3
"""Stand-in for the Nominatim geocoding service (https://nominatim.openstreetmap.org/), which can't
be had here. It answers the two calls Model/GIS/OpenStreetMap/Nominatim.cs makes, in Nominatim's
JSON, from the places in nominatim.json beside it:

  GET /search/{query}?format=json&limit=N   places whose display name holds every word of the query
  GET /search?q={query}&format=json&limit=N (the same)
  GET /reverse?format=json&lat=..&lon=..    the nearest place within 1 km, else {"error": ...}

Usage: stubs/nominatim.py [port] [host]   (defaults 8085, 127.0.0.1); point the application's
<nominatim url="http://127.0.0.1:8085/" /> at it.
"""
import json
import math
import os
import re
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, unquote, urlparse

with open(os.path.join(os.path.dirname(os.path.abspath(__file__)), "nominatim.json"), encoding="utf-8") as f:
    PLACES = json.load(f)


def words(text):
    return re.findall(r"\w+", text.lower())


def search(query, limit):
    wanted = words(query)
    if not wanted:
        return []
    found = [p for p in PLACES if all(w in words(p["display_name"]) for w in wanted)]
    return [{"lat": p["lat"], "lon": p["lon"], "display_name": p["display_name"]} for p in found[:limit]]


def distance_km(lat1, lon1, lat2, lon2):
    lat1, lon1, lat2, lon2 = map(math.radians, (lat1, lon1, lat2, lon2))
    a = math.sin((lat2 - lat1) / 2) ** 2 + math.cos(lat1) * math.cos(lat2) * math.sin((lon2 - lon1) / 2) ** 2
    return 2 * 6371 * math.asin(min(1.0, math.sqrt(a)))


def reverse(lat, lon):
    best = min(PLACES, key=lambda p: distance_km(lat, lon, float(p["lat"]), float(p["lon"])))
    if distance_km(lat, lon, float(best["lat"]), float(best["lon"])) > 1.0:
        return {"error": "Unable to geocode"}
    return {"lat": best["lat"], "lon": best["lon"], "display_name": best["display_name"], "address": best["address"]}


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlparse(self.path)
        args = {k: v[0] for k, v in parse_qs(url.query).items()}
        try:
            limit = int(args.get("limit", "10"))
            if url.path.startswith("/search"):
                query = unquote(url.path[len("/search/"):]) if url.path.startswith("/search/") else args.get("q", "")
                body = search(query, limit)
            elif url.path == "/reverse":
                body = reverse(float(args["lat"]), float(args["lon"]))
            else:
                self.send_error(404)
                return
        except (KeyError, ValueError):
            self.send_error(400)
            return
        data = json.dumps(body).encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8085
    host = sys.argv[2] if len(sys.argv) > 2 else "127.0.0.1"
    ThreadingHTTPServer((host, port), Handler).serve_forever()
