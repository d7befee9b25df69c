# Writes the tool cursors the DesktopHost loads as embedded resources (Cursors.<Name>.cur) and the
# tree lacks: each a plain 32x32 monochrome cursor showing a small cross, hot spot at its centre.
# Run: python3 MakeCursors.py  (writes ../src/Cursors/*.cur)
import os, struct

NAMES = """Bezier BezierToBezier BezierToBezier_ControlPoint1 BezierToBezier_ControlPoint2
BezierToBezier_ControlPoint3 BezierToBezier_EndPoint BezierToBezier_NextPoint Bezier_ControlPoint1
Bezier_ControlPoint2 Bezier_EndPoint CardinalCurve CardinalCurve_EndPoint Curve Curve_ControlPoint
Curve_EndPoint FreehandLine FreehandLine_EndPoint Hand Image Image_EndPoint Line LineToLine
LineToLine_EndPoint LineToLine_NextPoint Line_EndPoint Move ParagraphText ParagraphText_EndPoint
ZoomIn ZoomOut""".split()

def cursor_bytes():
    size, hot = 32, 15
    # XOR mask: 1 = white; AND mask: 0 = opaque. Rows are stored bottom-up, 4 bytes each.
    xor_rows, and_rows = [], []
    for y in range(size):
        xor_bits, and_bits = 0, 0xFFFFFFFF
        for x in range(size):
            on_cross = (x == hot and abs(y - hot) <= 8) or (y == hot and abs(x - hot) <= 8)
            if on_cross:
                and_bits &= ~(1 << (31 - x))
        xor_rows.append(struct.pack('>I', xor_bits))
        and_rows.append(struct.pack('>I', and_bits & 0xFFFFFFFF))
    xor_rows.reverse(); and_rows.reverse()
    header = struct.pack('<IiiHHIIiiII', 40, size, size * 2, 1, 1, 0, 0, 0, 0, 2, 0)
    palette = struct.pack('<4B4B', 0, 0, 0, 0, 255, 255, 255, 0)
    image = header + palette + b''.join(xor_rows) + b''.join(and_rows)
    directory = struct.pack('<HHH', 0, 2, 1) + struct.pack('<BBBBHHII', size, size, 2, 0, hot, hot, len(image), 22)
    return directory + image

out = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', 'src', 'Cursors')
os.makedirs(out, exist_ok=True)
data = cursor_bytes()
for name in NAMES:
    with open(os.path.join(out, name + '.cur'), 'wb') as f:
        f.write(data)
