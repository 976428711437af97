#!/bin/bash
# Builds the sample data files: each data/<Folder>/<name>.sql becomes <target>/<Folder>/<name>.BIX (SQLite).
# Usage: bash data/install.sh [target]   (target defaults to Config.CommonAppDataPath under Mono; other files there are left alone)
set -euo pipefail
src="$(cd "$(dirname "$0")" && pwd)"
target="${1:-/usr/share/BiblePro}"
for sql in "$src"/*/*.sql; do
  folder="$(basename "$(dirname "$sql")")"
  mkdir -p "$target/$folder"
  file="$target/$folder/$(basename "$sql" .sql).BIX"
  rm -f "$file"
  sqlite3 "$file" < "$sql"
done
