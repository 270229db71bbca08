namespace Selleno.Velrirel.Barista.Communications {
	using Selleno.Velrirel.Core.APDU;
	using Selleno.Velrirel.Core.Entities;
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;
	using Selleno.Velrirel.BeanHopper.ITSO.Shell;
	using CardMediaSpecific = Selleno.Velrirel.BeanHopper.ITSO.Shell.CardMediaSpecific;

	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
	public class InitialAPDULists : EntityBase<InitialAPDULists> {
		
		private List<InitialAPDUList> initialAPDUListField;
		private byte[] cRCField;

        public InitialAPDULists() {
            this.initialAPDUListField = new System.Collections.Generic.List<InitialAPDUList>();
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("InitialAPDUList")]
        public System.Collections.Generic.List<InitialAPDUList> InitialAPDUList {
			get {
				return this.initialAPDUListField;
			}
			set {
				if ((this.initialAPDUListField == null)
						|| (this.initialAPDUListField.Equals(value) == false)) {
					this.initialAPDUListField = value;
                    OnPropertyChanged("InitialAPDUList");
				}
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
		public byte[] CRC {
			get {
				return this.cRCField;
			}
			set {
				if (((this.cRCField == null) 
						|| (this.cRCField.Equals(value) == false))) {
					this.cRCField = value;
                    OnPropertyChanged("CRC");
				}
			}
		}

		public static InitialAPDULists DefaultInitialLists {
			get {
				var result = new InitialAPDULists ();
				result.InitialAPDUList.Add (DesfireMinimal);
				result.InitialAPDUList.Add (UltralightFull);
				result.InitialAPDUList.Add (Mifare4KMinimal);
				return result;
			}
		}

        public static InitialAPDUList DesfireReadAllInOne {
            get {
                InitialAPDUList il = new InitialAPDUList {
                    APDUSet = APDUSet.Initial_DF_Full
                };
                // applies to all cards supporting DESFire
                il.ApplicableCardMedia.Add (CardType.Desfire.ToString ());
                // we don't know anything about the card yet.
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0x60,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = 255,
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                // now identify the ITSO application
                il.APDUCommands.Add (new APDUCommand() {
                    CLAValue = 0x90,
                    INSValue = 0x5A,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    Value = new byte[] { 0x16, 0x02, 0xA0 },
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                // read identifier file
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0xBD,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = 32,
                    Value = new byte[] { 0x0F, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 },
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                // read card management sector
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0xBD,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = 255,
                    Value = new byte[7],
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                // read the first 15 sectors
                for (sbyte i=0;i < 15; i++) {
                    il.APDUCommands.Add (new APDUCommand () {
                        CLAValue = 0x90,
                        INSValue = 0xBD,
                        P1Value = 0x00,
                        P2Value = 0x00,
                        LeField = 0x00,
                        Value = new byte [] { (byte) i, 0x00,0x00,0x00,0x00,0x00,0x00 },
                        ExpectedResponseCode = new byte[] { 0x91,0x00 }
                    });
                }
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0x0A,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = 0x00,
                    Value = new byte[] { 0x01 },
                    ExpectedResponseCode = new byte[] { 0x91, 0xAF },
                });
                return il;
            }
        }

		public static InitialAPDUList DesfireMinimal {
            get {
                InitialAPDUList il = new InitialAPDUList {
                    APDUSet = APDUSet.Initial_DF_Min
                };
                // applies to all cards supporting DESFire
                il.ApplicableCardMedia.Add (CardType.Desfire.ToString ());
				// we don't know anything about the card yet.
				il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0x60,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = 255,
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                // now identify the ITSO application
                il.APDUCommands.Add (new APDUCommand() {
                    CLAValue = 0x90,
                    INSValue = 0x5A,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    Value = new byte[] { 0x16, 0x02, 0xA0 },
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                // read identifier file
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0xBD,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = 32,
                    Value = new byte[] { 0x0F, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 },
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                // read card management sector
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0xBD,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = 255,
                    Value = new byte[7],
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0xBD,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = 0x00,
                    Value = new byte[7],
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                return il;
			}
		}
        public static InitialAPDUList DesfireCreateITSOApplication {
            get {
                InitialAPDUList il = new InitialAPDUList {
                    APDUSet = APDUSet.ContinueCreateShell
                };
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0x5A,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    Value = new byte[] { 0,0,0},
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0x60,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = 255,
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                // create application
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0xCA,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    Value = new byte[] { 0x16, 0x02, 0xA0,0x0F, 0x02 },
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                // select application
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0x5A,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    Value = new byte[] { 0x16, 0x02, 0xA0 },
                    ExpectedResponseCode = new byte[] { 0x91, 0x00 }
                });
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0x90,
                    INSValue = 0x0A,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    Value = new byte[] { 0x00  },
                    ExpectedResponseCode = new byte[] { 0x91, 0xAF }
                });
                return il;
            }
        }
		public static InitialAPDUList UltralightFull {
            get {
                InitialAPDUList il = new InitialAPDUList {
                    APDUSet = APDUSet.Initial_UL_Full
                };
                il.ApplicableCardMedia.Add (CardType.UL.ToString());
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0xFF,
                    INSValue = 0xB0,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = 0x10,
                    ExpectedResponseCode = new byte[] { 0x90, 0x00 }
                });
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0xFF,
                    INSValue = 0xB0,
                    P1Value = 0x00,
                    P2Value = 0x04,
                    LeField = 0x10,
                    ExpectedResponseCode = new byte[] { 0x90, 0x00 }
                });
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0xFF,
                    INSValue = 0xB0,
                    P1Value = 0x00,
                    P2Value = 0x08,
                    LeField = 0x10,
                    ExpectedResponseCode = new byte[] { 0x90, 0x00 }
                });
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0xFF,
                    INSValue = 0xB0,
                    P1Value = 0x00,
                    P2Value = 0x0C,
                    LeField = 0x10,
                    ExpectedResponseCode = new byte[] { 0x90, 0x00 }
                });
                return il;
            }
        }

        public static InitialAPDUList Mifare4KMinimal {
            get {
                InitialAPDUList il = new InitialAPDUList {
                    APDUSet = APDUSet.Initial_MF4K_Min
                };
                il.ApplicableCardMedia.Add (CardType.MF4K.ToString ());
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0xFF,
                    INSValue = 0xCA,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = 0x04,
                    ExpectedResponseCode = new byte[] { 0x90, 0x00 }
                });
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0xFF,
                    INSValue = 0x82,
                    P1Value = 0x20,
                    P2Value = 0x00,
                    LeField = null,
                    Value = new byte [] { 0x70,0x32,0x65,0x49,0x73,0x50 },
                    ExpectedResponseCode = new byte[] { 0x90, 0x00 }
                });
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0xFF,
                    INSValue = 0x86,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = null,
                    Value = new byte [] { 0x01,0x00,0x41,0x60,0x00 },
                    ExpectedResponseCode = new byte[] { 0x90, 0x00 }
                });
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0xFF,
                    INSValue = 0xB0,
                    P1Value = 0x00,
                    P2Value = 0x41,
                    LeField = 0x10,
                    Value = null,
                    ExpectedResponseCode = new byte[] { 0x90, 0x00 }
                });
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0xFF,
                    INSValue = 0xB0,
                    P1Value = 0x00,
                    P2Value = 0x42,
                    LeField = 0x10,
                    Value = null,
                    ExpectedResponseCode = new byte[] { 0x90, 0x00 }
                });
                il.APDUCommands.Add (new APDUCommand () {
                    CLAValue = 0xFF,
                    INSValue = 0x86,
                    P1Value = 0x00,
                    P2Value = 0x00,
                    LeField = null,
                    Value = new byte [] {
                        0x01, 0x00, CardMediaSpecific.CMD3.ITSOSectorBlockToMifareBlock (CardMediaSpecific.CMD3.DirectorySector, 0x00), 0x60, 0x00
                    },
                    ExpectedResponseCode = new byte[] { 0x90, 0x00 }
                });
                for (byte i=0;i<15;i++) {
                    if (i != 0x07) {
                        il.APDUCommands.Add (new APDUCommand () {
                            CLAValue = 0xFF,
                            INSValue = 0xB0,
                            P1Value = 0x00,
                            P2Value = CardMediaSpecific.CMD3.ITSOSectorBlockToMifareBlock (CardMediaSpecific.CMD3.DirectorySector, i),
                            LeField = 0x10,
                            Value = null,
                            ExpectedResponseCode = new byte [] { 0x90,0x00 }
                        });
                    }
                }
                return il;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
    [System.SerializableAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public class InitialAPDUList : EntityBase<InitialAPDUList> {
		
		private APDUSet aPDUSetField;
		private List<string> applicableCardMediaField;
		private List<APDUCommand> aPDUCommandsField;

        public InitialAPDUList() {
            this.aPDUCommandsField = new System.Collections.Generic.List<APDUCommand>();
            this.applicableCardMediaField = new System.Collections.Generic.List<string>();
        }
        
        /// <remarks/>
        public APDUSet APDUSet {
			get {
				return this.aPDUSetField;
			}
			set {
				if ((this.aPDUSetField.Equals(value) == false)) {
					this.aPDUSetField = value;
                    OnPropertyChanged("APDUSet");
				}
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("ApplicableCardMedia")]
		public System.Collections.Generic.List<string> ApplicableCardMedia {
			get {
				return this.applicableCardMediaField;
			}
			set {
				if ((this.applicableCardMediaField == null)
						|| (this.applicableCardMediaField.Equals(value) == false)) {
					this.applicableCardMediaField = value;
                    OnPropertyChanged("ApplicableCardMedia");
				}
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlArrayItemAttribute("APDUCommand", IsNullable=false)]
		public System.Collections.Generic.List<APDUCommand> APDUCommands {
			get {
				return this.aPDUCommandsField;
			}
			set {
				if ((this.aPDUCommandsField == null)
						|| (this.aPDUCommandsField.Equals(value) == false)) {
					this.aPDUCommandsField = value;
                    OnPropertyChanged("APDUCommands");
				}
			}
		}

	}


	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
	public class IdentifyCardRequest : EntityBase<IdentifyCardRequest> {
		
		private APDUSet aPDUSetField;
		private List<APDUResponse> aPDUResponsesField;
		private string cardReaderField;
		private byte[] cRCField;
		private string sessionKeyField;

        public IdentifyCardRequest() {
            this.aPDUResponsesField = new System.Collections.Generic.List<APDUResponse>();
        }
        
        /// <remarks/>
        public APDUSet APDUSet {
			get {
				return this.aPDUSetField;
			}
			set {
				if ((this.aPDUSetField.Equals(value) == false)) {
					this.aPDUSetField = value;
                    OnPropertyChanged("APDUSet");
				}
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlArrayItemAttribute("APDUResponse", IsNullable=false)]
		public System.Collections.Generic.List<APDUResponse> APDUResponses {
			get {
				return this.aPDUResponsesField;
			}
			set {
				if ((this.aPDUResponsesField == null)
						|| (this.aPDUResponsesField.Equals(value) == false)) {
					this.aPDUResponsesField = value;
                    OnPropertyChanged("APDUResponses");
				}
			}
		}
		
		/// <remarks/>
		public string CardReader {
			get {
				return this.cardReaderField;
			}
			set {
				if (((this.cardReaderField == null) 
						|| (this.cardReaderField.Equals(value) == false))) {
					this.cardReaderField = value;
                    OnPropertyChanged("CardReader");
				}
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute(DataType="hexBinary")]
		public byte[] CRC {
			get {
				return this.cRCField;
			}
			set {
				if (((this.cRCField == null) 
						|| (this.cRCField.Equals(value) == false))) {
					this.cRCField = value;
                    OnPropertyChanged("CRC");
				}
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string SessionKey {
			get {
				return this.sessionKeyField;
			}
			set {
				if (((this.sessionKeyField == null) 
						|| (this.sessionKeyField.Equals(value) == false))) {
					this.sessionKeyField = value;
                    OnPropertyChanged("SessionKey");
				}
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
	public class ContinueRequest : EntityBase<ContinueRequest> {
		
		private List<APDUResponse> aPDUResponsesField;
		private string sessionKeyField;

        public ContinueRequest() {
            this.aPDUResponsesField = new System.Collections.Generic.List<APDUResponse>();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("APDUResponse", IsNullable=false)]
		public System.Collections.Generic.List<APDUResponse> APDUResponses {
			get {
				return this.aPDUResponsesField;
			}
			set {
				if ((this.aPDUResponsesField == null)
						|| (this.aPDUResponsesField.Equals(value) == false)) {
					this.aPDUResponsesField = value;
                    OnPropertyChanged("APDUResponses");
				}
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string SessionKey {
			get {
				return this.sessionKeyField;
			}
			set {
				if ((this.sessionKeyField == null
						|| this.sessionKeyField.Equals (value) == false)) {
					this.sessionKeyField = value;
                    OnPropertyChanged("SessionKey");
				}
			}
		}
	}
	
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.33440")]
	[System.SerializableAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
	[System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
	public class ResponseRequiringContinue : EntityBase<ResponseRequiringContinue> {
		
		private List<APDUCommand> aPDUCommandsField;
		private string activityTypeField;
		private byte progressValueField;
		private string progressInfoField;
		private string sessionKeyField;
		private string requiredMediaISRNField;

        public ResponseRequiringContinue() {
            this.aPDUCommandsField = new System.Collections.Generic.List<APDUCommand>();
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("APDUCommand", IsNullable=false)]
		public System.Collections.Generic.List<APDUCommand> APDUCommands {
			get {
				return this.aPDUCommandsField;
			}
			set {
				if ((this.aPDUCommandsField == null)
						|| (this.aPDUCommandsField.Equals(value) == false)) {
					this.aPDUCommandsField = value;
                    OnPropertyChanged("APDUCommands");
				}
			}
		}
		
		/// <remarks/>
		public string ActivityType {
			get {
				return this.activityTypeField;
			}
			set {
				if (((this.activityTypeField == null) 
						|| (this.activityTypeField.Equals(value) == false))) {
					this.activityTypeField = value;
                    OnPropertyChanged("ActivityType");
				}
			}
		}
		
		/// <remarks/>
		public byte ProgressValue {
			get {
				return this.progressValueField;
			}
			set {
				if ((this.progressValueField.Equals(value) == false)) {
					this.progressValueField = value;
                    OnPropertyChanged("ProgressValue");
				}
			}
		}

		
		/// <remarks/>
		public string ProgressInfo {
			get {
				return this.progressInfoField;
			}
			set {
				if (((this.progressInfoField == null) 
						|| (this.progressInfoField.Equals(value) == false))) {
					this.progressInfoField = value;
                    OnPropertyChanged("ProgressInfo");
				}
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string SessionKey {
			get {
				return this.sessionKeyField;
			}
			set {
				if (((this.sessionKeyField == null) 
						|| (this.sessionKeyField.Equals(value) == false))) {
					this.sessionKeyField = value;
                    OnPropertyChanged("SessionKey");
				}
			}
		}
		
		/// <remarks/>
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public string RequiredMediaISRN {
			get {
				return this.requiredMediaISRNField;
			}
			set {
				if (((this.requiredMediaISRNField == null) 
						|| (this.requiredMediaISRNField.Equals(value) == false))) {
					this.requiredMediaISRNField = value;
                    OnPropertyChanged("RequiredMediaISRN");
				}
			}
		}
	}
}
