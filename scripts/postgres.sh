#!/usr/bin/env bash
# 安装(缺少时)并启动本机 PostgreSQL，设置 src/appsettings.json 中 CAP 连接串的密码
set -e
cd "$(dirname "$0")/.."
if ! command -v pg_lsclusters >/dev/null || [ -z "$(ls /usr/lib/postgresql 2>/dev/null)" ]; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y postgresql
fi
read -r ver name port status _ < <(pg_lsclusters -h | head -n 1)
if [ -z "$ver" ]; then
  ver=$(ls /usr/lib/postgresql | sort -n | tail -n 1); name=main
  pg_createcluster "$ver" "$name"
fi
[ "$status" = online ] || pg_ctlcluster "$ver" "$name" start
password=$(grep -o 'Password=[^;"]*' src/appsettings.json | cut -d= -f2)
su postgres -c "psql -q -c \"ALTER USER postgres PASSWORD '$password'\""
