#!/usr/bin/env python3
# SQL Server 的替身（stand-in），不是 SQL Server：只为在本机开发与测试本站。
# 在 127.0.0.1:1433（web.config 所指）上讲 Mono SqlClient 所需的最少 TDS，
# 把本站发出的几种 T-SQL 写法译成 SQLite 后执行。
# 数据库在启动时由 db/InfoSendSystem.sql 的 create table 和命令行给出的数据文件建成。
# 用法：python3 stubs/sqlserver.py [数据文件.sql ...]
import os, re, socketserver, sqlite3, struct, sys, threading

db = sqlite3.connect(':memory:', check_same_thread=False)
lock = threading.Lock()


def year(x):
    return int(str(x)[:4]) if x else None


def full_channel_name(i):
    # 同 dbo.getFullChannelname：沿 fatherId 向上，名称以 > 相连
    names = []
    row = db.execute('select name, fatherId from Channel where id = ?', (i,)).fetchone()
    while row:
        names.insert(0, row[0])
        row = db.execute('select name, fatherId from Channel where id = ?', (row[1],)).fetchone()
    return '>'.join(names) or None


def tsql(sql):
    sql = re.sub(r'\bisNull\s*\(', 'ifnull(', sql.replace('[InfoSendSystem].[dbo].', ''), flags=re.I)
    m = re.match(r'\s*select\s+top\s+(\d+)\s', sql, re.I)
    return 'select ' + sql[m.end():] + ' limit ' + m.group(1) if m else sql


def done(status, cmd, count):
    return b'\xfd' + struct.pack('<HHQ', status, cmd, count)


def batch(sql):
    try:
        with lock:
            cur = db.execute(tsql(sql))
            rows = cur.fetchall()
    except sqlite3.Error as e:
        m = str(e).encode('utf-16-le')
        body = struct.pack('<iBBH', 50000, 1, 16, len(m) // 2) + m + b'\0\0' + struct.pack('<i', 1)
        return b'\xaa' + struct.pack('<H', len(body)) + body + done(2, 0, 0)
    if not cur.description:
        return done(0, 0, 0)
    kinds = []
    out = b'\x81' + struct.pack('<H', len(cur.description))
    for i, col in enumerate(cur.description):
        seen = {type(r[i]) for r in rows if r[i] is not None}
        kinds.append(seen.pop() if seen in ({int}, {float}) else str)
        name = col[0].encode('utf-16-le')
        out += struct.pack('<IH', 0, 1) + {int: b'\x26\x08', float: b'\x6d\x08', str: b'\xe7\x40\x1f\x09\x04\xd0\x00\x34'}[kinds[i]]
        out += bytes([len(name) // 2]) + name
    for r in rows:
        out += b'\xd1'
        for k, v in zip(kinds, r):
            if v is None:
                out += b'\xff\xff' if k is str else b'\0'
            elif k is str:
                s = str(v).encode('utf-16-le')
                out += struct.pack('<H', len(s)) + s
            else:
                out += b'\x08' + struct.pack('<q' if k is int else '<d', v)
    return out + done(0x10, 0xC1, len(rows))


PRELOGIN = struct.pack('>BHHBHHB', 0, 11, 6, 1, 17, 1, 0xFF) + bytes([15, 0, 7, 0xD0, 0, 0, 2])
NAME = 'sqlserver stand-in'.encode('utf-16-le')
ACK = bytes([1, 0x74, 0, 0, 4, len(NAME) // 2]) + NAME + bytes([15, 0, 7, 0xD0])
LOGIN = b'\xad' + struct.pack('<H', len(ACK)) + ACK + done(0, 0, 0)


class Handler(socketserver.StreamRequestHandler):
    def handle(self):
        while True:
            msg = b''
            status = 0
            while not status & 1:
                head = self.rfile.read(8)
                if len(head) < 8:
                    return
                kind, status, size = struct.unpack('>BBH', head[:4])
                msg += self.rfile.read(size - 8)
            if kind == 0x12:
                reply = PRELOGIN
            elif kind == 0x10:
                reply = LOGIN
            else:
                reply = batch(msg[struct.unpack('<I', msg[:4])[0]:].decode('utf-16-le'))
            for i in range(0, max(len(reply), 1), 4088):
                part = reply[i:i + 4088]
                self.wfile.write(struct.pack('>BBHHBB', 4, i + 4088 >= len(reply), len(part) + 8, 0, 1, 0) + part)


if __name__ == '__main__':
    schema = open(os.path.join(os.path.dirname(__file__), '..', 'db', 'InfoSendSystem.sql'), encoding='utf-8').read()
    for table in re.findall(r'^create table .*?^\);', schema, re.S | re.M | re.I):
        db.execute(table)
    for name in sys.argv[1:]:
        db.executescript(open(name, encoding='utf-8').read())
    db.create_function('year', 1, year)
    db.create_function('getFullChannelname', 1, full_channel_name)
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer.daemon_threads = True
    socketserver.ThreadingTCPServer(('127.0.0.1', 1433), Handler).serve_forever()
