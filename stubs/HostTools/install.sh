#!/bin/sh
# Puts the record.sh stand-in where the setup tools look for the host programs:
# gacutil and DComPerm in the support folder given as $1, regasm and Installutil where
# C:\Windows\Microsoft.NET\Framework{,64}\v2.0.50727\ lands under Mono (/Windows/...).
set -e
here=$(dirname "$(readlink -f "$0")")
mkdir -p "$1"
for name in gacutil.exe DComPerm.exe DComPerm64.exe; do cp "$here/record.sh" "$1/$name"; done
for bits in "" 64; do
  dir="/Windows/Microsoft.NET/Framework$bits/v2.0.50727"
  mkdir -p "$dir"
  for name in regasm.exe Installutil.exe; do cp "$here/record.sh" "$dir/$name"; done
done
