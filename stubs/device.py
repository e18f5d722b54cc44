#!/usr/bin/env python3
"""Device stand-in: the robot's main board and the boot loaders of its modules, for running the
ISP tool without the robot. It is no firmware of the robot's; it only speaks the protocol of
src/ISPUpdate.cs and stores what it is sent.

    python3 stubs/device.py LINK FLASHDIR [MODULE ...]

It opens a pseudo-terminal and makes LINK a symlink to the far end, the port name to give the
tool. MODULE is IN1 to IN4 or OUT1 to OUT4 (all eight when none is named). The select command
"FW" I|O "L" 1-4 CR is answered with its first five bytes and puts that module in its boot
loader; a module not served then answers nothing. The boot loader takes 0x81 (connect), 0x87
(version), 0x83 b (bank), 0x84 m l (address m*256+l) and 0x86 + 512 bytes, which are written into
FLASHDIR/MODULE.bankB.bin (64 KB, 0xFF where nothing was written) and answered with 0x5a. When
the line has been quiet for a second after a block was written, the module restarts and sends
0x4f.
"""
import os
import select
import sys
import tty

MODULES = ['IN1', 'IN2', 'IN3', 'IN4', 'OUT1', 'OUT2', 'OUT3', 'OUT4']


class Device:
    def __init__(self, link, flashdir, served):
        self.flashdir = flashdir
        self.served = served
        self.master, slave = os.openpty()
        tty.setraw(slave)
        # The slave stays open here too, so the line goes on while the tool closes and
        # reopens the port, and what is sent meanwhile waits for it.
        self.slave = slave
        if os.path.lexists(link):
            os.remove(link)
        os.symlink(os.ttyname(slave), link)
        self.pending = bytearray()

    def take(self, n, timeout=None):
        """Returns n bytes from the line, or None when it stays quiet for timeout seconds."""
        while len(self.pending) < n:
            if not select.select([self.master], [], [], timeout)[0]:
                return None
            self.pending += os.read(self.master, 4096)
        data = bytes(self.pending[:n])
        del self.pending[:n]
        return data

    def send(self, data):
        os.write(self.master, bytes(data))

    def write_block(self, module, bank, addr, block):
        path = os.path.join(self.flashdir, '%s.bank%d.bin' % (module, bank))
        if not os.path.exists(path):
            with open(path, 'wb') as f:
                f.write(b'\xff' * 0x10000)
        with open(path, 'r+b') as f:
            f.seek(addr)
            f.write(block)

    def run(self):
        module, bank, addr, written = None, 0, 0, False
        while True:
            b = self.take(1, 1.0 if written else None)
            if b is None:
                self.send(b'\x4f')
                module, written = None, False
                continue
            c = b[0]
            if c == 0x46:
                cmd = b + self.take(5)
                if cmd[1:2] == b'W' and cmd[2:3] in (b'I', b'O') and cmd[3:4] == b'L' \
                        and cmd[4:5] in (b'1', b'2', b'3', b'4') and cmd[5] == 0x0d:
                    self.send(cmd[:5])
                    name = ('IN' if cmd[2:3] == b'I' else 'OUT') + chr(cmd[4])
                    module = name if name in self.served else None
            elif module is None:
                continue
            elif c == 0x81:
                self.send([0x81])
            elif c == 0x87:
                self.send([0x87, 12] + list(('%s V1.0' % module).ljust(12).encode('ascii')))
            elif c == 0x83:
                bank = self.take(1)[0]
                self.send([0x83, bank])
            elif c == 0x84:
                m, l = self.take(2)
                addr = m * 256 + l
                self.send([0x84, m, l])
            elif c == 0x86:
                self.send([0x86])
                self.write_block(module, bank, addr, self.take(512))
                self.send([0x5a])
                written = True


if __name__ == '__main__':
    if len(sys.argv) < 3:
        sys.exit(__doc__)
    os.makedirs(sys.argv[2], exist_ok=True)
    Device(sys.argv[1], sys.argv[2], sys.argv[3:] or MODULES).run()
