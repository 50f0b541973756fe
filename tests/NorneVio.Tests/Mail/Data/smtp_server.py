#!/usr/bin/env python3
"""The SMTP server the mail tests send to: Debian's aiosmtpd (python3-aiosmtpd) on 127.0.0.1.

usage: python3 smtp_server.py PORT MAILDIR [LOGIN:PASSWORD ...]

Each message received is stored in the Maildir MAILDIR by aiosmtpd's Mailbox handler, which adds
the envelope sender and recipients as the headers X-MailFrom and X-RcptTo (Bcc shows only there).
AUTH PLAIN and LOGIN are offered without TLS, as the program logs in before it sends; only the
given logins are accepted, or any login when none is given. A recipient in a domain ending in
".invalid" (a name that can never exist, RFC 2606) is refused with 550. "ready" is printed once the
port listens; the server stops when its standard input closes.
"""
import asyncio
import sys
import logging
import threading

from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import SMTP, AuthResult, LoginPassword


class Handler(Mailbox):
    async def handle_RCPT(self, server, session, envelope, address, rcpt_options):
        if address.lower().endswith(".invalid"):
            return "550 5.1.2 <%s>: domain does not exist" % address
        envelope.rcpt_tos.append(address)
        return "250 OK"


def authenticator(logins):
    def check(server, session, envelope, mechanism, auth_data):
        ok = isinstance(auth_data, LoginPassword) and (
            not logins or (auth_data.login.decode(), auth_data.password.decode()) in logins)
        return AuthResult(success=ok, handled=False)
    return check


def main():
    # aiosmtpd logs a warning of its own (Session.login_data is deprecated) at each login.
    logging.getLogger("mail.log").setLevel(logging.ERROR)
    port, maildir = int(sys.argv[1]), sys.argv[2]
    logins = {tuple(arg.split(":", 1)) for arg in sys.argv[3:]}
    loop = asyncio.new_event_loop()
    asyncio.set_event_loop(loop)
    handler = Handler(maildir)
    loop.run_until_complete(loop.create_server(
        lambda: SMTP(handler, hostname="127.0.0.1", auth_require_tls=False,
                     authenticator=authenticator(logins), loop=loop),
        "127.0.0.1", port))
    threading.Thread(target=lambda: (sys.stdin.read(), loop.call_soon_threadsafe(loop.stop)),
                     daemon=True).start()
    print("ready", flush=True)
    loop.run_forever()


if __name__ == "__main__":
    main()
