#!/usr/bin/env bash
# Builds the web project and serves it on http://127.0.0.1:8080/: nginx in front, fastcgi-mono-server4 (ASP.NET on Mono) behind.
# ASP.NET runs StructuremapMvc.Start (through WebActivator) when the application starts, that is at the first request.
set -eu
cd "$(dirname "$0")"
dotnet build src/FV2016.IoC/FV2016.IoC.csproj -v q -nologo
mkdir -p /tmp/backend-web
nginx -p "$PWD/src/FV2016.IoC/" -c "$PWD/stubs/nginx.conf" &
trap 'kill $!' EXIT
cd src/FV2016.IoC
fastcgi-mono-server4 /applications=/:. /socket=tcp:127.0.0.1:9000
