#!/usr/bin/env python3
"""Stand-in for the programming adapter (PA) on its USB serial link, and for the NXP LPC ISP
bootloader of the PA's microcontroller that flashes its firmware.

It opens a pty and links its far end as /dev/ttyUSB<n> (and, on request, under extra names such
as COM3 and com3 in a folder), where the program and SerialPort.GetPortNames find ports. Use it
with stubs/build/libptyserial.so preloaded into the program (the cable driver's stand-in).

Adapter protocol (host frames "::", 16-bit big-endian length, payload; payload[0] is the command):
device info, settings, erase, mem file frames and info, device test and programming, as the
program's USBManager sends them; a frame whose checksum is wrong is answered ERR. The state lives
as long as the program runs. A "?" starts the LPC ISP bootloader (synchronisation, echo, part id,
boot code, unlock, prepare, erase, write to RAM in uuencoded lines, copy to flash, go); "G" or
the next adapter frame returns to the adapter protocol.

Signals: SIGUSR1 switches standalone-programming mode on or off; SIGUSR2 unplugs the port, the
next SIGUSR2 plugs it in again under the next /dev/ttyUSB<n>. SIGTERM or SIGINT end it.
"""
import argparse
import binascii
import os
import select
import signal
import sys
import time
import tty

if 'LD_PRELOAD' in os.environ:  # the driver stand-in is for the program's side of the link
    del os.environ['LD_PRELOAD']
    os.execv(sys.executable, [sys.executable] + sys.argv)

# command bytes and reply codes (KonfigWerkzeug.Constants)
CONN, CONN_OK, PROG, ACK, ERR = 14, 15, 12, 18, 0x13
MEMFILE_PROG, DEVICE_TEST, ERASE_FLASH, MEMFILE_FLASH = 33, 34, 36, 37
SETTINGS_TO_PA, SETTINGS_FROM_PA, MEM_INFO_TO_PA, MEM_INFO_FROM_PA = 38, 39, 40, 41
ERASE_FLASH_OK, MEM_INFO_OK, MEM_PROG_TRANS_FRQ = 24, 42, 67
MEM_PROG_OK, MEM_PROG_ERR, MEM_PROG_TRANS_ERR = 0x40, 0x41, 0x42
MEMFILE_FIRST, MEMFILE_NEXT, MEMFILE_LAST, MEM_WRITE_OK = 80, 81, 82, 83

# the LPC2148: part id, boot code version, flash sectors, RAM
PART_ID, BOOT_CODE = 67305253, (2, 12)
SECTORS = [4096] * 8 + [32768] * 14 + [4096] * 5
RAM_BASE, RAM_SIZE = 0x40000000, 32768

ap = argparse.ArgumentParser(description='Stand-in for the programming adapter (PA).')
ap.add_argument('--base', type=int, default=40, help='number n of the first /dev/ttyUSB<n> link')
ap.add_argument('--names', default='', help='extra link names, comma separated (e.g. COM3,com3)')
ap.add_argument('--folder', default='.', help='folder of the extra names')
ap.add_argument('--fw', default='2.3', help='firmware version major.minor')
ap.add_argument('--spi', type=int, default=3000000, help='SPI clock in Hz until settings come')
ap.add_argument('--battery', type=float, default=4.1, help='battery voltage in V')
ap.add_argument('--fault', action='append', default=[], choices=['flash', 'eeprom', 'frame'],
                help='failed self-test part, or frame: the first mem file frame is lost once')
ap.add_argument('--standalone', action='store_true', help='start in standalone-programming mode')
ap.add_argument('--no-recorder', action='store_true', help='no voice recorder connected')
ap.add_argument('--image', help='file the flashed firmware image is written to')
ap.add_argument('--mem', help='file the stored mem file is written to')
opt = ap.parse_args()


def csum(data):
    """8-bit two's-complement checksum, as USBManager.computeChecksum makes it."""
    return -sum(data) & 0xFF


class Link:
    def __init__(self):
        self.master, self.slave = os.openpty()
        tty.setraw(self.slave)
        self.number = opt.base
        self.plugged = False
        self.plug()

    def names(self):
        return ['/dev/ttyUSB%d' % self.number] + \
            [os.path.join(opt.folder, n) for n in opt.names.split(',') if n]

    def plug(self):
        for name in self.names():
            if os.path.lexists(name):
                os.remove(name)
            os.symlink(os.ttyname(self.slave), name)
        self.plugged = True
        print('PA on /dev/ttyUSB%d' % self.number, flush=True)

    def unplug(self):
        for name in self.names():
            if os.path.lexists(name):
                os.remove(name)
        self.plugged = False
        self.number += 1
        print('PA unplugged', flush=True)


class Adapter:
    def __init__(self, link):
        self.link = link
        self.buf = bytearray()
        self.isp = None
        self.later = []  # (time, bytes) replies still to come
        self.standalone = opt.standalone
        major, minor = opt.fw.split('.')
        self.fw = int(major) << 4 | int(minor)
        self.spi, self.mode, self.duration = opt.spi, 0xF0, 0
        self.frames, self.mem, self.info = {}, None, None
        self.flash = bytearray(b'\xff' * sum(SECTORS))
        self.ram = bytearray(RAM_SIZE)

    def send(self, data, delay=0.0):
        if delay:
            self.later.append((time.time() + delay, bytes(data)))
        else:
            os.write(self.link.master, bytes(data))

    def feed(self, data):
        self.buf += data
        while self.buf:
            if self.isp is not None:
                if not self.isp.lines():
                    return
            elif not self.pa_step():
                return

    # ---------------------------------------------------------------- adapter protocol
    def pa_step(self):
        start = self.buf.find(b'::')
        head = self.buf if start < 0 else self.buf[:start]
        if b'?' in head:
            del self.buf[:head.index(b'?') + 1]
            self.isp = Isp(self)
            self.send(b'Synchronized\r\n')
            return True
        if start < 0:
            del self.buf[:-1 if self.buf.endswith(b':') else len(self.buf)]
            return False
        del self.buf[:start]
        if len(self.buf) < 4 or len(self.buf) < 4 + (self.buf[2] << 8 | self.buf[3]):
            return False
        length = self.buf[2] << 8 | self.buf[3]
        payload = bytes(self.buf[4:4 + length])
        del self.buf[:4 + length]
        if payload:
            self.command(payload)
        return True

    def command(self, p):
        cmd = p[0]
        if cmd == CONN:
            self.send([PROG if self.standalone else CONN_OK])
        elif cmd == SETTINGS_TO_PA:
            if len(p) != 8 or csum(p[2:]) != p[1]:
                return self.send([ERR])
            self.spi = int.from_bytes(p[2:6], 'big')
            self.mode, self.duration = p[6], p[7]
            self.send([ACK])
        elif cmd == SETTINGS_FROM_PA:
            body = self.spi.to_bytes(4, 'big') + bytes([self.fw])
            self.send(bytes([SETTINGS_FROM_PA, csum(body)]) + body)
        elif cmd == ERASE_FLASH:
            self.frames, self.mem, self.info = {}, None, None
            self.send([ERASE_FLASH_OK], 0.5)
        elif cmd == MEMFILE_FLASH:
            self.mem_frame(p)
        elif cmd == MEM_INFO_TO_PA:
            size = int.from_bytes(p[2:6], 'big')
            if len(p) < 6 or csum(p[2:]) != p[1] or self.mem is None or size != len(self.mem):
                return self.send([ERR])
            self.info = (size, p[6:26].ljust(20, b'\0'))
            self.send([ACK])
        elif cmd == MEM_INFO_FROM_PA:
            size, name = self.info or (0, bytes(20))
            body = size.to_bytes(4, 'big') + name
            self.send(bytes([MEM_INFO_OK, csum(body)]) + body)
        elif cmd == DEVICE_TEST:
            volt = int(round(opt.battery * 100)) & 0x3FFF
            flags = (0x40 if 'flash' in opt.fault else 0) | (0x80 if 'eeprom' in opt.fault else 0)
            self.send([flags | volt >> 8, volt & 0xFF], 0.2)
        elif cmd == MEMFILE_PROG:
            clock = self.spi // 1000000 << 4 | self.spi // 100000 % 10
            self.send([MEM_PROG_TRANS_FRQ, clock])
            if opt.no_recorder:
                result = MEM_PROG_TRANS_ERR
            else:
                result = MEM_PROG_OK if self.mem is not None and self.info else MEM_PROG_ERR
            self.send([result, 0], 1.0)
        else:
            self.send([ERR])

    def mem_frame(self, p):
        kind, number = p[1], p[2] << 8 | p[3]
        length = int.from_bytes(p[5:9], 'big')
        if len(p) < 9 or csum(p[5:]) != p[4] or length != len(p) - 9 \
                or kind not in (MEMFILE_FIRST, MEMFILE_NEXT, MEMFILE_LAST) \
                or (kind == MEMFILE_FIRST) != (number == 0) or number > len(self.frames) \
                or (kind != MEMFILE_FIRST and not self.frames):
            return self.send([ERR])
        if kind == MEMFILE_FIRST and 'frame' in opt.fault:
            return opt.fault.remove('frame')  # lost once: no reply
        if kind == MEMFILE_FIRST:
            self.frames, self.mem, self.info = {}, None, None
        self.frames[number] = p[9:]
        if kind == MEMFILE_LAST:
            self.mem = b''.join(self.frames[i] for i in range(len(self.frames)))
            if opt.mem:
                with open(opt.mem, 'wb') as f:
                    f.write(self.mem)
        self.send([MEM_WRITE_OK])

    def tick(self):
        now = time.time()
        due = [d for d in self.later if d[0] <= now]
        self.later = [d for d in self.later if d[0] > now]
        for _, data in due:
            os.write(self.link.master, data)

    def save_image(self):
        if opt.image:
            with open(opt.image, 'wb') as f:
                f.write(self.flash.rstrip(b'\xff'))


class Isp:
    """The LPC bootloader's ISP commands, line by line (NXP user manual, ISP chapter)."""

    def __init__(self, pa):
        self.pa = pa
        self.echo = True
        self.stage = 'sync'  # sync, clock, command, data
        self.unlocked = False
        self.data = None  # [ram address, bytes left, lines in block, block sum]

    def reply(self, *lines):
        self.pa.send(''.join(str(x) + '\r\n' for x in lines).encode())

    def step(self, line):
        if self.echo:
            self.pa.send(line + b'\r\n')
        text = line.decode('latin-1').strip()
        if self.stage == 'sync':
            if text == 'Synchronized':
                self.stage = 'clock'
                self.reply('OK')
        elif self.stage == 'clock':
            if text.isdigit():
                self.stage = 'command'
                self.reply('OK')
        elif self.stage == 'data':
            self.data_line(text)
        elif text:
            self.command(text.split())

    def command(self, words):
        cmd, args = words[0], [int(w) for w in words[1:] if w.isdigit()]
        pa = self.pa
        if cmd == 'A' and args:
            self.reply(0)
            self.echo = args[0] != 0
        elif cmd == 'J':
            self.reply(0, PART_ID)
        elif cmd == 'K':
            self.reply(0, BOOT_CODE[1], BOOT_CODE[0])
        elif cmd == 'U':
            self.unlocked = args == [23130]
            self.reply(0 if self.unlocked else 3)
        elif cmd == 'P' and len(args) == 2:
            self.reply(0 if args[0] <= args[1] < len(SECTORS) else 7)
        elif cmd == 'E' and len(args) == 2:
            if not self.unlocked:
                return self.reply(3)
            start, end = sum(SECTORS[:args[0]]), sum(SECTORS[:args[1] + 1])
            pa.flash[start:end] = b'\xff' * (end - start)
            self.reply(0)
        elif cmd == 'W' and len(args) == 2:
            if not (RAM_BASE <= args[0] and args[0] + args[1] <= RAM_BASE + RAM_SIZE):
                return self.reply(14)
            self.data = [args[0] - RAM_BASE, args[1], 0, 0, bytearray()]
            self.stage = 'data'
            self.reply(0)
        elif cmd == 'C' and len(args) == 3:
            if not self.unlocked:
                return self.reply(3)
            dst, src, count = args[0], args[1] - RAM_BASE, args[2]
            pa.flash[dst:dst + count] = pa.ram[src:src + count]
            pa.save_image()
            self.reply(0)
        elif cmd == 'G':
            self.reply(0)
            pa.isp = None
        else:
            self.reply(1)  # INVALID_COMMAND

    def data_line(self, text):
        d = self.data
        if d[2] == 20 or (d[1] == 0 and d[2] > 0):  # the block's checksum line
            if text.isdigit() and int(text) == d[3]:
                self.pa.ram[d[0]:d[0] + len(d[4])] = d[4]
                d[0] += len(d[4])
                self.reply('OK')
            else:
                d[1] += len(d[4])
                self.reply('RESEND')
            d[2:] = [0, 0, bytearray()]
            if d[1] == 0:
                self.stage = 'command'
            return
        chunk = binascii.a2b_uu(text)
        d[1] -= len(chunk)
        d[2] += 1
        d[3] += sum(chunk)
        d[4] += chunk

    def lines(self):
        """Takes the complete lines out of the input; an adapter frame ends the bootloader."""
        buf = self.pa.buf
        if buf.startswith(b'::'):
            self.pa.isp = None
            return True
        if buf == b'?':
            del buf[:1]
            self.pa.send(b'Synchronized\r\n')
            return False
        end = buf.find(b'\n')
        if end < 0:
            return False
        line = bytes(buf[:end]).rstrip(b'\r')
        del buf[:end + 1]
        self.step(line)
        return True


def main():
    link = Link()
    pa = Adapter(link)
    events = []

    def stop(*_):
        if link.plugged:
            link.unplug()
        sys.exit(0)

    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)
    signal.signal(signal.SIGUSR1, lambda *_: events.append('mode'))
    signal.signal(signal.SIGUSR2, lambda *_: events.append('plug'))
    while True:
        try:
            ready = select.select([link.master], [], [], 0.01)[0]
        except InterruptedError:
            ready = []
        while events:
            if events.pop(0) == 'mode':
                pa.standalone = not pa.standalone
                print('standalone mode', 'on' if pa.standalone else 'off', flush=True)
            elif link.plugged:
                link.unplug()
            else:
                link.plug()
        if ready:
            data = os.read(link.master, 65536)
            if link.plugged:
                if pa.isp is not None:  # at 38400 baud the bootloader takes and echoes a byte
                    time.sleep(len(data) * 20 / 38400)
                pa.feed(data)
        pa.tick()


if __name__ == '__main__':
    main()
