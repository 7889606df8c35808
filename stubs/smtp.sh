#!/usr/bin/env bash
# Stands in for the SMTP server of the licence-key request (smtp.gmail.com:587, STARTTLS): Debian's
# aiosmtpd (package python3-aiosmtpd) on 127.0.0.1:PORT, with STARTTLS from a self-signed
# certificate made here, appending each mail it receives to DIR/mailbox.
# Usage: stubs/smtp.sh [PORT] [DIR]   (defaults 2525 and $TMPDIR/dalrira-smtp)
# The app reaches it with DALRIRA_SMTP_HOST=localhost DALRIRA_SMTP_PORT=PORT SSL_CERT_DIR=DIR/certs.
set -euo pipefail
port=${1:-2525}
dir=${2:-${TMPDIR:-/tmp}/dalrira-smtp}
mkdir -p "$dir/certs"
touch "$dir/mailbox"
openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj /CN=localhost \
  -addext "subjectAltName=DNS:localhost,IP:127.0.0.1" \
  -keyout "$dir/key.pem" -out "$dir/certs/smtp.pem" 2>/dev/null
echo "SMTP on 127.0.0.1:$port, mail to $dir/mailbox, SSL_CERT_DIR=$dir/certs" >&2
# aiosmtpd's own command line, with a handler that writes each mail with its headers and text
# decoded, so the mailbox reads as plain text.
exec /usr/bin/python3 -c '
import email, email.policy, sys, time
from aiosmtpd.main import main

class Mailbox:
    def __init__(self, path):
        self.path = path

    @classmethod
    def from_cli(cls, parser, path):
        return cls(path)

    async def handle_DATA(self, server, session, envelope):
        msg = email.message_from_bytes(envelope.content, policy=email.policy.default)
        with open(self.path, "a") as f:
            f.write(f"From {envelope.mail_from} {time.asctime()}\n")
            f.writelines(f"{k}: {v}\n" for k, v in msg.items() if k != "Content-Transfer-Encoding")
            f.write("\n" + msg.get_content().replace("\r\n", "\n") + "\n")
        return "250 OK"

main(sys.argv[1:])
' -n -l "127.0.0.1:$port" --tlscert "$dir/certs/smtp.pem" --tlskey "$dir/key.pem" -c __main__.Mailbox "$dir/mailbox"
