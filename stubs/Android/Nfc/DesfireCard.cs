// Stand-in for the Android host (not Android's code).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Android.Nfc
{
    /// <summary>
    /// A stand-in DESFire card answering native commands wrapped as 90 INS 00 00 [Lc data] 00:
    /// GetVersion (60), continue (AF), SelectApplication (5A) and ReadData (BD).
    /// Card file: '#' comments; "uid &lt;14 hex&gt;"; "app &lt;6 hex&gt;"; "file &lt;2 hex&gt; &lt;hex data&gt;"
    /// lines belong to the last app.
    /// </summary>
    internal sealed class DesfireCard
    {
        private const int FrameSize = 59;
        private static readonly byte[] Hardware = { 0x04, 0x01, 0x01, 0x01, 0x00, 0x18, 0x05 };
        private static readonly byte[] Software = { 0x04, 0x01, 0x01, 0x01, 0x04, 0x18, 0x05 };
        private static readonly byte[] BatchWeekYear = { 0xBA, 0x34, 0x56, 0x78, 0x90, 0x12, 0x15 };

        private readonly List<KeyValuePair<byte[], Dictionary<byte, byte[]>>> _apps = new List<KeyValuePair<byte[], Dictionary<byte, byte[]>>>();
        private readonly Queue<byte[]> _pending = new Queue<byte[]>();
        private byte[] _uid;
        private Dictionary<byte, byte[]> _selected;

        public static DesfireCard Load(string path)
        {
            var card = new DesfireCard();
            var lineNumber = 0;
            foreach (var rawLine in File.ReadLines(path))
            {
                lineNumber++;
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
                        card._apps.Add(new KeyValuePair<byte[], Dictionary<byte, byte[]>>(Hex(words[1], 3), new Dictionary<byte, byte[]>()));
                    else if (words[0] == "file" && words.Length >= 2)
                        (card._apps.LastOrDefault().Value ?? throw new FormatException($"{path}:{lineNumber}: file line before any app line"))
                            .Add(Hex(words[1], 1)[0], Hex(string.Concat(words.Skip(2)), -1));
                    else
                        throw new FormatException($"{path}:{lineNumber}: expected 'uid <14 hex>', 'app <6 hex>' or 'file <2 hex> <hex data>'");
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
            if (apdu[1] == 0xAF)
                return _pending.Count > 0 ? _pending.Dequeue() : Status(0x1C);
            _pending.Clear();
            var data = apdu.Length == 5 ? new byte[0] : apdu.Length == 6 + apdu[4] ? apdu.Skip(5).Take(apdu[4]).ToArray() : null;
            if (data == null)
                return Status(0x7E);
            switch (apdu[1])
            {
                case 0x60:
                    return Chain(Hardware, Software, _uid.Concat(BatchWeekYear).ToArray());
                case 0x5A:
                    if (data.Length != 3)
                        return Status(0x7E);
                    if (data.All(b => b == 0))
                    {
                        _selected = null;
                        return Status(0x00);
                    }
                    var app = _apps.FirstOrDefault(a => a.Key.SequenceEqual(data));
                    if (app.Key == null)
                        return Status(0xA0);
                    _selected = app.Value;
                    return Status(0x00);
                case 0xBD:
                    if (data.Length != 7)
                        return Status(0x7E);
                    if (_selected == null || !_selected.TryGetValue(data[0], out var file))
                        return Status(0xF0);
                    var offset = data[1] | data[2] << 8 | data[3] << 16;
                    var length = data[4] | data[5] << 8 | data[6] << 16;
                    if (offset > file.Length || offset + length > file.Length)
                        return Status(0xBE);
                    var answer = file.Skip(offset).Take(length == 0 ? file.Length - offset : length).ToArray();
                    return Chain(Enumerable.Range(0, Math.Max(1, (answer.Length + FrameSize - 1) / FrameSize))
                        .Select(i => answer.Skip(i * FrameSize).Take(FrameSize).ToArray()).ToArray());
                default:
                    return Status(0x1C);
            }
        }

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
