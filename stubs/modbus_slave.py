#!/usr/bin/env python3
"""Stand-in for a device: a Modbus RTU slave (optionally behind an AT modem) on stdin/stdout.

Not part of the program. No meter, corrector or modem is attached to the test machines; this
script plays one so that the program reaches it through its own serial-port code:

    socat pty,raw,echo=0,link=/dev/ttyUSB90 EXEC:"python3 stubs/modbus_slave.py DATAFILE [--state FILE]"

Python 3 standard library, and for the secure session (`session`) the TripleDES of Debian's
python3-pycryptodome (module Cryptodome), which only /usr/bin/python3 sees: run it with that.

Wire: Modbus RTU, CRC-16 (poly 0xA001, init 0xFFFF, low byte first). Frames are found by CRC
with resync: bytes are skipped until a frame that starts with our unit id and has a good CRC,
which absorbs a wake byte sent before the frame and the raw probe 01 01 FE. Other unit ids and
broadcasts get no answer. Functions: 03, 04 (read), 06, 16 (write, kept), 0x11 (report slave
id), 0x15 (write file record, reference type 6, echoed) and the two non-standard "4K" file
record calls (0x15 0xFF sub 7 write / sub 8 check). Exception 01 for any other function, 02 for
an address that is not held, 03 for a bad count.

Data file, one item per line, '#' starts a comment, numbers are decimal or 0x-hex:
    unit = 1                       unit id (default 1)
    hr 0x4000 = 10                 holding register
    ir 0x5000 = 0x4148 0x0000      input registers, consecutive words from the address
    hr 0x4000..0x4075 = 0          a block: every address of the range is held, with this value
                                   (later lines set single values inside it). Group reads span
                                   gaps, so declare a map's blocks this way; the rule is simply
                                   "a read or write is answered when every address it touches is
                                   held, else exception 02".
    report = 18 31 00 ...          FC 0x11 payload after the byte count
Additions of this stand-in:
    -5                             a negative value is 16-bit two's complement
    f32:1.5 u32:7 i32:-7 f64:2.5 u64:9 i64:-9
                                   a typed value taking 2 or 4 words, encoded in `order`
    dt:2024-12-10T10:00[:00]       7 words: sec, min, hour, 0, day, month, year-2000 (the
                                   device date layout of Device_TFG2S_VRG_01 and its kin);
    dt:today-1T10:00  dt:today-2m  the date may be relative: today, N days (today-N) or N
                                   months (today-Nm) before today, so archives stay current
    spd:today                      1 word: a date packed as SPIConvert.SPIPackDate packs it (days
                                   from 2000), relative as dt:
    bcd:today                      2 words: a date in BCD as the TFG-S converter takes it at 68
                                   (FormReadSPiArchieves.ReadTfg_Rec): day and month, year, 0
    order = ABCD                   byte order of typed values, A = most significant byte, each
                                   register high byte first on the wire: ABCD (default), CDAB
                                   (words swapped), BADC, DCBA (bytes in memory order, lowest
                                   first); 64-bit values take the same rule over 4 words
    mirror = 1                     FC 03 and FC 04 both read either bank (the own bank first)
    clock hr 0x4013                7 registers there read as the host's local time in the dt:
                                   layout; a write to them sets an offset (the clock ticks on)
    archive NAME cmd hr 0x401B 7 win hr 0x1000 42 [step N] [missing exception|zero]
                                   a "write a command block, then read a window" scheme: the 7
                                   words written at 0x401B (a write may start before it, e.g. an
                                   archive number at 0x401A) are the key; reading the 42-word
                                   window at 0x1000 serves the record listed for that key. Several
                                   archives may share one command block. `step N`: after each
                                   window read the key, taken as one number in `order`, grows by
                                   N (a journal read repeatedly). A key with no record answers
                                   exception 02 (the readers' "no record", shown as "-"), or a
                                   window of zeros with `missing zero`.
    rec NAME KEY.. = WORDS..       one record of archive NAME: its key words (typed values
                                   allowed, e.g. dt:... or u32:5), then the window's words
                                   (padded with 0 to the window length)
    bytes NAME KEY.. = BYTES..     memory read a byte at a time through archive NAME (window of
                                   1 word, step 1), as the SPi flash (Archive_SPi_EX_full): one
                                   record per byte from KEY on. Plain numbers are bytes; u16:N,
                                   spd:... and the typed values are little-endian (memory order);
                                   `crc` is the CRC-16 of the bytes after it on the line, low
                                   byte first
    modem = 1                      an AT modem in front of the slave: command mode first, echo
                                   on until ATE0; ATD<number> answers CONNECT 9600 after
                                   `connectdelay` seconds (default 1) and then carries Modbus
                                   frames until "+++" between 1 s silences (answer OK, command
                                   mode; ATO resumes, ATH hangs up); ATD<number>; (a voice
                                   call) answers OK and stays in command mode
    busy = 5551234                 ATD to this number answers BUSY (several numbers allowed,
    nocarrier = 5550000            only digits are compared); likewise NO CARRIER
    noanswer = 5559999             and NO ANSWER
    connectdelay = 1               seconds before the ATD answer
    gmi = ... / gmm = ... / gmr = ... / gsn = ...
                                   modem identity lines for AT+GMI/GMM/GMR/GSN (gsn digits only)
    cpin = READY / csq = 21,0 / creg = 0,1 / cpas = 0
                                   the modem's SIM, signal, network and activity state, answered
                                   to AT+CPIN?, AT+CSQ, AT+CREG?, AT+CPAS; AT+CLIP, AT+CMEE and
                                   AT+IPR answer what was last set (default 0, 0, 9600)
    session hr 0xB000 [km HEX] [kd HEX]
                                   the device's side of the SPI-Grand secure session
                                   (backgroundWorkerSPiGr_SecureSession_DoWork, Form1.SPIGrand.cs) at 4
                                   registers there: a write keeps RND_S and draws RND_D, the next
                                   read answers RND_D; the write after it is deciphered and the
                                   log tells whether it is RND_D; the read after that answers
                                   RND_S enciphered. Key and IV as MakeSessionKey forms them
                                   (two-key TripleDES, CBC, no padding) from Km and Kd, 16 bytes
                                   each in hex (zero when not given, as in the program)
    include tfg2s.dat              reads another data file (path relative to this one) here
    silent file4k check 0x4100     no answer to the 4K check (or `write`) at that address

Options: --unit N overrides the data file; --state FILE writes, after every write and before
the reply, the registers written so far and the file records received (text, one per line:
"hr 0xADDR = 0xVALUE", "file 0xFILE record 0xREC = hex bytes", "file4k 0xFILE address 0xADDR =
hex bytes"); --gap MS silence that ends a partial frame (default 50); --log FILE logs traffic.
"""
import datetime
import os
import re
import select
import struct
import sys
import time

# ---------------------------------------------------------------- values


def crc16(data):
    crc = 0xFFFF
    for b in data:
        crc ^= b
        for _ in range(8):
            crc = (crc >> 1) ^ 0xA001 if crc & 1 else crc >> 1
    return crc


def with_crc(pdu):
    return bytes(pdu) + struct.pack('<H', crc16(pdu))


def num(text):
    return int(text, 0)


def swap(w):
    return [((x & 0xFF) << 8) | (x >> 8) for x in w]


# Big-endian words of a value -> words in the register order (each is its own inverse).
ORDERS = {'ABCD': lambda w: w, 'CDAB': lambda w: w[::-1],
          'BADC': swap, 'DCBA': lambda w: swap(w[::-1])}
TYPES = {'f32': '>f', 'u32': '>I', 'i32': '>i', 'f64': '>d', 'u64': '>Q', 'i64': '>q'}


def dt_words(t):
    return [t.second, t.minute, t.hour, 0, t.day, t.month, t.year - 2000]


def parse_dt(text):
    """ISO date[Thh:mm[:ss]], or today[±N or ±Nm][Thh:mm[:ss]]: N days or N months from today."""
    m = re.fullmatch(r'today(?:([+-]\d+)(m?))?(?:T(\d+):(\d+)(?::(\d+))?)?', text)
    if not m:
        return datetime.datetime.fromisoformat(text)
    d = datetime.date.today()
    n = int(m.group(1) or 0)
    if m.group(2):
        y, mo = divmod(d.year * 12 + d.month - 1 + n, 12)
        last = (datetime.date(y + (mo + 1) // 12, (mo + 1) % 12 + 1, 1) - datetime.timedelta(days=1)).day
        d = datetime.date(y, mo + 1, min(d.day, last))
    else:
        d += datetime.timedelta(days=n)
    return datetime.datetime(d.year, d.month, d.day, *(int(x or 0) for x in m.groups()[2:]))


SPI_MONTHS = [0x001, 0x020, 0x03C, 0x05B, 0x079, 0x098, 0x0B6, 0x0D5, 0x0F4, 0x112, 0x131, 0x14F]


def spi_date(t):
    y = t.year % 100
    days = y * 365 + t.day + (y >> 2) + SPI_MONTHS[t.month - 1] - (y % 4 == 0 and t.month < 3)
    return days - (days > 60 and (t.year // 100) % 4 > 0)


def bcd(n):
    return (n // 10) << 4 | n % 10


def memory_bytes(tokens):
    """The values of a `bytes` line (see the top of this file)."""
    out, at = bytearray(), None
    for t in tokens:
        kind, _, val = t.partition(':')
        if t == 'crc':
            at = len(out)
            out += bytes(2)
        elif kind in ('u16', 'spd'):
            out += struct.pack('<H', num(val) if kind == 'u16' else spi_date(parse_dt(val)))
        elif kind in TYPES:
            out += struct.pack('<' + TYPES[kind][1:], float(val) if kind[0] == 'f' else num(val))
        else:
            out.append(num(t) & 0xFF)
    if at is not None:
        out[at:at + 2] = struct.pack('<H', crc16(out[at + 2:]))
    return out


def words(tokens, order='ABCD'):
    """Data-file values to 16-bit words (plain numbers or typed values)."""
    out = []
    for t in tokens:
        kind, _, val = t.partition(':')
        if kind == 'dt':
            out += dt_words(parse_dt(val))
        elif kind == 'spd':
            out.append(spi_date(parse_dt(val)))
        elif kind == 'bcd':
            t = parse_dt(val)
            out += [bcd(t.day) << 8 | bcd(t.month), bcd(t.year % 100) << 8]
        elif kind in TYPES:
            raw = struct.pack(TYPES[kind], float(val) if kind[0] == 'f' else num(val))
            out += ORDERS[order](list(struct.unpack('>%dH' % (len(raw) // 2), raw)))
        else:
            out.append(num(t) & 0xFFFF)
    return out


# ---------------------------------------------------------------- device model


class Archive:
    """Command block + window + records keyed by what was written to the command block."""

    def __init__(self):
        self.cmd = self.win = None     # (bank, address)
        self.klen = self.size = self.step = 0
        self.missing = 'exception'
        self.records = {}
        self.key = []

    def slot(self, addr):
        """Index of addr inside the command block, or None."""
        i = addr - self.cmd[1]
        return i if 0 <= i < self.klen else None


class Session:
    """The device's side of the secure session: RND_S in, RND_D out, then both enciphered."""

    def __init__(self, at, km, kd):
        self.at, self.km, self.kd = at, km, kd
        self.rnd_s = self.rnd_d = None
        self.phase = 'idle'            # 'sent' after RND_S, 'read' after RND_D, 'checked' after step 2

    def cipher(self):
        from Cryptodome.Cipher import DES3
        key = bytes(m ^ d ^ r for m, d, r in zip(self.km, self.kd, self.rnd_s + self.rnd_d))
        return DES3.new(key, DES3.MODE_CBC, iv=bytes(a ^ b for a, b in zip(self.rnd_s, self.rnd_d)))

    def write(self, data, note):
        if self.phase == 'read':
            ok = self.cipher().decrypt(data) == self.rnd_d
            note('session: the enciphered message is %sRND_D' % ('' if ok else 'not '))
            self.phase = 'checked'
        else:
            self.rnd_s, self.rnd_d, self.phase = data, os.urandom(8), 'sent'
            note('session: RND_S %s, RND_D %s' % (data.hex(' '), self.rnd_d.hex(' ')))

    def read(self):
        if self.phase == 'checked':
            self.phase = 'idle'
            return self.cipher().encrypt(self.rnd_s)
        if self.phase == 'idle':
            return bytes(8)
        self.phase = 'read'
        return self.rnd_d


class Slave:
    def __init__(self, path):
        self.unit, self.order, self.mirror = 1, 'ABCD', False
        self.banks = {'hr': {}, 'ir': {}}
        self.report = None
        self.clock, self.clock_offset = None, 0.0   # (bank, address), seconds
        self.archives = {}
        self.session, self.log = None, None
        self.modem, self.dial, self.connect_delay = False, {}, 1.0
        self.info = {'gmi': 'Stand-in', 'gmm': 'AT modem stand-in', 'gmr': '1.0', 'gsn': '100000000000001',
                     'cpin': 'READY', 'csq': '21,0', 'creg': '0,1', 'cpas': '0'}
        self.written = {}          # address -> value, for the state file
        self.records = {}          # key -> text line, for the state file
        self.mem4k = {}            # file -> (bytearray data, bytearray written mask)
        self.silent = set()        # (sub 7 or 8, address) of 4K calls left unanswered
        self.load(path)

    def load(self, path):
        for lineno, line in enumerate(open(path, encoding='utf-8'), 1):
            line = line.split('#', 1)[0].strip()
            try:
                if line.startswith('include '):
                    self.load(os.path.join(os.path.dirname(path), line.split(None, 1)[1]))
                elif line:
                    self.item(line)
            except (ValueError, KeyError, IndexError, TypeError, struct.error) as e:
                sys.exit('%s:%d: cannot read "%s" (%s)' % (path, lineno, line, e))

    def item(self, line):
        left, _, right = line.partition('=')
        head, vals = left.split(), right.split()
        key = head[0].lower()
        if key in ('hr', 'ir'):
            lo, _, hi = head[1].partition('..')
            if hi:
                self.banks[key].update(dict.fromkeys(range(num(lo), num(hi) + 1), words(vals, self.order)[0]))
            else:
                for i, w in enumerate(words(vals, self.order)):
                    self.banks[key][num(lo) + i] = w
        elif key == 'archive':
            a = self.archives.setdefault(head[1], Archive())
            h = [x.lower() for x in head[2:]]
            while h:
                if h[0] == 'cmd':
                    a.cmd, a.klen, h = (h[1], num(h[2])), num(h[3]), h[4:]
                elif h[0] == 'win':
                    a.win, a.size, h = (h[1], num(h[2])), num(h[3]), h[4:]
                elif h[0] == 'step':
                    a.step, h = num(h[1]), h[2:]
                elif h[0] == 'missing':
                    a.missing, h = h[1], h[2:]
                else:
                    raise ValueError('unknown word ' + h[0])
            if a.missing not in ('exception', 'zero') or not (a.cmd and a.win):
                raise ValueError('archive needs cmd and win')
        elif key == 'rec':
            a = self.archives[head[1]]
            k = words(head[2:], self.order)
            if len(k) != a.klen:
                raise ValueError('key of %d words, the command block has %d' % (len(k), a.klen))
            a.records[tuple(k)] = words(vals, self.order)
        elif key == 'bytes':
            a = self.archives[head[1]]
            k = words(head[2:], self.order)
            for b in memory_bytes(vals):
                a.records[tuple(k)] = [b]
                k = self.key_plus(k, 1)
        elif key == 'clock':
            self.clock = (head[1].lower(), num(head[2]))
        elif key == 'session':
            keys = dict(zip(head[3::2], (bytes.fromhex(x) for x in head[4::2])))
            self.session = Session((head[1].lower(), num(head[2])), keys.get('km', bytes(16)), keys.get('kd', bytes(16)))
        elif key == 'report':
            self.report = bytes(int(x, 16) for x in vals)
        elif key in ('busy', 'nocarrier', 'noanswer'):
            for v in vals:
                self.dial[re.sub(r'\D', '', v)] = {'busy': 'BUSY', 'nocarrier': 'NO CARRIER', 'noanswer': 'NO ANSWER'}[key]
        elif key in self.info:
            self.info[key] = right.strip()
        elif key == 'order' and vals[0] in ORDERS:
            self.order = vals[0]
        elif key == 'unit':
            self.unit = num(vals[0])
        elif key in ('mirror', 'modem'):
            setattr(self, key, num(vals[0]) != 0)
        elif key == 'silent' and head[1].lower() == 'file4k':
            self.silent.add(({'write': 7, 'check': 8}[head[2].lower()], num(head[3])))
        elif key == 'connectdelay':
            self.connect_delay = float(vals[0])
        else:
            raise ValueError('unknown key ' + key)

    # ---- register access

    def clock_words(self):
        return dt_words(datetime.datetime.now() + datetime.timedelta(seconds=self.clock_offset))

    def clock_slot(self, bank, addr):
        if self.clock and self.clock[0] == bank and 0 <= addr - self.clock[1] < 7:
            return addr - self.clock[1]
        return None

    def read(self, bank, addr, count):
        """The words of a read, or None when an address is not held."""
        if self.session and self.session.at == (bank, addr) and count == 4:
            return list(struct.unpack('>4H', self.session.read()))
        for a in self.archives.values():
            if a.win == (bank, addr) and count <= a.size:
                return self.read_window(a, count)
        banks = [bank, 'ir' if bank == 'hr' else 'hr'] if self.mirror else [bank]
        clock = self.clock_words()
        out = []
        for x in range(addr, addr + count):
            held = [clock[self.clock_slot(b, x)] if self.clock_slot(b, x) is not None else self.banks[b].get(x)
                    for b in banks]
            held = [v for v in held if v is not None]
            if not held:
                return None
            out.append(held[0])
        return out

    def read_window(self, a, count):
        rec = a.records.get(tuple(a.key))
        if rec is None and a.missing == 'exception':
            return None
        if a.step and a.key:
            a.key = self.key_plus(a.key, a.step)
        return ((rec or []) + [0] * a.size)[:count]

    def key_plus(self, key, n):
        """An archive key taken as one number in `order`, plus n."""
        w = ORDERS[self.order](key) if len(key) in (2, 4) else key
        n = (int(''.join('%04x' % x for x in w), 16) + n) % (1 << (16 * len(w)))
        w = [(n >> (16 * i)) & 0xFFFF for i in reversed(range(len(w)))]
        return ORDERS[self.order](w) if len(w) in (2, 4) else w

    def write(self, addr, values):
        """Holding register write; False (nothing kept) when an address is not held."""
        if self.session and self.session.at == ('hr', addr) and len(values) == 4:
            self.session.write(struct.pack('>4H', *values), self.note)
            return True
        slots = []
        for i in range(len(values)):
            x = addr + i
            s = [(a, a.slot(x)) for a in self.archives.values() if a.cmd[0] == 'hr' and a.slot(x) is not None]
            if not s and self.clock_slot('hr', x) is None and x not in self.banks['hr']:
                return False
            slots.append(s)
        clock = None
        for i, v in enumerate(values):
            x = addr + i
            for a, k in slots[i]:
                if len(a.key) != a.klen:
                    a.key = [0] * a.klen
                a.key[k] = v
            if self.clock_slot('hr', x) is not None:
                clock = clock or self.clock_words()
                clock[self.clock_slot('hr', x)] = v
            elif x in self.banks['hr']:
                self.banks['hr'][x] = v
            self.written[x] = v
        if clock:
            s, mi, h, _, d, mo, y = clock
            try:
                wanted = datetime.datetime(2000 + y, mo, d, h, mi, s)
            except ValueError:
                return True
            self.clock_offset = (wanted - datetime.datetime.now()).total_seconds()
        return True

    def note(self, text):
        if self.log:
            self.log.write('%.3f %s\n' % (time.time(), text))
            self.log.flush()

    def state_text(self):
        lines = ['hr 0x%04X = 0x%04X' % (a, v) for a, v in sorted(self.written.items())]
        return '\n'.join(lines + [self.records[k] for k in sorted(self.records)]) + '\n'

    # ---- one request PDU (unit id and CRC stripped) -> reply PDU

    def handle(self, pdu):
        fc = pdu[0]
        try:
            if fc in (3, 4):
                addr, count = struct.unpack('>HH', pdu[1:5])
                if not 1 <= count <= 125:
                    return bytes([fc | 0x80, 3])
                regs = self.read('hr' if fc == 3 else 'ir', addr, count)
                if regs is None:
                    return bytes([fc | 0x80, 2])
                return bytes([fc, 2 * count]) + struct.pack('>%dH' % count, *regs)
            if fc == 6:
                addr, value = struct.unpack('>HH', pdu[1:5])
                return pdu[:5] if self.write(addr, [value]) else bytes([fc | 0x80, 2])
            if fc == 0x10:
                addr, count, nbytes = struct.unpack('>HHB', pdu[1:6])
                if not 1 <= count <= 123 or nbytes != 2 * count:
                    return bytes([fc | 0x80, 3])
                values = struct.unpack('>%dH' % count, pdu[6:6 + nbytes])
                return pdu[:5] if self.write(addr, values) else bytes([fc | 0x80, 2])
            if fc == 0x11 and self.report is not None:
                return bytes([fc, len(self.report)]) + self.report
            if fc == 0x15:
                return self.file_4k(pdu) if pdu[1] == 0xFF else self.file_records(pdu)
        except (struct.error, IndexError):
            return bytes([fc | 0x80, 3])
        return bytes([fc | 0x80, 1])

    def file_records(self, pdu):
        """FC 0x15: records kept for the state file, the request echoed."""
        body, i = pdu[2:2 + pdu[1]], 0
        while i < len(body):
            ref, file, rec, n = struct.unpack('>BHHH', body[i:i + 7])
            data = body[i + 7:i + 7 + 2 * n]
            if ref != 6 or len(data) != 2 * n:
                return bytes([0x95, 3])
            self.records[('f', file, rec)] = 'file 0x%04X record 0x%04X = %s' % (file, rec, data.hex(' '))
            i += 7 + 2 * n
        return pdu[:2 + pdu[1]]

    def file_4k(self, pdu):
        """The non-standard 4K call: sub 7 keeps the bytes at the address, sub 8 compares."""
        sub, file, addr, n = struct.unpack('>BHIH', pdu[2:11])
        data = pdu[11:11 + n]
        if sub not in (7, 8) or len(data) != n:
            return bytes([0x95, 3])
        if (sub, addr) in self.silent:
            return None
        mem, mask = self.mem4k.setdefault(file, (bytearray(), bytearray()))
        if len(mem) < addr + n:
            mask.extend(bytes(addr + n - len(mem)))
            mem.extend(b'\xff' * (addr + n - len(mem)))
        if sub == 7:
            mem[addr:addr + n], mask[addr:addr + n] = data, b'\1' * n
            self.records[('k', file, addr)] = 'file4k 0x%04X address 0x%08X = %s' % (file, addr, data.hex(' '))
            status = 0
        else:
            status = 0 if mem[addr:addr + n] == data and all(mask[addr:addr + n]) else 1
        return pdu[:11] + bytes([status])


# ---------------------------------------------------------------- link: framing and AT modem


def frame_length(buf):
    """Length of the request at buf[0] by its function code: None for an unknown function, 0
    while more bytes are needed to tell."""
    fc = buf[1]
    if fc in (3, 4, 6):
        return 8
    if fc == 0x11:
        return 4
    if fc == 0x10:
        return 9 + buf[6] if len(buf) > 6 else 0
    if fc == 0x15 and len(buf) > 2 and buf[2] == 0xFF:
        return 14 + struct.unpack('>H', buf[10:12])[0] if len(buf) > 11 else 0
    if fc == 0x15:
        return 5 + buf[2] if len(buf) > 2 else 0
    return None


class Link:
    """The byte stream to and from the master."""

    def __init__(self, slave, state=None, gap=0.050, log=None):
        self.slave, self.state, self.gap, self.log = slave, state, gap, log
        self.buf = bytearray()
        self.data_mode = not slave.modem   # False: AT command mode
        self.in_call = False
        self.echo = True
        self.settings = {'CLIP': '0', 'CMEE': '0', 'IPR': '9600'}   # AT+X=n, answered to AT+X?
        self.last_rx = 0.0
        self.quiet = 0.0                   # silence before the first byte in buf
        self.dialing = None                # (time due, answer) while ATD waits

    def send(self, data):
        self.trace('>>', data)
        os.write(1, data)

    def trace(self, tag, data):
        if self.log:
            self.log.write('%.3f %s %s\n' % (time.time(), tag, bytes(data).hex(' ')))
            self.log.flush()

    def save_state(self):
        if self.state:
            with open(self.state + '.tmp', 'w') as f:
                f.write(self.slave.state_text())
            os.replace(self.state + '.tmp', self.state)

    # ---- Modbus

    def frames(self, at_gap):
        """Answer every whole frame in buf; skip bytes that cannot start one."""
        buf, unit = self.buf, self.slave.unit
        while buf:
            if buf[0] != unit:
                del buf[0]
                continue
            n = frame_length(buf) if len(buf) > 1 else 0
            if n is None and at_gap and len(buf) >= 4 and crc16(buf) == 0:
                n = len(buf)               # unknown function, good CRC: exception 01
            if not n or len(buf) < n or crc16(buf[:n]) != 0:
                if not at_gap and (not n or len(buf) < n):
                    return
                del buf[0]
                continue
            frame = bytes(buf[:n])
            del buf[:n]
            self.trace('<<', frame)
            reply = self.slave.handle(frame[1:-2])
            if reply is None:
                continue
            if frame[1] in (6, 0x10, 0x15) and not reply[0] & 0x80:
                self.save_state()
            self.send(with_crc(bytes([unit]) + reply))

    # ---- AT modem

    def escape_pending(self):
        """'+++' after a guard silence in a call: held back from the Modbus framing."""
        return (self.slave.modem and self.data_mode and self.quiet >= 1.0
                and bytes(self.buf) in (b'+', b'++', b'+++'))

    def commands(self):
        while b'\r' in self.buf:
            i = self.buf.index(b'\r')
            line = self.buf[:i].decode('latin-1').strip()
            del self.buf[:i + 1]
            at = line.upper().find('AT')
            if at < 0:
                continue                   # "+++" or noise in command mode: ignored
            line = line[at:]
            if self.echo:
                self.send(line.encode('latin-1') + b'\r')
            self.command(line[2:].strip(), line[2:].strip().upper())

    def result(self, *lines):
        self.send(b''.join(b'\r\n' + x.encode('latin-1') + b'\r\n' for x in lines))

    def command(self, cmd, up):
        info = {'+GMI': 'gmi', '+GMM': 'gmm', '+GMR': 'gmr', '+GSN': 'gsn'}
        state = {'+CPIN?': 'cpin', '+CSQ': 'csq', '+CREG?': 'creg', '+CPAS': 'cpas'}
        setting = re.fullmatch(r'\+(CLIP|CMEE|IPR)(\?|=(\d+))', up)
        if up.startswith('D'):
            number = re.sub(r'\D', '', cmd[1:])
            answer = self.slave.dial.get(number, 'OK' if cmd.endswith(';') else 'CONNECT 9600')
            self.dialing = (time.time() + self.slave.connect_delay, answer)
        elif up in ('E0', 'E1', 'E'):
            self.echo = up == 'E1'
            self.result('OK')
        elif up in info:
            self.result(self.slave.info[info[up]], 'OK')
        elif up in state:
            self.result('%s: %s' % (up.rstrip('?'), self.slave.info[state[up]]), 'OK')
        elif setting and setting.group(3) is not None:
            self.settings[setting.group(1)] = setting.group(3)
            self.result('OK')
        elif setting:
            value = self.settings[setting.group(1)]
            self.result('+%s: %s' % (setting.group(1), value + ',1' if setting.group(1) == 'CLIP' else value), 'OK')
        elif up in ('H', 'H0'):
            self.in_call = False
            self.result('OK')
        elif up == 'O':
            if self.in_call:
                self.result('CONNECT 9600')
                self.data_mode = True
            else:
                self.result('NO CARRIER')
        elif up == 'A':
            self.result('NO CARRIER')
        elif re.fullmatch(r'|[VXQ]\d?|&[CDSW]\d?|\+(IFC=\d,\d|ICF=\d|CFUN=1)', up):
            self.result('OK')
        else:
            self.result('ERROR')

    def dial_answer(self):
        answer, self.dialing = self.dialing[1], None
        self.result(answer)
        if answer.startswith('CONNECT'):
            self.in_call = self.data_mode = True
            self.buf.clear()

    # ---- main loop

    def timeout(self):
        if self.dialing:
            return max(0.0, self.dialing[0] - time.time())
        if self.escape_pending():
            return max(0.0, self.last_rx + 1.0 - time.time())
        return self.gap if self.buf else None

    def run(self):
        self.save_state()
        while True:
            ready, _, _ = select.select([0], [], [], self.timeout())
            now = time.time()
            if ready:
                chunk = os.read(0, 65536)
                if not chunk:
                    return
                self.trace('<-', chunk)
                if not self.buf:
                    self.quiet = now - self.last_rx
                self.last_rx = now
                if self.dialing:
                    self.dialing = None    # any character aborts a dial
                    self.result('NO CARRIER')
                    continue
                self.buf += chunk
            if self.dialing and now >= self.dialing[0]:
                self.dial_answer()
            elif not self.data_mode:
                self.commands()
            elif self.escape_pending():
                if now - self.last_rx < 1.0:
                    continue
                if self.buf == b'+++':
                    self.buf.clear()
                    self.data_mode = False
                    self.result('OK')
                else:
                    self.frames(at_gap=True)
            else:
                self.frames(at_gap=not ready)


def main(argv):
    args, opts, it = [], {}, iter(argv)
    for a in it:
        if a in ('--unit', '--state', '--gap', '--log'):
            opts[a] = next(it)
        else:
            args.append(a)
    if len(args) != 1:
        sys.exit(__doc__)
    slave = Slave(args[0])
    if '--unit' in opts:
        slave.unit = num(opts['--unit'])
    log = slave.log = open(opts['--log'], 'a') if '--log' in opts else None
    Link(slave, opts.get('--state'), float(opts.get('--gap', 50)) / 1000, log).run()


if __name__ == '__main__':
    main(sys.argv[1:])
