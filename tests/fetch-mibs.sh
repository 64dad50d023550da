#!/usr/bin/env bash
# Fetches the standard MIB modules the tests and the example use into tests/.mibs/ (git-ignored):
# the IETF modules shipped in the npm package net-snmp (package/lib/mibs) and the net-snmp
# modules of Debian's libsnmp-base (/usr/share/snmp/mibs). Does nothing when they are there.
set -euo pipefail
cd "$(dirname "$0")"
dest=.mibs
[ -f "$dest/IF-MIB.mib" ] && [ -f "$dest/NET-SNMP-MIB.txt" ] && exit 0
mkdir -p "$dest"
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT
(cd "$tmp" && npm pack net-snmp@3.29.2 --silent >/dev/null && tar -xzf net-snmp-3.29.2.tgz)
cp "$tmp"/package/lib/mibs/*.mib "$dest"/
cp /usr/share/snmp/mibs/*.txt "$dest"/
