#!/usr/bin/env bash
# Sourced by run.sh and tests/run.sh: starts a local HTTP proxy on 127.0.0.1:$PROXY_PORT (default
# 18888) in folder $1, with basic authentication for the user name and password that FrmMdiMain
# gives. It is squid, since tinyproxy's config can't hold that password. With $2 = local it serves
# only this machine's own names (the tests: the main window's request for an outside page is
# refused without a look-up). Stop it with: kill $(cat $1/squid.pid)
start_proxy() {
  local work=$1
  PROXY_PORT=${PROXY_PORT:-18888}
  chmod 777 "$work"
  printf 'proxyuser:%s\n' "$(openssl passwd -apr1 '<proxy-password>')" > "$work/passwd"
  cat > "$work/squid.conf" <<CONF
http_port 127.0.0.1:$PROXY_PORT
auth_param basic program /usr/lib/squid/basic_ncsa_auth $work/passwd
acl authed proxy_auth REQUIRED
acl here dstdomain localhost 127.0.0.1 $(hostname)
$([ "${2:-}" = local ] && echo "http_access deny !here")
http_access allow authed
http_access deny all
cache deny all
pid_filename $work/squid.pid
cache_log $work/cache.log
access_log $work/access.log
coredump_dir $work
shutdown_lifetime 1 seconds
CONF
  squid -f "$work/squid.conf"
  for i in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/$PROXY_PORT) 2>/dev/null && break; sleep 0.2; done
}
