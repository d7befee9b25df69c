# Writes the blank 16x16 placeholder images the property editors paint (ValleDex.Resources.Images.*).
import struct
def bmp(path, w=16, h=16):
    row = (w * 3 + 3) // 4 * 4
    data = b''.join(b'\xff\xff\xff' * w + b'\x00' * (row - w * 3) for _ in range(h))
    hdr = b'BM' + struct.pack('<IHHI', 54 + len(data), 0, 0, 54) + struct.pack('<IiiHHIIiiII', 40, w, h, 1, 24, 0, len(data), 2835, 2835, 0, 0)
    open(path, 'wb').write(hdr + data)
for name in ('Parameters.bmp', 'Profiles.bmp'):
    bmp(name)
