// Stand-in for the Android host (not Android's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace Android.Nfc
{
    /// <summary>
    /// A stand-in DESFire card answering native commands wrapped as 90 INS 00 00 [Lc data] 00:
    /// GetVersion (60), continue (AF), SelectApplication (5A, 00 00 00 being the card itself),
    /// ReadData (BD), WriteData (3D), CommitTransaction (C7), CreateApplication (CA),
    /// CreateStdDataFile (CD) and CreateBackupDataFile (CB), Authenticate (0A, DES with the key
    /// the card holds) and ChangeKey (C4). Data files are written at once, so a commit has
    /// nothing left to do. Card file: '#' comments; "uid &lt;14 hex&gt;"; "app &lt;6 hex&gt;";
    /// "key &lt;2 hex&gt; &lt;32 hex&gt;" and "file &lt;2 hex&gt; &lt;hex data&gt;" lines belong to
    /// the last app, whose keys are zero unless a key line says otherwise. The file is written
    /// again after each change.
    /// </summary>
    internal sealed class DesfireCard
    {
        private const int FrameSize = 59;
        private static readonly byte[] Hardware = { 0x04, 0x01, 0x01, 0x01, 0x00, 0x18, 0x05 };
        private static readonly byte[] Software = { 0x04, 0x01, 0x01, 0x01, 0x04, 0x18, 0x05 };
        private static readonly byte[] BatchWeekYear = { 0xBA, 0x34, 0x56, 0x78, 0x90, 0x12, 0x15 };

        private sealed class App
        {
            public byte[] Aid;
            public readonly Dictionary<byte, byte[]> Keys = new Dictionary<byte, byte[]>();
            public readonly Dictionary<byte, byte[]> Files = new Dictionary<byte, byte[]>();
        }

        private readonly List<App> _apps = new List<App>();
        private readonly App _picc = new App();
        private readonly Queue<byte[]> _pending = new Queue<byte[]>();
        private readonly List<string> _comments = new List<string>();
        private string _path;
        private byte[] _uid;
        private App _selected;
        private Func<byte[], byte[]> _continue;
        private byte[] _sessionKey;
        private byte _authenticatedKey;

        public static DesfireCard Load(string path)
        {
            var card = new DesfireCard { _path = path };
            var lineNumber = 0;
            foreach (var rawLine in File.ReadLines(path))
            {
                lineNumber++;
                if (rawLine.StartsWith("#") && card._uid == null)
                    card._comments.Add(rawLine);
                var words = rawLine.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                byte[] Hex(string text, int length)
                {
                    var bytes = Convert.FromHexString(text);
                    return length < 0 || bytes.Length == length ? bytes
                        : throw new FormatException($"{path}:{lineNumber}: expected {length} bytes, got {bytes.Length}");
                }
                try
                {
                    if (words[0] == "uid" && words.Length == 2)
                        card._uid = Hex(words[1], 7);
                    else if (words[0] == "app" && words.Length == 2)
                        card._apps.Add(new App { Aid = Hex(words[1], 3) });
                    else if ((words[0] == "file" && words.Length >= 2) || (words[0] == "key" && words.Length == 3))
                    {
                        var app = card._apps.LastOrDefault() ?? throw new FormatException($"{path}:{lineNumber}: {words[0]} line before any app line");
                        (words[0] == "key" ? app.Keys : app.Files).Add(Hex(words[1], 1)[0], Hex(string.Concat(words.Skip(2)), words[0] == "key" ? 16 : -1));
                    }
                    else
                        throw new FormatException($"{path}:{lineNumber}: expected 'uid <14 hex>', 'app <6 hex>', 'key <2 hex> <32 hex>' or 'file <2 hex> <hex data>'");
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException)
                {
                    throw new FormatException(e.Message.StartsWith(path) ? e.Message : $"{path}:{lineNumber}: {e.Message}", e);
                }
            }
            card._uid = card._uid ?? throw new FormatException($"{path}: no uid line");
            return card;
        }

        public byte[] Transceive(byte[] apdu)
        {
            if (apdu.Length < 5 || apdu[0] != 0x90 || apdu[2] != 0 || apdu[3] != 0)
                return Status(0x1C);
            var data = apdu.Length == 5 ? new byte[0] : apdu.Length == 6 + apdu[4] ? apdu.Skip(5).Take(apdu[4]).ToArray() : null;
            if (data == null || data.Length > FrameSize)
                return Status(0x7E);
            var next = _continue;
            _continue = null;
            if (apdu[1] == 0xAF)
                return next != null ? next(data) : _pending.Count > 0 ? _pending.Dequeue() : Status(0x1C);
            _pending.Clear();
            switch (apdu[1])
            {
                case 0x60:
                    return Chain(Hardware, Software, _uid.Concat(BatchWeekYear).ToArray());
                case 0x5A:
                    if (data.Length != 3)
                        return Status(0x7E);
                    _sessionKey = null;
                    if (data.All(b => b == 0))
                    {
                        _selected = null;
                        return Status(0x00);
                    }
                    var app = _apps.FirstOrDefault(a => a.Aid.SequenceEqual(data));
                    if (app == null)
                        return Status(0xA0);
                    _selected = app;
                    return Status(0x00);
                case 0xBD:
                    if (data.Length != 7)
                        return Status(0x7E);
                    if (_selected == null || !_selected.Files.TryGetValue(data[0], out var file))
                        return Status(0xF0);
                    var offset = Int24(data, 1);
                    var length = Int24(data, 4);
                    if (offset > file.Length || offset + length > file.Length)
                        return Status(0xBE);
                    var answer = file.Skip(offset).Take(length == 0 ? file.Length - offset : length).ToArray();
                    return Chain(Enumerable.Range(0, Math.Max(1, (answer.Length + FrameSize - 1) / FrameSize))
                        .Select(i => answer.Skip(i * FrameSize).Take(FrameSize).ToArray()).ToArray());
                case 0x3D:
                    return WriteData(data);
                case 0xC7:
                    return Status(0x00);
                case 0xCA:
                    if (data.Length != 5)
                        return Status(0x7E);
                    if (_selected != null)
                        return Status(0x9D);
                    if (_apps.Any(a => a.Aid.SequenceEqual(data.Take(3))))
                        return Status(0xDE);
                    _apps.Add(new App { Aid = data.Take(3).ToArray() });
                    return Save();
                case 0xCD:
                case 0xCB:
                    if (data.Length != 7)
                        return Status(0x7E);
                    if (_selected == null)
                        return Status(0x9D);
                    if (_selected.Files.ContainsKey(data[0]))
                        return Status(0xDE);
                    _selected.Files.Add(data[0], new byte[Int24(data, 4)]);
                    return Save();
                case 0x0A:
                    return data.Length != 1 ? Status(0x7E) : Authenticate(data[0]);
                case 0xC4:
                    if (data.Length != 25)
                        return Status(0x7E);
                    if (_sessionKey == null)
                        return Status(0xAE);
                    // The new key, enciphered in the session key, and its CRCs
                    (_selected ?? _picc).Keys[data[0]] = Receive(_sessionKey, data.Skip(1).ToArray()).Take(16).ToArray();
                    if (data[0] == _authenticatedKey)
                        _sessionKey = null;
                    return Save();
                default:
                    return Status(0x1C);
            }
        }

        /// <summary>File number, 3-byte offset and length (little-endian), then the data; the rest comes in AF frames.</summary>
        private byte[] WriteData(byte[] header)
        {
            if (header.Length < 7)
                return Status(0x7E);
            if (_selected == null || !_selected.Files.TryGetValue(header[0], out var file))
                return Status(0xF0);
            var offset = Int24(header, 1);
            var length = Int24(header, 4);
            if (offset + length > file.Length)
                return Status(0xBE);
            var received = new List<byte>();
            Func<byte[], byte[]> frame = null;
            frame = data =>
            {
                received.AddRange(data);
                if (received.Count > length)
                    return Status(0x7E);
                if (received.Count < length)
                {
                    _continue = frame;
                    return Status(0xAF);
                }
                received.CopyTo(file, offset);
                return Save();
            };
            return frame(header.Skip(7).ToArray());
        }

        /// <summary>
        /// Sends RndB enciphered in the key; the reader answers RndA and RndB rotated left by a
        /// byte, sent in DESFire's send mode, and gets RndA rotated back enciphered.
        /// </summary>
        private byte[] Authenticate(byte keyNumber)
        {
            var app = _selected ?? _picc;
            var key = app.Keys.TryGetValue(keyNumber, out var held) ? held : new byte[16];
            var rndB = RandomNumberGenerator.GetBytes(8);
            _sessionKey = null;
            _continue = data =>
            {
                if (data.Length != 16)
                    return Status(0x7E);
                var plain = Receive(key, data);
                if (!plain.Skip(8).SequenceEqual(rndB.Skip(1).Append(rndB[0])))
                    return Status(0xAE);
                _sessionKey = plain.Take(4).Concat(rndB.Take(4)).ToArray();
                _authenticatedKey = keyNumber;
                return Encipher(key, plain.Skip(1).Take(7).Append(plain[0]).ToArray()).Concat(Status(0x00)).ToArray();
            };
            return Encipher(key, rndB).Concat(Status(0xAF)).ToArray();
        }

        /// <summary>What the reader deciphered in send mode: each block is enciphered and the block sent before it taken off.</summary>
        private static byte[] Receive(byte[] key, byte[] data)
        {
            var plain = Encipher(key, data);
            for (var i = plain.Length - 1; i >= 8; i--)
                plain[i] ^= data[i - 8];
            return plain;
        }

        /// <summary>DES (a key whose halves are the same) or two-key triple DES, each 8-byte block on its own.</summary>
        private static byte[] Encipher(byte[] key, byte[] data)
        {
            IBlockCipher cipher = key.Length == 16 && !key.Take(8).SequenceEqual(key.Skip(8)) ? new DesEdeEngine() : new DesEngine();
            cipher.Init(true, new KeyParameter(cipher is DesEdeEngine ? key : key.Take(8).ToArray()));
            var output = new byte[data.Length];
            for (var i = 0; i < data.Length; i += 8)
                cipher.ProcessBlock(data, i, output, i);
            return output;
        }

        /// <summary>Writes the card back to its card file and answers success.</summary>
        private byte[] Save()
        {
            var lines = new List<string>(_comments) { "uid " + Convert.ToHexString(_uid) };
            foreach (var app in _apps)
            {
                lines.Add("app " + Convert.ToHexString(app.Aid));
                lines.AddRange(app.Keys.Where(k => k.Value.Any(b => b != 0)).Select(k => $"key {k.Key:X2} {Convert.ToHexString(k.Value)}"));
                lines.AddRange(app.Files.Select(f => $"file {f.Key:X2} {Convert.ToHexString(f.Value)}"));
            }
            File.WriteAllLines(_path, lines);
            return Status(0x00);
        }

        /// <summary>The 3 byte little-endian number at that place in the command data.</summary>
        private static int Int24(byte[] data, int at) => data[at] | data[at + 1] << 8 | data[at + 2] << 16;

        private static byte[] Status(byte sw2) => new byte[] { 0x91, sw2 };

        /// <summary>Answers the first frame now (91 AF when more follow) and keeps the rest for AF.</summary>
        private byte[] Chain(params byte[][] frames)
        {
            for (var i = 1; i < frames.Length; i++)
                _pending.Enqueue(frames[i].Concat(Status(i == frames.Length - 1 ? (byte)0x00 : (byte)0xAF)).ToArray());
            return frames[0].Concat(Status(frames.Length > 1 ? (byte)0xAF : (byte)0x00)).ToArray();
        }
    }
}
