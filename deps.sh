#!/bin/bash
# Installs the Debian packages that building and running under Mono need, when they are missing (as root).
missing=$(for p in mono-devel libmono-system-windows-forms4.0-cil libgdiplus xvfb xauth; do dpkg -s "$p" >/dev/null 2>&1 || echo "$p"; done)
if [ -n "$missing" ]; then
	apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq --no-install-recommends $missing >/dev/null || exit 1
fi
