#!/usr/bin/env bash
# Builds everything and runs every test project under Mono (xunit.runner.console 2.9.3 from the NuGet cache).
# Exits non-zero when the build or a test fails.
set -u
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build Siemens.sln -nologo -v q || exit 1
runner="$(find "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools" -name xunit.console.exe -path '*net47*' | sort | tail -1)"
[ -n "$runner" ] || { echo "xunit.runner.console 2.9.3 not restored" >&2; exit 1; }
rc=0
for dll in out/test/bin/*.Tests.dll; do
  # One test at a time: the code keeps one working context per thread and process-wide registries.
  xvfb-run -a mono "$runner" "$dll" -noshadow -parallel none || rc=1
done
exit $rc
