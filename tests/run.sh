#!/bin/sh
# Builds everything and runs the tests under mono and Xvfb, with Mono's registry in a new
# temporary folder rather than the machine's.
set -e
top=$(cd "$(dirname "$0")/.." && pwd)
dotnet build -nologo -v q "$top/example/Example.csproj"
export MONO_IOMAP=all MONO_REGISTRY_PATH="$(mktemp -d)"
xvfb-run -a dotnet test "$top/tests"
