#!/bin/sh
# Stand-in for the Windows sc.exe tool, put on PATH as sc.exe: runs the stand-in program (Program.cs) beside it with Mono.
# Mono starts a managed .exe found through PATH by its bare name, so the name sc.exe must belong to this script.
exec mono "$(dirname "$0")/ScStandIn.exe" "$@"
