using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Common.Logging;
using Selleno.Velrirel.BeanHopper.ITSO.Shell;
using Selleno.Velrirel.BeanHopper.ITSO.Shell.IPEs;
using Selleno.Velrirel.Core.APDU;

namespace Selleno.Velrirel.Barista.Communications
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
	public class StatusResponse : EntityBase<StatusResponse>, IDisposable
	{
		private List<Session> sessionsField;
		private List<BeanHopper> beanHoppersField;
		private List<CardReader> cardReadersField;
		private string totalProcessorTimeField;
		private string upTimeField;
		private long memoryUsageField;
		private System.DateTime responseTimeField;
		private string localCardReaderNameField;
		public StatusResponse()
		{
			cardReadersField = new List<CardReader>();
			beanHoppersField = new List<BeanHopper>();
			sessionsField = new List<Session>();
		}

		[XmlIgnore]
		public List<CardBase> LocalCardReaders = new List<CardBase>();

		[System.Xml.Serialization.XmlArrayItemAttribute("Session", IsNullable = false)]
		public List<Session> Sessions
		{
			get {
				return this.sessionsField;
			}
			set {
				if ((this.sessionsField == null || !this.sessionsField.Equals(value))) {
					this.sessionsField = value;
					this.OnPropertyChanged("Sessions");
				}
			}
		}

		[System.Xml.Serialization.XmlArrayItemAttribute("BeanHopper", IsNullable = false)]
		public List<BeanHopper> BeanHoppers
		{
			get {
				return this.beanHoppersField;
			}
			set {
				if ((this.beanHoppersField == null || !this.beanHoppersField.Equals(value))) {
					this.beanHoppersField = value;
					this.OnPropertyChanged("BeanHoppers");
				}
			}
		}

		[System.Xml.Serialization.XmlArrayItemAttribute("CardReader", IsNullable = false)]
		public List<CardReader> CardReaders
		{
			get {
				return this.cardReadersField;
			}
			set {
				if ((this.cardReadersField == null || !this.cardReadersField.Equals(value))) {
					this.cardReadersField = value;
					this.OnPropertyChanged("CardReaders");
				}
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType="duration")]
		public string TotalProcessorTime
		{
			get {
				return this.totalProcessorTimeField;
			}
			set {
				if ((this.totalProcessorTimeField == null || !this.totalProcessorTimeField.Equals(value))) {
					this.totalProcessorTimeField = value;
					this.OnPropertyChanged("TotalProcessorTime");
				}
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute(DataType="duration")]
		public string UpTime
		{
			get {
				return this.upTimeField;
			}
			set {
				if ((this.upTimeField == null || !this.upTimeField.Equals(value))) {
					this.upTimeField = value;
					this.OnPropertyChanged("UpTime");
				}
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public long MemoryUsage
		{
			get {
				return this.memoryUsageField;
			}
			set {
				if ((this.memoryUsageField.Equals(value) != true)) {
					this.memoryUsageField = value;
					this.OnPropertyChanged("MemoryUsage");
				}
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public System.DateTime ResponseTime
		{
			get {
				return this.responseTimeField;
			}
			set {
				if ((this.responseTimeField.Equals(value) != true)) {
					this.responseTimeField = value;
					this.OnPropertyChanged("ResponseTime");
				}
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string LocalCardReaderName
		{
			get {
				return this.localCardReaderNameField;
			}
			set {
				if ((this.localCardReaderNameField == null || !this.localCardReaderNameField.Equals(value))) {
					this.localCardReaderNameField = value;
					this.OnPropertyChanged("LocalCardReaderName");
				}
			}
		}

		~StatusResponse()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
		}

		public static StatusResponse PopulateStatusResponse()
		{
			StatusResponse response = new StatusResponse
			{
				ResponseTime = DateTime.Now,
			};
			lock (Current.Sessions)
				response.Sessions.AddRange(Current.Sessions);

			foreach (Session session in response.Sessions)
			{
				if (session.LastError == null) session.LastError = "";
				if (session.ISRN == null) session.ISRN = "";
				if (session.Origin == null) session.Origin = "";
			}

			foreach (var x in Current.GetBeanHopperCallers())
			{
				response.BeanHoppers.Add(new BeanHopper
				{
					Enabled = x.Active,
					Address = x.Address,
					BeanHopperID = x.ActualBeanHopperID,
					ISAMCount = x.LastStatus == null ? 0 : x.LastStatus.ISAMs.Count(y => y.ISAMStatus == Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.ISAMStatus.Valid || y.ISAMStatus == Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.ISAMStatus.InUse),
					LastError = x.LastError,
					LastResponse = x.LastMessage,
					PingTime = (int)x.PingTime.TotalMilliseconds,
					ServerLoad = x.ServerLoad,
					MessagesPerMinute = x.MessagesPerMinute,
					MessageQueueLength= x.MessageQueueLength,
					Status = x.Offline ? "Offline " : (x.Active ? string.IsNullOrWhiteSpace(x.LastError) ? "OK" : x.LastError : "Inactive") ?? "",
					Version = x.BeanHopperVersion,
				});
			}

			lock (Current.LocalCardReaders)
			{
				foreach (var localCardReader in Current.LocalCardReaders)
				{
					response.CardReaders.Add(new CardReader
					{
						ReaderName = localCardReader.ReaderName,
					});
				}
			}
			response.LocalCardReaderName = StatusResponse.Current.LocalCardReaderName;
			return response;
		}

		public void Dispose(bool disposing)
		{
			if (LocalCardReaders != null) foreach (var cardReader in LocalCardReaders) cardReader.Dispose();
		}

		private static object _lock = new object();
		#region Singleton
		private static StatusResponse _singleton;
		private static readonly ILog Log = LogManager.GetLogger(typeof(StatusResponse));

		public static StatusResponse Current
		{
			get
			{
				if (_singleton != null)
					return _singleton;
				lock (_lock)
				{
					if (_singleton != null)
						return _singleton;
					_singleton = new StatusResponse();
					return _singleton;
				}
			}
		}

		public static Session LookupSessionKey(string sessionKey, bool includeEnded = false)
		{
			lock (Current.Sessions)
				return Current.Sessions.FirstOrDefault(x => x.SessionKey == sessionKey && (includeEnded || x.SessionStatus != SessionStatus.Ended));
		}

		public static Session CreateNewSession()
		{
			lock (Current.Sessions)
			{
				Session result = new Session { StartTime = DateTime.Now };

				string sessionKey = Guid.NewGuid().ToString();
				int i = 0;
				while (Current.Sessions.Exists(x => x.SessionKey == sessionKey))
				{
					i++;
					if (i > 10)
						throw new Exception("There is a problem generating a unique session key");

					sessionKey = Guid.NewGuid().ToString();
				}
				result.SessionKey = sessionKey;
				result.SetStatus(SessionStatus.AwaitingExternalAuthentication);
				result.PropertyChanged += Current.SessionPropertyChanged;
				Current.Sessions.Add(result);
				result.LastResponse = DateTime.Now;
				Log.Debug("New session: " + result.SessionKey);
				Current.LastChange = DateTime.Now;
				Current.PurgeStaleSessions();
				return result;
			}
		}
		#endregion

		void SessionPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "LastResponse" || e.PropertyName == "LastStatusChange")
				OnPropertyChanged("LastChange");
		}

		public void PurgeStaleSessions()
		{
			lock (Sessions)
			{
				Sessions.RemoveAll(x => ((x.SessionStatus == SessionStatus.Ended || x.SessionStatus == SessionStatus.Errored) && x.LastResponse < DateTime.Now.AddMinutes(-1))
					|| x.LastResponse < DateTime.Now.AddMinutes(-10));
				LastChange = LastChange;
			}
		}

		private DateTime _lastChange;

		[XmlIgnore]
		public DateTime? LastChange
		{
			get
			{
				var lastActivity = DateTime.MinValue;
				var lastSessionLastChange = DateTime.MinValue;
				lock (Sessions)
				{
					if (Sessions.Count > 0)
					{
						lastActivity = Sessions.Max(x => x.LastResponse);
						lastSessionLastChange = Sessions.Max(x => x.LastStatusChange);
					}
				}
				var current = (lastActivity < _lastChange ? _lastChange : lastActivity);
				return lastSessionLastChange < current ? current : lastSessionLastChange;
			}
			set
			{
				var current = LastChange;
				if (value != null)
					_lastChange = value.Value;
				var newVal = LastChange;
				// ReSharper disable once SimplifyConditionalTernaryExpression
				if (!(newVal == null ? current == null : newVal.Value == current.Value))
					OnPropertyChanged("LastChange"); // this will allow the property setter to run if we are changed indirectly as well
			}
		}

		public void DetectCardReaders(bool? nativeOnly = null)
		{
			lock (LocalCardReaders)
			{
				if (LocalCardReaders.Count == 0)
				{
					Log.Warn("Failed to locate a local card reader");
					LocalCardReaderName = "No local card reader";
				}
				LastChange = DateTime.Now;
			}
		}

		static private bool _useInternalBeanHopper;

		public static void AbortSession(string origin)
		{
			lock (Current.Sessions)
			{
				var session = Current.Sessions.FirstOrDefault(x => x.Origin == origin && x.SessionStatus != SessionStatus.Ended);
				if (session == null)
					return;
				if (session.SessionStatus != SessionStatus.Ended)
				{
					session.SetStatus(SessionStatus.Errored);
					session.LastError = "Session ended without calling EndSession";
				}
				Processor.EndSession(new Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.EndSessionRequest { SessionKey = session.SessionKey });
			}
		}

		private List<BeanHopperCaller> _beanHopperCallers;

		public int ISAMCount { get
		{
			if (_beanHopperCallers == null || _beanHopperCallers.Count == 0)
			{
				return 0;
			}
			return _beanHopperCallers.Sum(x => x.LastStatus == null ? 0 : x.LastStatus.ISAMs == null ? 0 : x.LastStatus.ISAMs.Count);
		} }

		public static bool UseInternalBeanHopper
		{
			get
			{
				return _useInternalBeanHopper;
			}
			set
			{
				_useInternalBeanHopper = value;
			}
		}

		public void SetUseInternalBeanHopper(bool value)
		{
			if (UseInternalBeanHopper == value)
				return;
			UseInternalBeanHopper = value;
			lock (_lock)
			{
				if (_beanHopperCallers != null) foreach (var beanHopperCaller in _beanHopperCallers) beanHopperCaller.Dispose();
				_beanHopperCallers = null;
				GetBeanHopperCallers();
			}
		}

		public List<BeanHopperCaller> GetBeanHopperCallers(bool forceRefresh = false, bool async = false)
		{
			if (!forceRefresh && _beanHopperCallers != null)
				return _beanHopperCallers;
			lock (_lock)
			{
				if (!forceRefresh && _beanHopperCallers != null)
					return _beanHopperCallers;

				List<BeanHopperCaller> results = new List<BeanHopperCaller>();

				if (UseInternalBeanHopper)
				{
					Log.Warn("Using the internal BeanHopper instance");
					results.Add(new BeanHopperCaller(0, "", "Internal Bean Hopper Instance", true));

					if (_beanHopperCallers != null) foreach (var beanHopperCaller in _beanHopperCallers) beanHopperCaller.Dispose();
					_beanHopperCallers = results;
					_beanHopperCallers[0].GetStatus();
					return _beanHopperCallers;
				}

				try
				{
					if (_beanHopperCallers == null)
						results = new List<BeanHopperCaller>();
					if (_beanHopperCallers != null) foreach (var beanHopperCaller in _beanHopperCallers) beanHopperCaller.Dispose();
					_beanHopperCallers = results;
					return _beanHopperCallers;
				}
				catch (Exception ex)
				{
					Log.Error("Error loading the Bean Hopper information from the database",ex);
					throw;
				}

			}
		}

		public void AddBeanHopperEntry(string address)
		{
			if (_beanHopperCallers == null)
				_beanHopperCallers = new List<BeanHopperCaller>();
			if (_beanHopperCallers.All(bhc => bhc.Address != address))
				_beanHopperCallers.Add(new BeanHopperCaller(_beanHopperCallers.Count, address, address, true));
		}

		/// <summary>
		/// Select a bean hopper caller for the given session. We determine the ISAMs we can use for the session
		/// then we select the bean hopper caller that has access to the most of these ISAMs
		/// </summary>
		public BeanHopperCaller GetBestBeanHopperCaller(Session session = null)
		{
			if (_beanHopperCallers == null || _beanHopperCallers.Count == 0)
				GetBeanHopperCallers();
			if (_beanHopperCallers == null || _beanHopperCallers.Count == 0)
			{
				Log.Fatal("There are no Bean Hopper Callers configured");
				throw new Exception("There are no Bean Hopper Callers configured");
			}

			if (session != null)
				try
				{
					var shell = session.ParsedShell;
					if (shell != null)
					{
						var results = new Dictionary<BeanHopperCaller, int>();
						foreach (var product in shell.Products)
						{
							IPETYP ipe = product.ParsedIPE;
							foreach (var beanHopperCaller in _beanHopperCallers
								.Where(x => x.Active && !x.Offline && x.LastStatus != null && x.LastStatus.ISAMs.Any(y => y.Product.Any(z => z.OID == product.OID && z.TYP == product.TYP && z.PTYP == product.PTYP && (ipe == null || z.IFR == ipe.IPEFormatRevision)))))
							{
								if (results.ContainsKey(beanHopperCaller))
									results[beanHopperCaller]++;
								else
									results.Add(beanHopperCaller, 1);
							}
						}
						if (results.Count > 0)
						{
							var best = results.Max(x => x.Value);
							var retVal = results.Where(x => x.Value == best).OrderBy(x => x.Key.ServerLoad).Select(x => x.Key).FirstOrDefault();
							if (retVal != null)
								return retVal;
						}
					}
				}
				catch (Exception ex)
				{
					Log.Error("Exception trying to determine best BeanHopper to call on", ex);
				}

			return _beanHopperCallers.Where(x => !x.Offline && x.Active).OrderBy(x => x.ServerLoad).FirstOrDefault();
		}

		/// <summary>
		/// Gets a list of the Card Medias that we can handle at present from BeanHopper.
		/// This queries the accepted media associated with each of the ISAMs that is apparently still active (not offline).
		/// </summary>
		public List<Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.CardMediaAccepted> GetCardMediasAccepted()
		{
			if (_beanHopperCallers == null || _beanHopperCallers.Count == 0)
				GetBeanHopperCallers();
			if (_beanHopperCallers == null || _beanHopperCallers.Count == 0)
			{
				Log.Fatal("There are no Bean Hopper Callers configured");
				throw new Exception("There are no Bean Hopper Callers configured");
			}

			var list = _beanHopperCallers.Where(x => !x.Offline && x.Active && x.LastStatus != null).SelectMany(x => x.LastStatus.ISAMs.SelectMany(y => y.CardMediasAccepted));

			var result = new List<Selleno.Velrirel.BeanHopper.BeanHopperServiceClasses.XSD.CardMediaAccepted>();
			foreach (var cardMediaAccepted in list)
				if (!result.Exists(x => x.CMD == cardMediaAccepted.CMD && x.OID == cardMediaAccepted.OID))
					result.Add(cardMediaAccepted);

			return result;
		}

		/// <summary>
		/// Returns a list of shells that could be created.
		/// Takes the accepted card medias with the given CMD value and maps the accepted IIN and OID to potential shells.
		/// Only list if there are ISSNs available.
		/// </summary>
		public List<CreatableShell> GetCreatableShells(byte cmd)
		{
			return GetCardMediasAccepted().Where(x => x.CMD == cmd && x.ISSNsAvailable != 0).Select(x => new CreatableShell
			{
				IIN = x.IIN,
				OID = x.OID,
			}).ToList();
		}
	}
}
