# Writes the element point resources the DOM loads and the tree lacks: the padlock picture drawn on
# locked element points (ElementPoint/Locked.bmp, a blank 16x16 placeholder in magenta, which
# ElementPoint makes transparent) and the element point
# cursors (ElementPoint/Cursors/<Name>[_Hover|_Copy].cur, each a plain 32x32 monochrome cursor
# showing a small cross, hot spot at its centre).
# Run: python3 MakeElementPointResources.py
import os, struct

here = os.path.dirname(os.path.abspath(__file__))

def bmp_bytes(size=16):
    # 24-bit bitmap, every pixel magenta; rows padded to 4 bytes.
    row = b'\xff\x00\xff' * size
    row += b'\x00' * ((4 - len(row) % 4) % 4)
    pixels = row * size
    header = struct.pack('<2sIHHI', b'BM', 54 + len(pixels), 0, 0, 54)
    info = struct.pack('<IiiHHIIiiII', 40, size, size, 1, 24, 0, len(pixels), 2835, 2835, 0, 0)
    return header + info + pixels

def cursor_bytes():
    size, hot = 32, 15
    xor_rows, and_rows = [], []
    for y in range(size):
        and_bits = 0xFFFFFFFF
        for x in range(size):
            if (x == hot and abs(y - hot) <= 8) or (y == hot and abs(x - hot) <= 8):
                and_bits &= ~(1 << (31 - x))
        xor_rows.append(struct.pack('>I', 0))
        and_rows.append(struct.pack('>I', and_bits & 0xFFFFFFFF))
    xor_rows.reverse(); and_rows.reverse()
    header = struct.pack('<IiiHHIIiiII', 40, size, size * 2, 1, 1, 0, 0, 0, 0, 2, 0)
    palette = struct.pack('<4B4B', 0, 0, 0, 0, 255, 255, 255, 0)
    image = header + palette + b''.join(xor_rows) + b''.join(and_rows)
    directory = struct.pack('<HHH', 0, 2, 1) + struct.pack('<BBBBHHII', size, size, 2, 0, hot, hot, len(image), 22)
    return directory + image

with open(os.path.join(here, 'ElementPoint', 'Locked.bmp'), 'wb') as f:
    f.write(bmp_bytes())

data = cursor_bytes()
for name in ['Move', 'Rotate', 'SizeNS', 'SizeWE', 'SizeNESW', 'SizeNWSE']:
    for suffix in ['', '_Hover', '_Copy']:
        with open(os.path.join(here, 'ElementPoint', 'Cursors', name + suffix + '.cur'), 'wb') as f:
            f.write(data)
