#!/usr/bin/env bash
# Starts Debian's Dovecot as the POP3 server that tAnadolu's e-mail job reads (not the company's mail server): on
# 127.0.0.1:1110 with its own config, one box (acente@example.com / pop123) kept as a Maildir under /tmp/tl-pop3
# and owned by the account eposta.
# Needs root and the dovecot-pop3d package. Safe to run again. A test drops its mails into
# /tmp/tl-pop3/mail/acente@example.com/new.
set -euo pipefail
KLASOR=/tmp/tl-pop3
mkdir -p "$KLASOR/run" "$KLASOR/mail/acente@example.com/new" "$KLASOR/mail/acente@example.com/cur" "$KLASOR/mail/acente@example.com/tmp"
id eposta >/dev/null 2>&1 || useradd -M -s /usr/sbin/nologin eposta
chown -R eposta:eposta "$KLASOR/mail"
echo 'acente@example.com:{PLAIN}pop123::::::' > "$KLASOR/users"
cat > "$KLASOR/dovecot.conf" <<EOC
protocols = pop3
listen = 127.0.0.1
base_dir = $KLASOR/run
log_path = $KLASOR/dovecot.log
ssl = no
disable_plaintext_auth = no
auth_mechanisms = plain login
mail_location = maildir:$KLASOR/mail/%u
passdb {
  driver = passwd-file
  args = $KLASOR/users
}
userdb {
  driver = static
  args = uid=eposta gid=eposta home=$KLASOR/mail/%u
}
service pop3-login {
  inet_listener pop3 {
    port = 1110
  }
}
EOC
if ! { [ -f "$KLASOR/run/master.pid" ] && kill -0 "$(cat "$KLASOR/run/master.pid")" 2>/dev/null; }; then
    /usr/sbin/dovecot -c "$KLASOR/dovecot.conf"
fi
echo "POP3 server on 127.0.0.1:1110 (acente@example.com)"
