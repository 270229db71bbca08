using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Selleno.Velrirel.Barista;
using Selleno.Velrirel.Barista.Communications;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Core.APDU;
using Xunit;
using AndroidProduct = Selleno.Velrirel.Barista.Android.Data.POCO.Product;

namespace Selleno.Tests
{
    public class BaristaTests
    {
        /// <summary>
        /// A reader answering each command with the next scripted reply.
        /// </summary>
        internal class ScriptedReader : CardBase
        {
            readonly Queue<byte[]> _replies;
            public readonly List<byte> Sent = new List<byte>();

            public ScriptedReader(params byte[][] replies)
            {
                _replies = new Queue<byte[]>(replies);
            }

            public override InternalAPDUResponse Transmit(InternalAPDUCommand ApduCmd)
            {
                Sent.Add(ApduCmd.Ins);
                return new InternalAPDUResponse(_replies.Dequeue());
            }

            public override string[] ListReaders() { return new string[0]; }
            public override void Connect(string Reader, SHARE ShareMode, PROTOCOL PreferredProtocols) { }
            public override void Disconnect(DISCONNECT Disposition) { }
            public override void BeginTransaction() { }
            public override void EndTransaction(DISCONNECT Disposition) { }
            public override byte[] GetAttribute(uint AttribId) { return null; }
            protected override void RunCardDetection(object Reader) { }
            public override void Dispose(bool disposing) { }
            public override void Dispose() { }
        }

        static APDUCommand Command(byte ins)
        {
            return new APDUCommand { CLAValue = 0x90, INSValue = ins, ExpectedResponseCode = new byte[] { 0x91, 0x00 } };
        }

        [Fact]
        public void ApplyAPDUsMarksAWrongStatusAndStopsAtTheFirstTransportError()
        {
            var reader = new ScriptedReader(new byte[] { 0x01, 0x02, 0x91, 0x00 }, new byte[] { 0x91, 0xA0 }, new byte[] { 0x91 }, new byte[] { 0x91, 0x00 });
            var responses = Processor.ApplyAPDUs(reader, new[] { Command(0x60), Command(0x5A), Command(0xBD), Command(0xBD) });

            Assert.Equal(3, responses.Count);
            Assert.False(responses[0].Errored);
            Assert.Equal(new byte[] { 0x01, 0x02 }, responses[0].Value);
            Assert.True(responses[1].Errored);
            Assert.Equal(new byte[] { 0x91, 0xA0 }, responses[1].StatusCode);
            Assert.True(responses[2].Errored);
            Assert.Equal(new byte[] { 0x60, 0x5A, 0xBD }, reader.Sent.ToArray());
        }

        [Fact]
        public void ContinueWithAnUnknownSessionKeyThrows()
        {
            var e = Assert.Throws<Exception>(() => Processor.Continue(new ContinueRequest { SessionKey = Guid.NewGuid().ToString() }));
            Assert.StartsWith("Failed to look up session with key", e.Message);
        }

        [Fact]
        public void ReadersDuringAProductReloadSeeAWholeListAndAFailedLoadGivesAnEmptyOne()
        {
            var path = Path.GetTempFileName();
            using (var database = new SQLite.SQLiteConnection(path))
            {
                database.CreateTable<AndroidProduct>();
                database.InsertAll(Enumerable.Range(1, 100).Select(x => new AndroidProduct { ProductID = x, Name = "Season " + x, OID = 8220, TYP = 22, PTYP = 1 }));
            }
            var repository = BeanHopperProductRepository.Current;
            try
            {
                repository.AndroidSqlDatabasePath = path;
                Assert.Equal(100, repository.GetProducts(true).Product.Count);
                var reloads = new Thread(() => { for (var i = 0; i < 20; i++) repository.DoUpdateProducts(); });
                var counts = new List<int>();
                reloads.Start();
                while (reloads.IsAlive)
                    counts.Add(repository.GetProducts().Product.Count);
                Assert.All(counts.Distinct(), x => Assert.Equal(100, x));

                // a database without the Products table
                repository.AndroidSqlDatabasePath = Path.GetTempFileName();
                Assert.Empty(repository.GetProducts(true).Product);
            }
            finally
            {
                repository.AndroidSqlDatabasePath = null;
                repository.GetProducts(true);
            }
        }

        [Fact]
        public void ABeanHopperWhoseStatusIsNotFetchedYetHasNoISAMsOrCardMedia()
        {
            try
            {
                StatusResponse.Current.AddBeanHopperEntry("http://localhost:5080/");

                Assert.Equal(0, StatusResponse.PopulateStatusResponse().BeanHoppers.Single().ISAMCount);
                Assert.Empty(StatusResponse.Current.GetCardMediasAccepted());
            }
            finally
            {
                StatusResponse.Current.GetBeanHopperCallers(true);
            }
        }

        [Fact]
        public void ASeasonWhoseDetailsCannotBeReadIsNotGivenDefaultDetails()
        {
            // a new season not yet on a card has no directory entry for its expiry
            Assert.ThrowsAny<Exception>(() => TYP22ProductDetail.FromIPE(new IPETYP22 { IPEFormatRevision = 1, TYPFlags = new IPETYP22.TYP22Flags(), AmountPaid = 5600 }));
        }
    }
}
