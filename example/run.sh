#!/bin/sh
# Builds the example and starts it under mono with the stand-ins from stubs/: the Windows folder,
# the installed voices (a temporary copy of stubs/registry) and IExplore.
set -e
top=$(cd "$(dirname "$0")/.." && pwd)
dotnet build -nologo -v q "$top/example/Example.csproj"
registry=$(mktemp -d)
cp -r "$top/stubs/registry/." "$registry"
SystemRoot="$top/stubs/windows" MONO_IOMAP=all MONO_REGISTRY_PATH="$registry" PATH="$top/stubs:$PATH" \
	mono "$top/example/bin/Debug/net48/Example.exe"
