#!/usr/bin/env bash
# Stand-in for the Windows domain that 006's Windows sign-in (Integrated Security=SSPI) needs: a
# local MIT Kerberos realm from Debian's krb5-kdc and krb5-admin-server, kept in a folder of its
# own, with its KDC on a loopback port, a user, and the SQL Server service principal that Mono's
# SqlClient asks a ticket for. It signs the user in with kinit. Use the realm with
#   KRB5_CONFIG=DIR/krb5.conf KRB5CCNAME=FILE:DIR/ccache
# Usage: bash stubs/Domain/realm.sh [DIR] [KDC_PORT]   (stop it: kill "$(cat DIR/kdc.pid)")
set -euo pipefail
dir=$(mkdir -p "${1:-/tmp/netsdk-realm}" && cd "${1:-/tmp/netsdk-realm}" && pwd)
port=${2:-61088}
realm=NETSDK.TEST
[ -f "$dir/kdc.pid" ] && kill "$(cat "$dir/kdc.pid")" 2>/dev/null || true
rm -rf "$dir"/principal* "$dir"/stash "$dir"/ccache
cat > "$dir/krb5.conf" <<CONF
[libdefaults]
	default_realm = $realm
	dns_lookup_kdc = false
	dns_lookup_realm = false
	rdns = false
[realms]
	$realm = {
		kdc = 127.0.0.1:$port
	}
[domain_realm]
	localhost = $realm
CONF
cat > "$dir/kdc.conf" <<CONF
[kdcdefaults]
	kdc_ports = $port
	kdc_tcp_ports = $port
[realms]
	$realm = {
		database_name = $dir/principal
		key_stash_file = $dir/stash
		acl_file = $dir/kadm5.acl
	}
[logging]
	kdc = FILE:$dir/kdc.log
CONF
: > "$dir/kadm5.acl"
export KRB5_CONFIG="$dir/krb5.conf" KRB5_KDC_PROFILE="$dir/kdc.conf" KRB5CCNAME="FILE:$dir/ccache"
kdb5_util create -s -r "$realm" -P stand-in-master >/dev/null 2>&1
kadmin.local -r "$realm" -q "addprinc -pw stand-in-user user" >/dev/null 2>&1
kadmin.local -r "$realm" -q "addprinc -randkey MSSQLSvc/localhost:netsdk" >/dev/null 2>&1
krb5kdc -r "$realm" -P "$dir/kdc.pid"
for i in 1 2 3 4 5 6 7 8 9 10; do [ -s "$dir/kdc.pid" ] && break; sleep 0.2; done
echo stand-in-user | kinit "user@$realm" >/dev/null 2>&1
echo "realm $realm: KRB5_CONFIG=$dir/krb5.conf KRB5CCNAME=FILE:$dir/ccache"
