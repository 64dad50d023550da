/*
 * Holds one SNMP poller definition bound to an OID: display metadata, SNMP request style, the
 * parser id for raw values, unit and time-unit settings, enumeration labels and an optional
 * threshold. A poller starts empty or from a MIB database entry; with an entry, the MIB data type
 * picks the poller type and parser, and the MIB enumeration is copied into PollerEnums, each entry
 * tagged with the poller's id. FullOID, UnitAbbv, GetUnit and TimeMultiplier derive request and
 * display text from the stored fields, and DefaultDisplayTimeUnitID wins over TimeUnitID.
 * Serialize and Deserialize carry most fields as XML attributes plus Enumerations and Threshold
 * child elements, using static parser id/name tables and one-letter poller type codes. The
 * DataMember fields also carry the poller through data contract serialization.
 */
namespace NetDevMonitor
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml;

    using NetDevMonitor.MibBrowser;

    using ValteMex.Logging;

    /// <summary>
    /// Encapsulates a Pollers by OID
    /// </summary>
    [Serializable]
    [DataContract(Name = "CustomPoller", Namespace = "http://schemas.valtemex.com/2008/NPM")]
    public class CustomPoller : IGetIdentifier<Guid>
    {
        /// <summary>
        /// Time units.
        /// </summary>
        [DataMember(Name = "TimeUnits", Order = 1)]
        private TimeUnits _timeUnits;

        /// <summary>
        /// Holds the Enums
        /// </summary>
        [DataMember(Name = "PollerEnums", Order = 1)]
        private CustomPollerEnums pollerEnums;

        /// <summary>
        /// Holds the id.
        /// </summary>
        [DataMember(Name = "CustomPollerID", Order = 1)]
        private Guid customPollerID;

        /// <summary>
        /// Unique name.
        /// </summary>
        [DataMember(Name = "UniqueName", Order = 1)]
        private string uniqueName;

        /// <summary>
        /// Description.
        /// </summary>
        [DataMember(Name = "Description", Order = 1)]
        private string description;

        /// <summary>
        /// OID.
        /// </summary>
        [DataMember(Name = "OID", Order = 1)]
        private string oid;

        /// <summary>
        /// MIB.
        /// </summary>
        [DataMember(Name = "MIB", Order = 1)]
        private string mib;

        /// <summary>
        /// SNMP get type.
        /// </summary>
        [DataMember(Name = "SNMPGetType", Order = 1)]
        private string snmpGetType;

        /// <summary>
        /// Net object prefix.
        /// </summary>
        [DataMember(Name = "NetObjectPrefix", Order = 1)]
        private string netObjectPrefix;

        /// <summary>
        /// Group name.
        /// </summary>
        [DataMember(Name = "GroupName", Order = 1)]
        private string groupName;

        /// <summary>
        /// Poller type.
        /// </summary>
        [DataMember(Name = "PollerType", Order = 1)]
        private CustomPollerType pollerType;

        /// <summary>
        /// CustomPollerParser id.
        /// </summary>
        [DataMember(Name = "CustomPollerParserID", Order = 1)]
        private int customPollerParserID;

        /// <summary>
        /// String format.
        /// </summary>
        [DataMember(Name = "Format", Order = 1)]
        private string format;

        /// <summary>
        /// Enabled flag.
        /// </summary>
        [DataMember(Name = "Enabled", Order = 1)]
        private bool enabled;

        /// <summary>
        /// Historic statistics flag.
        /// </summary>
        [DataMember(Name = "IncludeHistoricStatistics", Order = 1)]
        private bool includeHistoricStatistics;

        /// <summary>
        /// Unit.
        /// </summary>
        [DataMember(Name = "Unit", Order = 1)]
        private string unit;
        
        /// <summary>
        /// TimeUnit id.
        /// </summary>
        [DataMember(Name = "TimeUnitID", Order = 1)]
        private int timeUnitID;

        /// <summary>
        /// Time unit quantity.
        /// </summary>
        [DataMember(Name = "TimeUnitQuantity", Order = 1)]
        private int timeUnitQuantity;

        /// <summary>
        /// Default display time unit id.
        /// </summary>
        [DataMember(Name = "DefaultDisplayTimeUnitID", Order = 1)]
        private int defaultDisplayTimeUnitID;

        /// <summary>
        /// Last change.
        /// </summary>
        [DataMember(Name = "LastChange", Order = 1)]
        private DateTime lastChange;

        /// <summary>
        /// Column number.
        /// </summary>
        [DataMember(Name = "ColumnNumber", Order = 1)]
        private int columnNumber;

        /// <summary>
        /// Formula.
        /// </summary>
        [DataMember(Name = "Formula", Order = 1)] 
        private string formula;        
        
        /// <summary>
        /// LabelType.
        /// </summary>
        [DataMember(Name = "LabelType", Order = 1)]
        private CustomPollerLabelType labelType;        
        
        /// <summary>
        /// LabelDetail.
        /// </summary>
        [DataMember(Name = "LabelDetail", Order = 1)]
        private string labelDetail = "";

        /// <summary>
        /// Has no DataMember attribute, so data contract serialization leaves it out. The XML path
        /// still carries it through the FT_InterfaceIndex attribute.
        /// </summary>
        private int _ifIndex;

        /// <summary>
        /// Gives every field a usable value, so the unit and XML code below can call Length,
        /// EndsWith and similar members on the string fields without null checks. Deserialize
        /// starts from these values for any attribute the XML omits.
        /// </summary>
        public CustomPoller()
        {
            // Each instance gets its own id here. Clone depends on this, because it never copies
            // customPollerID, so a copy always carries a different id from its source.
            this.customPollerID = Guid.NewGuid();
            this.OID = string.Empty;
            this.UniqueName = string.Empty;
            this.Description = string.Empty;
            this.MIB = string.Empty;
            this.PollerType = CustomPollerType.RawValue;
            // Parser id 1 is the one ParserNameFromID names "None". It is also the id that
            // ParserIdFromName returns for any name it does not recognise.
            this.CustomPollerParserID = 1;
            this.pollerEnums = new CustomPollerEnums();
            this.columnNumber = 0;
            this.DefaultDisplayTimeUnitID = 0;
            this.Enabled = true;
            this.Format = string.Empty;
            this.Formula = string.Empty;
            this.GroupName = string.Empty;
            this.IncludeHistoricStatistics = false;
            this.LabelDetail = string.Empty;
            this.LabelType = CustomPollerLabelType.None;
            // DateTime.MinValue stands for "never changed". Neither Serialize nor Deserialize
            // touches this field.
            this.LastChange = DateTime.MinValue;
            // "N" is the same fallback prefix that Deserialize uses for any value other than "i".
            this.NetObjectPrefix = "N";
            // With "Get", FullOID appends ".0" to a scalar OID. Only "GetSubTree" makes
            // PollAsTable true.
            this.SNMPGetType = "Get";
            this.TimeUnitID = 0;
            this.TimeUnitQuantity = 0;
            this.Unit = string.Empty;
        }

        /// <summary>
        /// Builds a poller from a MIB entry. It first runs the default constructor, so a null entry
        /// returns a poller holding only those defaults. pollAsTable switches the request to a
        /// subtree walk and labels rows by interface.
        /// </summary>
        public CustomPoller(OidValue oidVal, bool pollAsTable)
            : this()
        {
            if (oidVal == null)
            {
                // This returns before the id, OID and enumeration are set, so the result looks
                // exactly like a new CustomPoller().
                return;
            }
            // This replaces the id made by the chained constructor. It must come before FillEnums
            // so that each copied enum entry carries the id the poller finally keeps.
            this.customPollerID = Guid.NewGuid();
            this.OID = oidVal.Oid;
            this.UniqueName = oidVal.Name;
            this.Description = oidVal.Description;
            // Joins module and object names, so Mib "IF-MIB" with Name "ifInOctets" gives
            // "IF-MIB:ifInOctets".
            this.MIB = oidVal.Mib + ":" + oidVal.Name;
            this.PollerType = CustomPollerType.RawValue;
            this.CustomPollerParserID = 1;

            // Fills pollerEnums before the switch, because the Integer32 branch chooses its parser
            // by whether any entries were found.
            this.FillEnums(oidVal);

            switch (oidVal.DataType)
            {
                // Every counter width gets the same Counter type and the same number parser. Types
                // that fall through the switch keep RawValue and parser 1.
                case MibDataType.Counter32:
                case MibDataType.Counter:
                case MibDataType.Counter64:
                    this.pollerType = CustomPollerType.Counter;
                    this.customPollerParserID = CustomPollerParser.Number; //CounterParser
                    this.PollerType = CustomPollerType.Counter;
                    break;

                case MibDataType.Integer32:
                    // pollerEnums only has entries if FillEnums loaded them from the entry's enum
                    // name. So the name comparisons below run only for Integer32 objects that have
                    // a MIB enumeration.
                    if (this.pollerEnums != null && this.pollerEnums.Count > 0)
                    {
                        // The comparisons ignore case, so "ifAdminStatus" and "IFADMINSTATUS" both
                        // pick the admin status parser.
                        if (oidVal.Enum.ToLowerInvariant() == "ifadminstatus")
                        {
                            this.customPollerParserID = CustomPollerParser.StringWTextEnum; //INTERFACE ADMIN STATUS PARSER
                        }
                        else if (oidVal.Enum.ToLowerInvariant() == "ifoperstatus")
                        {
                            this.customPollerParserID = CustomPollerParser.DeviceOperStatusWText; //INTERFACE OPER STATUS PARSER
                        }
                        else
                        {
                            this.customPollerParserID = CustomPollerParser.NumberWText; // EnumerationParser
                        }
                    }
                    else
                    {
                        // An Integer32 with no enumeration is handled like a Gauge: it gets the
                        // same parser and becomes a Rate poller.
                        this.customPollerParserID = CustomPollerParser.NumberOfSecondsW0DecimalPlaces; //GaugeParser
                        this.PollerType = CustomPollerType.Rate;
                    }

                    break;

                case MibDataType.Gauge:
                    // Gauge is one of the two branches that set Rate. All other non-counter types
                    // stay RawValue.
                    this.customPollerParserID = CustomPollerParser.NumberOfSecondsW0DecimalPlaces; //GaugeParser
                    this.PollerType = CustomPollerType.Rate;
                    break;

                case MibDataType.IPAddress:
                    this.customPollerParserID = CustomPollerParser.StringToIPAddress; //IPAddressParser;
                    break;

                case MibDataType.TimeTicks:
                    this.customPollerParserID = CustomPollerParser.AlsoStringToTimeSeconds;//TimeTicksParser;
                    break;

                // An OctetString gets the MAC parser only when its textual type is "physaddress",
                // compared ignoring case. Any other string type keeps parser 1.
                case MibDataType.OctetString:
                    if (oidVal.TypeString.ToLowerInvariant() == "physaddress")
                    {
                        this.customPollerParserID = CustomPollerParser.MACAddress;//MacAddressParser;
                    }
                    break;

                case MibDataType.ObjectIdentifier:
                    this.CustomPollerParserID = CustomPollerParser.SimpleString; //TextParser
                    break;

                // These data types get no special handling and keep the RawValue type and parser 1
                // set above.
                case MibDataType.Unknown:
                    break;
                case MibDataType.Bits:
                    break;
                case MibDataType.TimeInterval:
                    break;
                case MibDataType.Sequence:
                    break;
                case MibDataType.Opaque:
                    break;
                case MibDataType.Integer64:
                    break;

            }
            // These assignments repeat values the chained constructor already set. They do not
            // undo the type and parser chosen by the switch.
            this.columnNumber = 0;
            this.DefaultDisplayTimeUnitID = 0;
            this.Enabled = true;
            this.Format = string.Empty;
            this.Formula = string.Empty;
            this.GroupName = string.Empty;
            this.IncludeHistoricStatistics = false;
            this.LabelDetail = string.Empty;
            this.LabelType = CustomPollerLabelType.None;
            this.LastChange = DateTime.MinValue;
            this.NetObjectPrefix = "N";
            // A table poll walks the subtree and labels each row by interface. The LabelType line
            // above runs first, so Interface is the value that stays.
            if (pollAsTable)
            {
                this.snmpGetType = "GetSubTree";
                this.labelType = CustomPollerLabelType.Interface;

            }
            else
            {
                this.SNMPGetType = "Get";
            }
            this.TimeUnitID = 0;
            this.TimeUnitQuantity = 0;
            this.Unit = string.Empty;
        }

        /// <summary>
        /// Replaces the enumeration list from the MIB database enum named on the entry. Each
        /// database pair becomes one entry tied to this poller's current id.
        /// </summary>
        public void FillEnums(OidValue oidVal)
        {
            var dict = new Dictionary<string, int>();
            // The list is reset before the null check, so passing null clears any existing
            // enumeration instead of keeping it.
            this.pollerEnums = new CustomPollerEnums();

            if (oidVal == null) return;

            // With an empty Enum name, dict stays empty and the poller ends up with no enum
            // entries.
            if (oidVal.Enum != string.Empty)
            {
                dict = MibDatabaseDAL.GetEnum(oidVal.Enum);
            }

            foreach (KeyValuePair<string, int> kvp in dict)
            {
                var cpe = new CustomPollerEnum();
                // Id and RawValue both hold the numeric value as text, and TextValue holds its
                // label. For example, the pair ("up", 1) gives Id "1", RawValue "1", TextValue
                // "up".
                cpe.Id = kvp.Value.ToString();
                cpe.RawValue = kvp.Value.ToString();
                cpe.TextValue = kvp.Key;
                // This uses the id at call time. If CustomPollerID is set later, these entries are
                // not updated.
                cpe.PollerID = this.customPollerID;
                this.pollerEnums.Add(cpe);
            }
        }

        /// <summary>
        /// Gets or sets the InterfaceIndex. Value to hold Interface index.
        /// </summary>
        /// <value>The InterfaceIndex.</value>
        [NetworkObjectDisplay(Caption="Interface Index")]
        public int InterfaceIndex
        {
            // Serialize writes this value as FT_InterfaceIndex. Deserialize changes it only when
            // that attribute parses as an integer.
            get { return this._ifIndex; }
            set { this._ifIndex = value; }
        }

        /// <summary>
        /// Gets or sets the MIB. Value to hold name of MIB.
        /// </summary>
        /// <value>The MIB.</value>
        [NetworkObjectDisplay(Caption = "MIB Name")]
        public string MIB
        {
            get { return this.mib; }
            set { this.mib = value; }
        }

        /// <summary>
        /// Gets or sets the OID. Value to Holds the OID.
        /// </summary>
        /// <value>The OID.</value>
        [NetworkObjectDisplay(Caption = "OID")]
        public string OID
        {
            get { return this.oid; }
            set { this.oid = value; }
        }

        /// <summary>
        /// Gets or sets the Description. Value to hold poller description.
        /// </summary>
        /// <value>The Description.</value>
        [NetworkObjectDisplay(Caption = "Description")]
        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        /// <summary>
        /// Gets or sets the IncludeHistoricStatistics. Indicates whether the poller saves historic statistics
        /// </summary>
        /// <value>The IncludeHistoricStatistics.</value>
        [NetworkObjectDisplay(Caption = "Keep Historical Data")]
        public bool IncludeHistoricStatistics
        {
            get { return this.includeHistoricStatistics; }
            set { this.includeHistoricStatistics = value; }
        }

        /// <summary>
        /// Gets or sets the Enabled. Indicates whether the poller is active.
        /// </summary>
        /// <value>The Enabled.</value>
        [NetworkObjectDisplay(Caption = "Enabled")]
        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        /// <summary>
        /// Gets or sets the SNMPGetType. Value to hold SnmpGetType
        /// </summary>
        /// <value>The SNMPGetType.</value>
        [NetworkObjectDisplay(Caption = "SNMP Get Type")]
        public string SNMPGetType
        {
            // Deserialize sets only "Get", "GetNext" or "GetSubTree". FullOID and PollAsTable
            // compare against the exact casing of these strings.
            get { return this.snmpGetType; }
            set { this.snmpGetType = value; }
        }

        /// <summary>
        /// Gets or sets the Formula. Used in Calculation pollers.
        /// </summary>
        /// <value>The Formula.</value>
        [NetworkObjectDisplay(Caption = "Formula")]
        public string Formula
        {
            get
            {
                return this.formula;
            }
            set
            {
                this.formula = value;
            }
        }
                
        /// <summary>
        /// Gets or sets the LabelType. 
        /// </summary>
        /// <value>The LabelType.</value>
        [NetworkObjectDisplay(Caption = "LabelType")]
        public CustomPollerLabelType LabelType
        {
            get
            {
                return this.labelType;
            }
            set
            {
                this.labelType = value;
            }
        }
                
        /// <summary>
        /// Gets or sets the LabelDetail. 
        /// </summary>
        /// <value>The LabelDetail.</value>
        [NetworkObjectDisplay(Caption = "LabelDetail")]
        public string LabelDetail
        {
            get
            {
                return this.labelDetail;
            }
            set
            {
                this.labelDetail = value;
            }
        }



        /// <summary>
        /// Value to hold database(TimeUnits) 
        /// </summary>
        public TimeUnits TimeUnits { 
          // Backed by the DataMember field _timeUnits. UnitAbbv, GetUnit and TimeMultiplier look
          // units up through TimeUnits.FindByID, and Clone passes this same reference to the copy
          // instead of duplicating it.
          get { 
            return _timeUnits; 
          } 
          set { 
            _timeUnits = value;
          } 
        }

        /// <summary>
        /// Gets or sets the ColumnNumber. Column Number used in column pollers.
        /// </summary>
        /// <value>The ColumnNumber.</value>
        [NetworkObjectDisplay(Caption = "Column Number")]
        public int ColumnNumber
        {
            get { return this.columnNumber; }
            set { this.columnNumber = value; }
        }

        /// <summary>
        /// FillEnums and Deserialize assign a new collection here rather than editing the old one.
        /// Any outside reference to the previous list does not see their changes.
        /// </summary>
        public CustomPollerEnums PollerEnums
        {
            get
            {
                return this.pollerEnums;
            }

            set
            {
                this.pollerEnums = value;
            }
        }

        /// <summary>
        /// Gets or sets the CustomPollerID. Value to holds the customPollerID.
        /// </summary>
        /// <value>The CustomPollerID.</value>
        public Guid CustomPollerID
        {
            // Setting a new id does not retag existing PollerEnums entries, because their PollerID
            // was copied when they were created.
            get { return this.customPollerID; }
            set { this.customPollerID = value; }
        }

        /// <summary>
        /// Gets or sets the UniqueName. Value to hold Unique Name.
        /// </summary>
        /// <value>The UniqueName.</value>
        [NetworkObjectDisplay(Caption = "Unique Name")]
        public string UniqueName
        {
            get { return this.uniqueName; }
            set { this.uniqueName = value; }
        }

        /// <summary>
        /// Gets or sets the NetObjectPrefix. Value to hold Net Object Prefix
        /// </summary>
        /// <value>The NetObjectPrefix.</value>
        [NetworkObjectDisplay(Caption = "Net Object Prefix")]
        public string NetObjectPrefix
        {
            get { return this.netObjectPrefix; }
            set { this.netObjectPrefix = value; }
        }

        /// <summary>
        /// Gets or sets the GroupName. Value to hold group name.
        /// </summary>
        /// <value>The GroupName.</value>
        [NetworkObjectDisplay(Caption = "Group Name")]
        public string GroupName
        {
            get { return this.groupName; }
            set { this.groupName = value; }
        }

        /// <summary>
        /// Gets or sets the PollerType. Holds the value for the pollertype
        /// Counter, Rate, Raw Value, Calculation.
        /// </summary>
        /// <value>The PollerType.</value>
        [NetworkObjectDisplay(Caption = "Poller Type")]
        public CustomPollerType PollerType
        {
            get { return this.pollerType; }
            set { this.pollerType = value; }
        }

        /// <summary>
        /// Gets or sets the CustomPollerParserID. Value to hold the CustomPollerParserID
        /// </summary>
        /// <value>The CustomPollerParserID.</value>
        public int CustomPollerParserID
        {
            get { return this.customPollerParserID; }
            set { this.customPollerParserID = value; }
        }

        /// <summary>
        /// Gets or sets the Format. Text value to force the format output i.e "0.00%"
        /// </summary>
        /// <value>The Format.</value>
        [NetworkObjectDisplay(Caption = "Format")]
        public string Format
        {
            get { return this.format; }
            set { this.format = value; }
        }

        /// <summary>
        /// Gets or sets the Unit.
        /// </summary>
        /// <value>The Unit.</value>
        [NetworkObjectDisplay(Caption = "Unit")]
        public string Unit
        {
            get { return this.unit; }
            set { this.unit = value; }
        }

        /// <summary>
        /// Gets or sets the TimeUnitID.  The unit time the poller uses for rate calculations.
        /// Used to calculation Rates
        /// </summary>
        /// <value>The TimeUnitID.</value>
        public int TimeUnitID
        {
            // Deserialize keeps only 1 to 10 here and stores 0 otherwise. The unit helpers read 0
            // as "no time unit".
            get { return this.timeUnitID; }
            set { this.timeUnitID = value; }
        }

        /// <summary>
        /// Gets or sets the TimeUnitQuantity.
        /// </summary>
        /// <value>The TimeUnitQuantity.</value>
        public int TimeUnitQuantity
        {
            get { return this.timeUnitQuantity; }
            set { this.timeUnitQuantity = value; }
        }

        /// <summary>
        /// Gets or sets the DefaultDisplayTimeUnitID. The unit time displayed on the Poller Library Table
        /// </summary>
        /// <value>The DefaultDisplayTimeUnitID.</value>
        public int DefaultDisplayTimeUnitID
        {
            get
            {
                return this.defaultDisplayTimeUnitID;
            }
            set
            {
                this.defaultDisplayTimeUnitID = value;
            }
        }

        /// <summary>
        /// Gets or sets the LastChange. The Last Change for the Poller
        /// </summary>
        /// <value>The LastChange.</value>
        [NetworkObjectDisplay(Caption = "Last Change")]
        public DateTime LastChange
        {
            get { return this.lastChange; }
            set { this.lastChange = value; }
        }

        /// <summary>
        /// Gets the fully qualified OID. Combinds OID and ColumnNumber.  Commonly used in Column Pollers.
        /// </summary>
        /// <value>The fully qualified OID.</value>
        public string FullOID
        {
            get
            {
                // A plain Get on a scalar needs the ".0" instance suffix. This check runs before
                // the column check, so ColumnNumber is ignored in this case: "1.3.6.1.2.1.1.3"
                // becomes "1.3.6.1.2.1.1.3.0".
                if (this.SNMPGetType == "Get" && !this.oid.EndsWith(".0"))
                {
                    return string.Format("{0}.0", this.OID);
                }

                // Used for GetNext, GetSubTree, or a Get OID that already ends in ".0". Column 0
                // means the OID is used as it stands; otherwise the column is appended, so OID
                // "1.3.6.1.2.1.2.2.1" with column 10 gives "1.3.6.1.2.1.2.2.1.10".
                if (this.ColumnNumber == 0)
                {
                    return this.OID;
                }

                return string.Format("{0}.{1}", this.OID, this.ColumnNumber);
            }
        }

        public bool PollAsTable 
        { 
            get
            {
                // This is an ordinal, case-sensitive comparison, so it is true only for the exact
                // "GetSubTree" value that Deserialize and the table constructor store.
                return String.Equals(this.snmpGetType, "GetSubTree");
            }
        }


        /// <summary>
        /// Gets or sets the threshold.
        /// </summary>
        /// <value>The threshold.</value>
        public Threshold Threshold { get; set; }

        public Guid ID
        {
            // Satisfies IGetIdentifier<Guid>, so the poller is identified by CustomPollerID.
            get { return this.CustomPollerID; }
        }


        /// <summary>
        /// Returns the Unit Based on the ID
        /// </summary>
        /// <returns>Unit Name</returns>
        public string UnitAbbv()
        {
            return UnitAbbv(false);
        }

        /// <summary>
        /// Builds a short unit code: the lowercase first letter of each space-separated word, then
        /// "p" and the time unit abbreviation when the rule below allows it. An empty Unit returns
        /// "" at once.
        /// </summary>
        public string UnitAbbv(bool forceUseTimeUnit)
        {
            string name = null;

            if (Unit.Length == 0)
            {
                return "";
            }

            // Repeated spaces make no empty words, so "Bytes  Received" gives "br".
            foreach (string s in Unit.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries))
            {
                name = name + s.Substring(0, 1).ToLower();
            }

            // && binds tighter than ||, so the time suffix goes on every non-Counter poller, and
            // on a Counter poller only when forceUseTimeUnit is true.
            if (PollerType == CustomPollerType.Counter && forceUseTimeUnit != false || PollerType != CustomPollerType.Counter)
            {
                // The display unit wins over the rate unit. If both ids are 0, the code is
                // returned with no "p" suffix.
                if (DefaultDisplayTimeUnitID != 0)
                {
                    name = name + "p" + TimeUnits.FindByID(DefaultDisplayTimeUnitID).GetAbbv();
                }
                else if (TimeUnitID != 0)
                {
                    name = name + "p" + TimeUnits.FindByID(TimeUnitID).GetAbbv();
                }
            }

            return name;
        }

        /// <summary>
        /// Returns the Time Multiplier Based on Time Unit ID
        /// </summary>
        /// <returns>seconds in a time unit</returns>
        public float TimeMultiplier()
        {
            // Gives the seconds in the chosen time unit, using the same priority as UnitAbbv and
            // GetUnit: display unit, then rate unit, then 1 when neither is set.
            if (DefaultDisplayTimeUnitID != 0)
                return Convert.ToSingle(TimeUnits.FindByID(DefaultDisplayTimeUnitID).Seconds);

            else if (TimeUnitID != 0)
                return Convert.ToSingle(TimeUnits.FindByID(TimeUnitID).Seconds);

            else
                return 1;
        }



        public string GetUnit() { return GetUnit(false); }

        public string GetUnit(bool ForceUseTimeUnit)
        {
            // The long form of UnitAbbv: the full Unit text, followed by " per " and the time unit
            // Name under the same Counter and force rule. For example, "Bytes" can become "Bytes
            // per " plus the unit's name.
            string name = Unit;
            if (name.Length == 0) { return ""; }

            // Same condition as in UnitAbbv: Counter pollers get the time suffix only when forced,
            // all others always.
            if (PollerType == CustomPollerType.Counter && ForceUseTimeUnit != false || PollerType != CustomPollerType.Counter)
            {
                if (DefaultDisplayTimeUnitID != 0)
                {
                    name = name + " per " + TimeUnits.FindByID(DefaultDisplayTimeUnitID).Name;
                }
                else if (TimeUnitID != 0)
                {
                    name = name + " per " + TimeUnits.FindByID(TimeUnitID).Name;
                }
            }
            return name;
        }


        /// <summary>
        /// Copies every setting into a new poller that has a new id. Enum entries are rebuilt so
        /// they point at that new id. If anything throws, the method returns null, so callers must
        /// check the result.
        /// </summary>
        public CustomPoller Clone()
        {

            CustomPoller cp;
            try
            {
                // The constructor's fresh Guid stays on the copy, because customPollerID is not
                // among the fields copied below.
                cp = new CustomPoller();
                cp._ifIndex = this._ifIndex;
                // The copy and the source share the same TimeUnits object.
                cp._timeUnits = this._timeUnits;
                cp.columnNumber = this.columnNumber;
                cp.customPollerParserID = this.customPollerParserID;
                cp.defaultDisplayTimeUnitID = this.defaultDisplayTimeUnitID;
                cp.description = this.description;
                cp.enabled = this.enabled;
                cp.format = this.format;
                cp.formula = this.formula;
                cp.groupName = this.groupName;
                cp.includeHistoricStatistics = this.includeHistoricStatistics;
                cp.labelDetail = this.labelDetail;
                cp.labelType = this.labelType;
                cp.lastChange = this.LastChange;
                cp.mib = this.mib;
                cp.netObjectPrefix = this.netObjectPrefix;
                cp.oid = this.oid;
                cp.pollerType = this.pollerType;
                cp.snmpGetType = this.snmpGetType;
                if (this.Threshold != null)
                {
                    // The Threshold is cloned only when present. Otherwise the copy keeps the null
                    // it got from the constructor.
                    cp.Threshold = this.Threshold.Clone();
                }
                cp.timeUnitID = this.timeUnitID;
                cp.timeUnitQuantity = this.timeUnitQuantity;
                cp.uniqueName = this.uniqueName;
                cp.unit = this.unit;
                // The copy's enum list is always new and non-empty-safe, even when the source list
                // is null.
                cp.pollerEnums = new CustomPollerEnums();
                if (pollerEnums != null)
                {
                    foreach (CustomPollerEnum pe in pollerEnums)
                    {
                        CustomPollerEnum cpe = new CustomPollerEnum();
                        cpe.Id = pe.Id;
                        // Each copied entry is tied to the clone's id, not to the source poller's
                        // id.
                        cpe.PollerID = cp.CustomPollerID;
                        cpe.RawValue = pe.RawValue;
                        cpe.TextValue = pe.TextValue;
                        cp.pollerEnums.Add(cpe);
                    }
                }
            }
            catch (Exception ex)
            {
                // The failure is only logged at debug level. The null return is the caller's only
                // signal that cloning failed.
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
                return null;
            }
            return cp;
        }

        /// <summary>
        /// Sets Poller type on XML output
        /// </summary>
        /// <param name="customPollerType">CustomPollerType</param>
        /// <returns>S, F, C, R </returns>
        private string SetPollerType(CustomPollerType customPollerType)
        {
            // Turns the poller type into the one-letter code that Deserialize reads back, ignoring
            // case: C, R, S or F.
            switch (customPollerType)
            {
                case CustomPollerType.Counter:
                    return "C";

                case CustomPollerType.Rate:
                    return "R";

                case CustomPollerType.RawValue:
                    return "S";

                case CustomPollerType.Calculation:
                    return "F";
                default:
                    // An unmapped value is written as "". Deserialize reads that back as RawValue.
                    return "";
            }
        }

        /// <summary>
        /// Gives the XML text for a label type. None and unmapped values become "", which
        /// Deserialize reads back as None.
        /// </summary>
        private static string ReMapLabelType(CustomPollerLabelType type)
        {
            switch (type)
            {
                case CustomPollerLabelType.Interface:
                    return "Interface";
                case CustomPollerLabelType.SameTable:
                    return "SameTable";
                case CustomPollerLabelType.Generic:
                    return "Generic";
                case CustomPollerLabelType.None:
                    return "";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Fixed table of parser ids 1 to 19 and the names used in the XML Parser attribute. It
        /// must stay the exact inverse of the first switch in ParserIdFromName, or parsers will not
        /// round-trip.
        /// </summary>
        public static string ParserNameFromID(int id)
        {
            switch (id)
            {
                case 1:
                    return "None";
                case 2:
                    return "Text";
                case 3:
                    return "Enumeration";
                case 4:
                    return "Mac_Address";
                case 5:
                    return "IP_Address";
                case 6:
                    return "Counter";
                case 7:
                    return "Gauge";
                case 8:
                    return "WirelessRateSet";
                case 9:
                    return "WirelessRate";
                case 10:
                    return "True_False";
                case 11:
                    return "False_True";
                case 12:
                    return "Clean_Mac";
                case 13:
                    return "Hex_Value";
                case 14:
                    return "Time_Ticks";
                case 15:
                    return "High_BW";
                case 16:
                    return "Admin_Status";
                case 17:
                    return "Oper_Status";
                case 18:
                    return "ByteValue";
                case 19:
                    return "Rate";
                default:
                    // An id outside 1 to 19 is written as "". ParserIdFromName then maps that back
                    // to 1.
                    return "";
            }
        }
        /// <summary>
        /// Trims the name and lowercases it, then matches the names from ParserNameFromID. Anything
        /// else goes to GetParserFromTitle, so display titles such as "MAC Address" are accepted
        /// too.
        /// </summary>
        public static int ParserIdFromName(string name)
        {
            string sname = string.Empty;
            // A null name becomes "". That matches nothing and ends as id 1 through the title
            // lookup's default.
            if (name != null)
            {
                sname = name.Trim().ToLowerInvariant();
            }

            switch (sname)
            {
                case "none":
                    return 1;
                case "text":
                    return 2;
                case "enumeration":
                    return 3;
                case "mac_address":
                    return 4;
                case "ip_address":
                    return 5;
                case "counter":
                    return 6;
                case "gauge":
                    return 7;
                case "wirelessrateset":
                    return 8;
                case "wirelessrate":
                    return 9;
                case "true_false":
                    return 10;
                case "false_true":
                    return 11;
                case "clean_mac":
                    return 12;
                case "hex_value":
                    return 13;
                case "time_ticks":
                    return 14;
                case "high_bw":
                    return 15;
                case "admin_status":
                    return 16;
                case "oper_status":
                    return 17;
                case "bytevalue":
                    return 18;
                case "rate":
                    return 19;
                default:
                    // Titles that do not match either table come back with key 1. So an unknown
                    // parser name loads as parser 1 instead of failing.
                    return GetParserFromTitle(sname).Key;
                
            }
        }

        /// <summary>
        /// Maps a display title, ignoring case and outer spaces, to its id and canonical name. For
        /// example, " IP Address " gives (5, "IP_Address"). Only ids 1 to 5, 10 to 12, 14, 16 and
        /// 17 have titles here.
        /// </summary>
        public static KeyValuePair<int, string> GetParserFromTitle(string title)
        {
            string s = string.Empty;

            if (title != null)
            {
                s = title.Trim().ToLowerInvariant();
            }

            switch (s)
            {
                case "none":
                    return new KeyValuePair<int, string>(1, CustomPoller.ParserNameFromID(1));
                case "text":
                    return new KeyValuePair<int, string>(2, CustomPoller.ParserNameFromID(2));
                case "enumeration":
                    return new KeyValuePair<int, string>(3, CustomPoller.ParserNameFromID(3));
                // Titles use spaces and slashes where the names use underscores. That is why these
                // cases differ from the ones in ParserIdFromName.
                case "mac address":
                    return new KeyValuePair<int, string>(4, CustomPoller.ParserNameFromID(4));
                case "ip address":
                    return new KeyValuePair<int, string>(5, CustomPoller.ParserNameFromID(5));
                case "true/false":
                    return new KeyValuePair<int, string>(10, CustomPoller.ParserNameFromID(10));
                case "false/true":
                    return new KeyValuePair<int, string>(11, CustomPoller.ParserNameFromID(11));
                case "mac address(clean)":
                    return new KeyValuePair<int, string>(12, CustomPoller.ParserNameFromID(12));
                case "time ticks":
                    return new KeyValuePair<int, string>(14, CustomPoller.ParserNameFromID(14));
                case "administrative status":
                    return new KeyValuePair<int, string>(16, CustomPoller.ParserNameFromID(16));
                case "operational status":
                    return new KeyValuePair<int, string>(17, CustomPoller.ParserNameFromID(17));
                default:
                    // The default pair pairs id 1 with the caller's original, untrimmed title, not
                    // with the name "None".
                    return new KeyValuePair<int, string>(1, title);
            }
        }

        /// <summary>
        /// Writes the poller as attributes on the given element, plus an Enumerations child and a
        /// Threshold child when those exist. The id, Enabled, Format, ColumnNumber and LastChange
        /// are not written, so Deserialize leaves those fields as they already are.
        /// </summary>
        public void Serialize(XmlElement node)
        {
            node.SetAttribute("UniqueName", this.UniqueName);
            node.SetAttribute("Description", this.Description);
            node.SetAttribute("OID", this.OID);
            node.SetAttribute("MIB", this.MIB);
            node.SetAttribute("SNMPGetType", this.SNMPGetType);
            node.SetAttribute("NetObjectPrefix", this.NetObjectPrefix);
            node.SetAttribute("GroupName", this.GroupName);
            // The poller type goes out as its one-letter code and the parser as its name, not as
            // numeric ids. Deserialize maps both back.
            node.SetAttribute("PollerType", SetPollerType(this.PollerType));
            node.SetAttribute("Parser", ParserNameFromID(this.CustomPollerParserID));
            // bool.ToString gives "True" or "False", which Boolean.TryParse in Deserialize
            // accepts.
            node.SetAttribute("IncludeHistory", this.IncludeHistoricStatistics.ToString());
            node.SetAttribute("Unit", this.Unit);
            node.SetAttribute("TimeUnitId", this.TimeUnitID.ToString());
            node.SetAttribute("TimeUnitQuantity", this.TimeUnitQuantity.ToString());
            node.SetAttribute("DefaultDisplayTimeUnitId", this.DefaultDisplayTimeUnitID.ToString());
            node.SetAttribute("Formula", this.Formula);
            node.SetAttribute("LabelType", ReMapLabelType(this.LabelType));
            node.SetAttribute("LabelDetail", this.LabelDetail);
            // Written with the FT_ prefix. Deserialize looks for the same attribute name.
            node.SetAttribute("FT_InterfaceIndex", this.InterfaceIndex.ToString());
 
            // An empty or null list writes no Enumerations element. On reload, the enumeration
            // then comes only from the MIB database.
            if (this.PollerEnums != null && this.PollerEnums.Count > 0)
            {
                // Child elements are created through the target element's own document, so the
                // caller must pass an element that belongs to an XmlDocument.
                XmlElement enumerations = node.OwnerDocument.CreateElement("Enumerations");

                foreach (CustomPollerEnum cpe in this.PollerEnums)
                {
                    XmlElement enumeration = node.OwnerDocument.CreateElement("Enumeration");
                    enumeration.SetAttribute("RawValue", cpe.RawValue);
                    enumeration.SetAttribute("TextValue", cpe.TextValue);
                    enumerations.AppendChild(enumeration);
                }

                node.AppendChild(enumerations);
            }
            // Threshold writes its own contents into a child element. Leaving the element out
            // makes Deserialize set Threshold to null.
            if (this.Threshold != null)
            {
                var t = node.OwnerDocument.CreateElement( "Threshold" );
                this.Threshold.Serialize(t);
                node.AppendChild (t);
            }

        }

        /// <summary>
        /// Reads the attributes Serialize writes. A missing attribute leaves the current value, and
        /// unknown values fall back to fixed defaults. It then rebuilds enumerations from the MIB
        /// database, lets XML entries override them, and loads the Threshold.
        /// </summary>
        public void Deserialize(XmlElement node)
        {
            string s = string.Empty;
            // s and i are reused by each block below, and each block resets them before use.
            int i = 0;

            // if this value does not exist then we accept the defaults.
            if (node.HasAttribute("UniqueName"))
            {
                this.uniqueName = node.GetAttribute("UniqueName").Trim();
            }

            if (node.HasAttribute("Description"))
            {
                this.description = node.GetAttribute("Description").Trim();
            }

            if (node.HasAttribute("OID"))
            {
                this.oid = node.GetAttribute("OID").Trim();
            }

            if (node.HasAttribute("MIB"))
            {
                this.mib = node.GetAttribute("MIB").Trim();
            }

            if (node.HasAttribute("SNMPGetType"))
            {
                s = node.GetAttribute("SNMPGetType").Trim().ToLowerInvariant();

                // The "next" test runs first, so any value containing "next" becomes GetNext.
                // Anything that matches neither test, for example "GetBulk", becomes Get.
                if (s.Contains("next"))
                {
                    snmpGetType = "GetNext";
                }
                else if (s.Contains("getsubtree"))
                {
                    snmpGetType = "GetSubTree";
                }
                else
                {
                    this.snmpGetType = "Get";
                }
            }

            if (node.HasAttribute("NetObjectPrefix"))
            {
                s = node.GetAttribute("NetObjectPrefix").Trim().ToLowerInvariant();

                // Only "i", in either case, gives "I". Every other value, including an empty one,
                // gives "N".
                if (s == "i")
                {
                    this.netObjectPrefix = "I";
                }
                else
                {
                    this.netObjectPrefix = "N";
                }
            }

            if (node.HasAttribute("GroupName"))
            {
                this.groupName = node.GetAttribute("GroupName").Trim();
            }

            if (node.HasAttribute("PollerType"))
            {
                s = node.GetAttribute("PollerType").Trim().ToLowerInvariant();
                // Reverses SetPollerType, ignoring case. An unknown or empty code becomes
                // RawValue.
                if (s == "c")
                {
                    this.pollerType = CustomPollerType.Counter;
                }
                else if (s == "r")
                {
                    this.pollerType = CustomPollerType.Rate;
                }
                else if (s == "f")
                {
                    this.pollerType = CustomPollerType.Calculation;
                }
                else
                {
                    this.pollerType = CustomPollerType.RawValue;
                }
            }

            if (node.HasAttribute("Parser"))
            {
                // The name goes through ParserIdFromName, so both parser names and display titles
                // work, and anything unknown gives id 1.
                s = node.GetAttribute("Parser").Trim().ToLowerInvariant();

                // get id
                this.customPollerParserID = ParserIdFromName(s);

            }

            if (node.HasAttribute("IncludeHistory"))
            {
                s = node.GetAttribute("IncludeHistory").Trim();

                Boolean b = false;
                // A value that does not parse leaves b false, so bad text turns history off
                // instead of throwing.
                Boolean.TryParse(s, out b);

                this.includeHistoricStatistics = b;
            }

            if (node.HasAttribute("Unit"))
            {
                this.unit = node.GetAttribute("Unit").Trim();
            }

            if (node.HasAttribute("TimeUnitId"))
            {
                s = node.GetAttribute("TimeUnitId").Trim().ToLowerInvariant();
                i = 0;
                Int32.TryParse(s, out i);

                // Together with the next check, this keeps only ids 1 to 10. Out-of-range or
                // unparseable text becomes 0, for example "12" becomes 0 and "3" stays 3.
                if (i < 1)
                {
                    i = 0;
                }

                if (i > 10)
                {
                    i = 0;
                }

                this.timeUnitID = i;
            }

            if (node.HasAttribute("TimeUnitQuantity"))
            {
                s = node.GetAttribute("TimeUnitQuantity").Trim().ToLowerInvariant();
                i = 0;
                // Unlike the id fields, the quantity has no range check. Only text that fails to
                // parse becomes 0.
                Int32.TryParse(s, out i);

                this.timeUnitQuantity = i;
            }

            if (node.HasAttribute("DefaultDisplayTimeUnitId"))
            {
                s = node.GetAttribute("DefaultDisplayTimeUnitId").Trim().ToLowerInvariant();
                i = 0;
                Int32.TryParse(s, out i);
                // Same 1 to 10 rule as TimeUnitId, with 0 meaning no display unit.
                if (i < 1)
                {
                    i = 0;
                }

                if (i > 10)
                {
                    i = 0;
                }

                this.defaultDisplayTimeUnitID = i;
            }

            if (node.HasAttribute("Formula"))
            {
                this.formula = node.GetAttribute("Formula").Trim();
            }
           
            if (node.HasAttribute("LabelType"))
            {
                s = node.GetAttribute("LabelType").Trim().ToLowerInvariant();
                // Reverses ReMapLabelType, ignoring case. An empty or unknown value becomes None.
                if (s == "interface")
                {
                    this.labelType = CustomPollerLabelType.Interface;
                }else if (s == "sametable")
                {
                    this.labelType = CustomPollerLabelType.SameTable;
                }else if (s == "generic")
                {
                    this.labelType = CustomPollerLabelType.Generic;
                }
                else
                {
                    this.labelType = CustomPollerLabelType.None;
                }
            }
            
            if (node.HasAttribute("LabelDetail"))
            {
                this.labelDetail = node.GetAttribute("LabelDetail").Trim();
            }
           
            if (node.HasAttribute("FT_InterfaceIndex"))
            {
                s = node.GetAttribute("FT_InterfaceIndex").Trim().ToLowerInvariant();
                // The index is changed only when parsing succeeds, so a bad value keeps the one
                // already there.
                if (Int32.TryParse(s, out i))
                {
                    this.InterfaceIndex = i;
                }
            }

            // This runs after the attributes are read, so the lookup uses the OID from the XML
            // when one was given. A null result leaves FillEnums with an empty list.
            OidValue oidVal = MibDatabaseDAL.Get(this.OID);
            // The MIB enumeration is loaded first. It stays in place only when the XML gives no
            // usable Enumeration entries.
            this.FillEnums(oidVal);
            var newpollerenums = new Dictionary<string, string>();
            XmlNodeList enums = node.SelectNodes("Enumerations/Enumeration");
            if (enums != null)
            {
                foreach (XmlNode en in enums)
                {
                    XmlElement enumElement = en as XmlElement;
                    if (enumElement != null)
                    {
                        var rawValue = string.Empty;
                        var textValue = string.Empty;
                        if (enumElement.HasAttribute("RawValue"))
                        {
                            rawValue = enumElement.GetAttribute("RawValue").Trim();
                        }

                        if (enumElement.HasAttribute("TextValue"))
                        {
                            textValue = enumElement.GetAttribute("TextValue").Trim();
                        }

                        // An entry needs both a non-empty RawValue and a non-empty TextValue after
                        // trimming. Otherwise it is skipped.
                        if (rawValue.Length > 0 && textValue.Length > 0)
                        {
                            // Keyed by raw value, so when XML repeats a raw value, the later
                            // TextValue wins.
                            newpollerenums[rawValue] = textValue;
                        }
                    }
                }
            }

            // Any usable XML entry replaces the whole MIB list. XML and MIB entries are never
            // merged.
            if (newpollerenums.Count > 0)
            {
                this.pollerEnums = new CustomPollerEnums();
                foreach (KeyValuePair<string,string> kvp in newpollerenums)
                {
                    var cpe = new CustomPollerEnum();
                    cpe.Id = kvp.Key;
                    // XML entries are tied to this object's current id, because Serialize never
                    // writes the poller id.
                    cpe.PollerID = this.customPollerID;
                    cpe.RawValue = kvp.Key;
                    cpe.TextValue = kvp.Value;
                    this.pollerEnums.Add(cpe);
                }
            }

            {
                var tn = node.SelectSingleNode("Threshold");
                // Only an element child named Threshold is read. It goes into a new Threshold
                // object through that object's own Deserialize.
                if ( tn != null && tn is XmlElement)
                {
                    this.Threshold = new Threshold();
                    this.Threshold.Deserialize (tn as XmlElement);
                }
                else
                {
                    // With no Threshold element, any Threshold already on the object is dropped,
                    // so a reload always matches the XML.
                    this.Threshold = null;
                }
            }
        }
    }
}
