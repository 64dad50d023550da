#!/bin/sh
# Stand-in for the Windows help viewer under Mono. Mono's Help.ShowHelp runs $MONO_HELP_VIEWER with the page the program
# names (file://.../help\NetworkDeviceMonitor.htm, a Windows path); this turns its backslashes into slashes and opens the
# page in the desktop's browser (sensible-browser, which follows $BROWSER).
page=$(printf '%s' "$1" | tr '\\' '/')
exec sensible-browser "$page"
