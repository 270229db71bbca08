/*
 * Wraps another CardBase and passes each operation straight through to it, except Transmit, which
 * can answer with responses queued in advance. Callers register faults with QueueFault, keyed on a
 * command's class and instruction bytes. Each fault answers exactly one matching command and is
 * then dropped; commands with no matching fault go to the wrapped reader. Card detection is not
 * available through this wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selleno.Velrirel.Core.APDU;

namespace Selleno.Velrirel.Core.APDU
{
    /// <summary>
    /// This dummy APDU decorator class is used to inject faults into APDU transaction 
    /// which will cause a PCSC error code to be returned.  The class is used to simulate PCSC
    /// faults and show the response on screen, which is otherwise difficult to do.
    /// </summary>
    class FaultInjectingCardReader : CardBase
    {
        /// <summary>
        /// The reader that receives every call this class does not handle itself.
        /// </summary>
        CardBase _baseReader;
        /// <summary>
        /// Pending faults in queue order; the earliest matching entry is used first.
        /// </summary>
        List<Fault> _faultsToInject = new List<Fault>();

        public FaultInjectingCardReader(CardBase baseReader)
        {
            _baseReader = baseReader;
            // These values are copied once here, and nothing in this class refreshes them after a
            // later Connect or Disconnect.
            this.IsConnected = _baseReader.IsConnected;
            this.ReaderName = _baseReader.ReaderName;
            this.Protocol = _baseReader.Protocol;
        }

        public void ClearFaults()
        {
            _faultsToInject.Clear();
        }
        public void QueueFault(InternalAPDUCommand onCommand, InternalAPDUResponse returnResponse)
        {
            _faultsToInject.Add(new Fault() { OnCommand = onCommand, ReturnResponse = returnResponse });
        }

        public override void Dispose(bool disposing)
        {
            _baseReader.Dispose(disposing);
        }

        public override void Dispose()
        {
            _baseReader.Dispose();
        }

        public override string[] ListReaders()
        {
            return _baseReader.ListReaders();
        }


        public override void Connect(string Reader, APDU.SHARE ShareMode, APDU.PROTOCOL PreferredProtocols)
        {
            _baseReader.Connect(Reader, ShareMode, PreferredProtocols);
        }

        public override void Disconnect(APDU.DISCONNECT Disposition)
        {
            _baseReader.Disconnect(Disposition);
        }

        public override InternalAPDUResponse Transmit(InternalAPDUCommand ApduCmd)
        {
            // Only Ins and Class are compared, so a fault matches any command with those bytes
            // whatever its parameters or data.
            var fault = _faultsToInject.FirstOrDefault(x => x.OnCommand.Ins == ApduCmd.Ins && x.OnCommand.Class == ApduCmd.Class);
            if (fault != null)
            {
                // Removing the fault makes it one-shot: a repeated identical command reaches the
                // real reader unless another fault was queued.
                _faultsToInject.Remove(fault);
                return fault.ReturnResponse;
            }
            return _baseReader.Transmit(ApduCmd);
        }

        public override void BeginTransaction()
        {
            _baseReader.BeginTransaction();
        }

        public override void EndTransaction(APDU.DISCONNECT Disposition)
        {
            _baseReader.EndTransaction(Disposition);
        }

        public override byte[] GetAttribute(uint AttribId)
        {
            return _baseReader.GetAttribute(AttribId);
        }

        /// <summary>
        /// Card detection always fails with NotSupportedException for this wrapper.
        /// </summary>
        protected override void RunCardDetection(object Reader)
        {
            throw new NotSupportedException("Card detection is not supported by the fault injecting reader.");
        }

        /// <summary>
        /// Pairs the command to match with the response to return in its place.
        /// </summary>
        class Fault
        {
            public InternalAPDUCommand OnCommand;
            public InternalAPDUResponse ReturnResponse;
        }
    }
}
