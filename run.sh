#!/usr/bin/env bash
# Starts the site: MariaDB with the schema, the build, fastcgi-mono-server4 and nginx on 127.0.0.1:8080.
# Running it again while the site is up is harmless.
set -e
cd "$(dirname "$0")"
root=$PWD
page=http://127.0.0.1:8080/Inventory/DataXML/VendorsDataXML.aspx

service mariadb start >/dev/null
mysql -e "CREATE DATABASE IF NOT EXISTS pos_inventory CHARACTER SET utf8mb4;
  CREATE USER IF NOT EXISTS 'pos_inventory'@'127.0.0.1' IDENTIFIED BY 'pos_inventory';
  GRANT ALL ON pos_inventory.* TO 'pos_inventory'@'127.0.0.1';"
mysql pos_inventory < src/App_Data/schema.sql

dotnet build src -v q -nologo

if ! pgrep -f fastcgi-mono-server4 >/dev/null; then
  MONO_IOMAP=all nohup fastcgi-mono-server4 --applications=/:"$root/src" --socket=tcp:127.0.0.1:9000 \
    >/tmp/pos-inventory-fastcgi.log 2>&1 &
fi
[ -f /tmp/pos-inventory-nginx.pid ] && kill -0 "$(cat /tmp/pos-inventory-nginx.pid)" 2>/dev/null \
  || nginx -p "$root" -c nginx.conf

for i in $(seq 120); do
  if curl -sf "$page?action=getMaxVendorGroupId&staffId=1&langId=1&shopId=1" | grep -q maxVendorGroupId; then
    echo "site up: $page"; exit 0
  fi
  sleep 1
done
echo "the site did not answer; see /tmp/pos-inventory-fastcgi.log" >&2
exit 1
