#!/usr/bin/env python3
"""Stand-in for the serial module that the parameter-burning tabs configure.

Opens a pseudo-terminal and links its slave as PORT (e.g. COM3) in the working directory, where
Mono opens a relative port name; mono needs stubs/ptyioctl.c preloaded to open a pty.
Usage: python3 serial_device.py PORT [n=value ...]   (n=value: parameters held from the start)

Answers what CustomSeries.CommandFormat and GetCurrentCommand send:
  BBF+SETPARA:n,v;n,v;...END   stores the pairs, answers +SETPARA:OK CR LF
                               (+SETPARA:ERROR CR LF, storing nothing, for a frame it cannot read)
  BBF+GETPARA=n                answers +Para:n,v CR LF with the stored value (0x before the value
                               of 52 and 54, the heartbeat and login packets set as hex)
A frame ends at CR or LF, at the next BBF+, or when the line stays quiet for 0.3 s.
Writes to stdout, one line each: "ready <pty>", "< frame" (as read, CR/LF shown as \\r \\n),
"= n,v" for each value stored, "> answer"; ends on SIGTERM or SIGINT, removing the link.
"""
import os, re, select, signal, sys, tty

HEX_PARAS = {52, 54}


def show(s):
    return s.replace("\r", "\\r").replace("\n", "\\n")


def answer(frame, paras):
    m = re.fullmatch(r"BBF\+GETPARA=(\d+)", frame)
    if m:
        n = int(m.group(1))
        v = paras.get(n, "")
        return "+Para:%d,%s" % (n, "0x" + v if n in HEX_PARAS and v else v)
    if not frame.startswith("BBF+SETPARA"):
        return None
    m = re.fullmatch(r"BBF\+SETPARA:(.*;)END", frame, re.S)
    pairs = [p.partition(",") for p in m.group(1)[:-1].split(";")] if m else []
    if not pairs or any(not n.isdigit() or not c for n, c, v in pairs):
        return "+SETPARA:ERROR"
    for n, c, v in pairs:
        paras[int(n)] = v
        print("= %d,%s" % (int(n), v), flush=True)
    return "+SETPARA:OK"


def main():
    link, paras = sys.argv[1], {}
    for a in sys.argv[2:]:
        n, _, v = a.partition("=")
        paras[int(n)] = v
    master, slave = os.openpty()
    tty.setraw(slave)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)

    def stop(*_):
        os.remove(link)
        sys.exit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    print("ready " + os.ttyname(slave), flush=True)
    buf = ""
    while True:
        quiet = not select.select([master], [], [], 0.3)[0]
        if not quiet:
            buf += os.read(master, 4096).decode("latin-1")
        while buf:
            m = re.search(r"[\r\n]+|(?<=.)BBF\+", buf, re.S)
            if m is None and not quiet:
                break
            end = m.end() if m and m.group(0)[0] in "\r\n" else m.start() if m else len(buf)
            raw, buf = buf[:end], buf[end:]
            frame = raw.rstrip("\r\n")
            if frame:
                print("< " + show(raw), flush=True)
            reply = answer(frame, paras) if frame else None
            if reply is not None:
                os.write(master, (reply + "\r\n").encode("latin-1"))
                print("> " + show(reply + "\r\n"), flush=True)


if __name__ == "__main__":
    main()
