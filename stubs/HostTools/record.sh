#!/bin/sh
# Stand-in for the Windows host programs that the setup tools start (regasm, gacutil, Installutil,
# DComPerm, an installer or uninstaller): appends the full path it was started as and each argument,
# in brackets, to $HOST_TOOLS_LOG (default: host-tools.log in the current folder).
log="${HOST_TOOLS_LOG:-host-tools.log}"
printf '%s' "$0" >> "$log"
for arg in "$@"; do printf ' [%s]' "$arg" >> "$log"; done
echo >> "$log"
