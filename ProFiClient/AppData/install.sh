#!/bin/bash
# Install step of the client: lays out the per-user folder "Professional Web Orchestra" in the user's
# application data folder (Mono's: $XDG_CONFIG_HOME, else ~/.config), creates StorageProFi.mdb there
# from StorageProFi.sql unless one exists, and copies the sites' TransformationScripts and the main window's
# settings (frmClient.config), keeping what the user has changed.
set -e
here=$(cd "$(dirname "$0")" && pwd)
dir="${XDG_CONFIG_HOME:-$HOME/.config}/Professional Web Orchestra"
mkdir -p "$dir"
[ -f "$dir/StorageProFi.mdb" ] || sqlite3 "$dir/StorageProFi.mdb" < "$here/StorageProFi.sql" > /dev/null
cp -rn "$here/TransformationScripts" "$here/frmClient.config" "$dir/"
