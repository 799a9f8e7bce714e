#!/usr/bin/env bash
# Starts Debian's OpenSSH server as the SFTP server that tZurich reads (not the company's server): on 127.0.0.1:22
# with its own config and host key, one account (zurich / zurich123, home /home/zurich), and the company's host
# name pointed at this machine in /etc/hosts. Needs root and the openssh-server package. Safe to run again.
set -euo pipefail
KLASOR=/tmp/tl-sftp
HOST=vpn.turkiyezurichsigorta.com.tr
mkdir -p "$KLASOR" /run/sshd
id zurich >/dev/null 2>&1 || useradd -m -s /bin/sh zurich
echo 'zurich:zurich123' | chpasswd
grep -q " $HOST\$" /etc/hosts || echo "127.0.0.1 $HOST" >> /etc/hosts
[ -f "$KLASOR/host_key" ] || ssh-keygen -q -t ed25519 -N '' -f "$KLASOR/host_key"
cat > "$KLASOR/sshd_config" <<EOC
ListenAddress 127.0.0.1
Port 22
HostKey $KLASOR/host_key
PidFile $KLASOR/sshd.pid
PasswordAuthentication yes
KbdInteractiveAuthentication no
UsePAM yes
AllowUsers zurich
Subsystem sftp internal-sftp
EOC
if ! { [ -f "$KLASOR/sshd.pid" ] && kill -0 "$(cat "$KLASOR/sshd.pid")" 2>/dev/null; }; then
    /usr/sbin/sshd -f "$KLASOR/sshd_config"
fi
echo "SFTP server on 127.0.0.1:22 for $HOST (user zurich)"
