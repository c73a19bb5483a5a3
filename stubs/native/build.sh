#!/bin/sh
# Builds the native stand-ins into <out>: DllImport("name") on Linux finds lib<name>.so, and
# DllImport("libcefcom") / DllImport("libhttp") find libcefcom.so / libhttp.so.
set -e
out="${1:?usage: build.sh <output dir>}"
here="$(cd "$(dirname "$0")" && pwd)"
mkdir -p "$out"
cc="${CC:-cc}"
"$cc" -shared -fPIC -O2 -o "$out/libnative_media.so" "$here/native_media.c"
"$cc" -shared -fPIC -O2 -o "$out/libvideocodec.so" "$here/videocodec.c"
"$cc" -shared -fPIC -O2 -o "$out/libcefcom.so" "$here/libcefcom.c"
"$cc" -shared -fPIC -O2 -o "$out/libhttp.so" "$here/libhttp.c"
