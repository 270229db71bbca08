using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using Common.Logging;
using Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD;

namespace Selleno.Velrirel.Barista
{
    /// <summary>
    /// Barista's client of one BeanHopper server. Each call posts the request, as compressed XML,
    /// to the server's Address followed by the call's name, and reads the typed reply. The
    /// caller keeps the server's last status and how its calls went.
    /// </summary>
    public class BeanHopperCaller : IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BeanHopperCaller));

        private readonly HttpClient _client = new HttpClient();
        private readonly Queue<DateTime> _recentCalls = new Queue<DateTime>();
        private int _callsInProgress;

        public BeanHopperCaller(int beanHopperCallerID, string address, string name, bool active)
        {
            BeanHopperCallerID = beanHopperCallerID;
            Address = address;
            Name = name;
            Active = active;
        }

        /// <summary>
        /// The least loaded BeanHopper caller that is active and online.
        /// </summary>
        public static BeanHopperCaller Current
        {
            get { return Communications.StatusResponse.Current.GetBestBeanHopperCaller(); }
        }

        public int BeanHopperCallerID { get; private set; }
        public string Address { get; private set; }
        public string Name { get; private set; }
        public bool Active { get; set; }
        public bool Offline { get; private set; }
        public StatusResponse LastStatus { get; private set; }
        public string LastError { get; private set; }
        public DateTime LastMessage { get; private set; }
        public TimeSpan PingTime { get; private set; }

        public int ActualBeanHopperID
        {
            get { return LastStatus == null ? 0 : LastStatus.BeanHopperID; }
        }

        public string BeanHopperVersion
        {
            get { return LastStatus == null ? null : LastStatus.Version; }
        }

        public double ServerLoad
        {
            get { return LastStatus == null ? 0 : LastStatus.CurrentConnections; }
        }

        public double MessagesPerMinute
        {
            get
            {
                lock (_recentCalls)
                {
                    while (_recentCalls.Count > 0 && _recentCalls.Peek() < DateTime.Now.AddMinutes(-1))
                        _recentCalls.Dequeue();
                    return _recentCalls.Count;
                }
            }
        }

        public double MessageQueueLength
        {
            get { return _callsInProgress; }
        }

        public StatusResponse GetStatus()
        {
            LastStatus = Call<StatusResponse>("GetStatus", new StatusResponse());
            return LastStatus;
        }

        public VerifyShellImageResponse VerifyShellImage(VerifyShellImageRequest request)
        {
            return Call<VerifyShellImageResponse>("VerifyShellImage", request);
        }

        public ModifyShellImageResponse ModifyShellImage(ModifyShellImageRequest request)
        {
            return Call<ModifyShellImageResponse>("ModifyShellImage", request);
        }

        public CreateShellResponse CreateShell(CreateShellRequest request)
        {
            return Call<CreateShellResponse>("CreateShell", request);
        }

        public AllocateISAMResponse AllocateISAM(AllocateISAMRequest request)
        {
            return Call<AllocateISAMResponse>("AllocateISAM", request);
        }

        public void RaiseException(RaiseExceptionRequest request)
        {
            Call<ServerError>("RaiseException", request);
        }

        public void EndSession(EndSessionRequest request)
        {
            Call<ServerError>("EndSession", request);
        }

        private T Call<T>(string method, ISelfSerializing request)
        {
            Interlocked.Increment(ref _callsInProgress);
            var started = DateTime.Now;
            try
            {
                var reply = _client.PostAsync(Address.TrimEnd('/') + "/" + method, CompressedXML.CreateHttpContent(request, null)).Result;
                reply.EnsureSuccessStatusCode();
                var result = CompressedXML.FromByteArray(reply.Content.ReadAsByteArrayAsync().Result).Deserialize<T>();
                Offline = false;
                LastError = null;
                return result;
            }
            catch (Exception e)
            {
                Offline = true;
                LastError = e.Message;
                Log.Error("Call to " + method + " on BeanHopper " + Name + " failed", e);
                throw;
            }
            finally
            {
                LastMessage = DateTime.Now;
                PingTime = LastMessage - started;
                lock (_recentCalls)
                    _recentCalls.Enqueue(LastMessage);
                Interlocked.Decrement(ref _callsInProgress);
            }
        }

        public void Dispose()
        {
            _client.Dispose();
        }
    }
}
