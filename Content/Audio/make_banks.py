#!/usr/bin/env python3
"""Writes the placeholder XACT files that Sounds.Load opens: TrailMusic.xgs (the categories
Music and SoundEffects), "Wave Bank.xwb" (two silent 16-bit mono waves) and "Sound Bank.xsb"
(one cue for each name the game asks for; music cues loop). The layout is the one MonoGame's
AudioEngine, WaveBank and SoundBank readers take. Run from anywhere: python3 make_banks.py"""
import os
import struct

HERE = os.path.dirname(os.path.abspath(__file__))
EFFECTS = ["collision", "explosion", "fall", "gun", "punch", "save", "shot", "sword"]
MUSIC = ["trailmenu", "carChase", "cave4", "fightSong", "trailwalking"]
CATEGORIES = ["Music", "SoundEffects"]
RATE = 22050
ZERO_DB = 0xB4  # a volume byte of 0 dB
LOOP_FOREVER = 255


def settings():
    header = 77
    cats = b"".join(struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0, ZERO_DB, 0x3 if c == "Music" else 0x2) for c in CATEGORIES)
    names = b"".join(c.encode() + b"\0" for c in CATEGORIES)
    cats_at, names_at = header, header + len(cats)
    end = names_at + len(names)
    head = b"XGSF" + struct.pack("<HHHIIB", 46, 42, 0, 0, 0, 3)
    head += struct.pack("<7H", len(CATEGORIES), 0, 0x16, 0x16, 0, 0, 0)
    head += struct.pack("<11I", cats_at, end, 0, 0, 0, 0, names_at, end, 0, 0, 0)
    assert len(head) == header
    return head + cats + names


def wave_bank(lengths):
    waves = [b"\0" * n for n in lengths]
    fmt = 0 | (1 << 2) | (RATE << 5) | (2 << 23) | (1 << 31)  # PCM, mono, 16-bit, block align 2
    data_at = 52
    bank = struct.pack("<ii64siiiiQ", 0, len(waves), b"Wave Bank", 24, 0, 4, 0, 0)
    meta_at = data_at + len(bank)
    meta, offset = b"", 0
    for w in waves:
        meta += struct.pack("<iIiiii", len(w) // 2 << 4, fmt, offset, len(w), 0, 0)
        offset += len(w)
    play_at = meta_at + len(meta)
    segments = [(data_at, len(bank)), (meta_at, len(meta)), (0, 0), (0, 0), (play_at, offset)]
    head = b"WBND" + struct.pack("<ii", 46, 44) + b"".join(struct.pack("<ii", o, n) for o, n in segments)
    return head + bank + meta + b"".join(waves)


def sound_bank():
    cues = EFFECTS + MUSIC
    header = 74 + 64
    bank_names = b"Wave Bank".ljust(64, b"\0")
    names = b"".join(c.encode() + b"\0" for c in cues)
    banks_at = header
    names_at = banks_at + len(bank_names)
    cues_at = names_at + len(names)
    sounds_at = cues_at + 5 * len(cues)
    effect = struct.pack("<BHBhBHHB", 0x00, 1, ZERO_DB, 0, 0, 0, 0, 0)
    music_sound = 19
    clip_at = sounds_at + len(effect) + music_sound
    music = struct.pack("<BHBhBHB", 0x01, 0, ZERO_DB, 0, 0, 0, 1) + struct.pack("<BIHH", ZERO_DB, clip_at, 0, 0)
    assert len(music) == music_sound
    clip = struct.pack("<BIHBBHBBHH", 1, 1, 0, 0, 0, 1, 0, LOOP_FOREVER, 0, 0)
    table = b"".join(struct.pack("<BI", 0, sounds_at if c in EFFECTS else sounds_at + len(effect)) for c in cues)
    head = b"SDBK" + struct.pack("<HHHIIB", 46, 43, 0, 0, 0, 3)
    head += struct.pack("<HHHHBHHH", len(cues), 0, 0xFFFF, len(cues), 1, 2, len(names), 0)
    head += struct.pack("<10I", cues_at, 0, names_at, 0, 0, 0, banks_at, 0, 0, sounds_at)
    head += b"Sound Bank".ljust(64, b"\0")
    assert len(head) == header
    return head + bank_names + names + table + effect + music + clip


for name, data in [("TrailMusic.xgs", settings()), ("Wave Bank.xwb", wave_bank([RATE, RATE * 2])),
                   ("Sound Bank.xsb", sound_bank())]:
    with open(os.path.join(HERE, name), "wb") as f:
        f.write(data)
