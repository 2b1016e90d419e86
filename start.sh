#!/usr/bin/env bash
# Builds and starts the program (out/bin/Starter.exe) under Mono; switches are passed on.
# "-project PATH" is passed as "-project=PATH", the form CommandLineArguments reads, with the full path
# written as the code expects it ('\' separators, which MONO_IOMAP=all maps).
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Starter/Starter.csproj -nologo -v q >/dev/null || { dotnet build Starter/Starter.csproj -nologo -v q; exit 1; }
args=()
while [ $# -gt 0 ]; do
  if [ "$1" = "-project" ] && [ $# -gt 1 ]; then
    full="$(cd "$(dirname "$2")" 2>/dev/null && echo "$(pwd)/$(basename "$2")" || echo "$2")"
    args+=("-project=${full//\//\\}"); shift 2
  else args+=("$1"); shift; fi
done
exec mono out/bin/Starter.exe "${args[@]}"
