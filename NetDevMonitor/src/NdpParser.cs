using System;
using System.Xml;
using System.Linq;
using System.Net;
using NetDevMonitor.MibBrowser;
using ValteMex.Common.Net;

namespace NetDevMonitor
{
    /// <summary>
    /// Turns raw SNMP values into display text according to a CustomPoller's type, parser and unit.
    /// Failures are logged at debug level and whatever text exists so far is kept; nothing is
    /// rethrown to the caller.
    /// </summary>
    public static class NdpParser
    {
        /// <summary>
        /// Parses the text of a typical OidValue for its label.
        /// </summary>
        /// <param name="oidVal">Pass an OidValue from which the label is to be parsed.</param>
        /// <param name="val">This value will be treated as the RawValue that will be parsed.</param>
        public static string ParseLabel(OidValue oidVal, string val)
        {
            // A null value is treated as empty, so Trim and Parse always get a string.
            if (val == null)
            {
                val = string.Empty;
            }
            val = val.Trim();
            // A throwaway poller, request and entry send the label through the same rules Parse
            // applies to polled values, so labels and live values format alike.
            CustomPoller cp = new CustomPoller(oidVal, false);
            NdpRequest req = new NdpRequest(cp, null, null);
            SnmpEntry fake = new SnmpEntry(val, val);
            Parse(req, fake);
            return fake.FormattedValue;
        }

        /// <summary>
        /// Decides whether a raw value of this MIB type may be read as a number. Address, OID,
        /// time-tick and string-like types never are, even when their text parses. Any type not
        /// listed counts only when it equals the enum's default value.
        /// </summary>
        private static bool TreatTypeAsPossibleNumeric(MibDataType mdType)
        {
            switch (mdType)
            {
                case MibDataType.Counter:
                case MibDataType.Counter32:
                case MibDataType.Counter64:
                case MibDataType.Gauge:
                case MibDataType.Integer32:
                    return true;
                case MibDataType.IPAddress:
                case MibDataType.ObjectIdentifier:
                case MibDataType.TimeTicks:
                    return false;
                case MibDataType.Bits:
                case MibDataType.OctetString:
                case MibDataType.Opaque:
                case MibDataType.Sequence:
                    return false;
                default:
                    return mdType == default(MibDataType);
            }
        }

        /// <summary>
        /// This updates the Numeric and Formatting information of a given SnmpEntry.  
        ///   entry.NumbericValue, entry.IsNumeric, and entry.FormattedValue should all
        ///   be updated/filled in for you appropriately.
        ///   This will not reparse/modify the entry.RawValue.  The SnmpEntry needs
        ///   to be fully populated before this method is called.
        /// </summary>
        /// <param name="req">NdpRequest to parse result with.</param>
        /// <param name="entry">SnmpEntry to update/fill in.</param>
        public static void Parse(NdpRequest req, SnmpEntry entry)
        {
            if (req == null || entry == null || req.NDP == null)
            {
                return;
            }
            try
            {
                // The MIB type comes from the database entry for the poller's OID. With no entry
                // it stays Unknown.
                OidValue currOidVal = MibDatabaseDAL.Get(req.NDP.OID);
                MibDataType mdType = MibDataType.Unknown;
                if (currOidVal != null)
                {
                    mdType = currOidVal.DataType;
                    currOidVal.TypeString.Trim().ToLowerInvariant();
                }
                // Both fields are reset first so a reused entry can't keep a number from an
                // earlier poll.
                entry.IsNumeric = false;
                entry.NumericValue = double.NaN;
                string rvTrim = entry.RawValue.Trim();
                double tmpDouble;
                if (TreatTypeAsPossibleNumeric(mdType))
                {
                    // double.TryParse uses the current culture, so group and decimal separators
                    // follow the user's locale.
                    entry.IsNumeric = double.TryParse(rvTrim, out tmpDouble);
                    if (entry.IsNumeric)
                    {
                        entry.NumericValue = tmpDouble;
                    }
                }
                CustomPoller cp = req.NDP;
                string val = string.Empty;
                // For numeric values val stays empty, and UpdateFormatting builds the text from
                // NumericValue instead.
                if (!entry.IsNumeric)
                {
                    // the raw value may just be what gets translated into the formatted value & everything else (when applicable)
                    val = rvTrim;
                }

                // A failure inside one parser is logged here, so the entry is still formatted
                // below with whatever val holds at that point.
                try
                {
                    // based on the values for each of the custom poller types, we do different actions.
                    if (cp.PollerType == CustomPollerType.RawValue)
                    {
                        switch (cp.CustomPollerParserID)
                        {
                            // These keep IsNumeric as set above, so a parsed number is shown with
                            // K/M/G/T scaling.
                            case CustomPollerParser.Number:
                            case CustomPollerParser.NumberOfSecondsW0DecimalPlaces: // Number of seconds (with 0 decimal places)
                                // Both proper numbers
                                break;

                            case CustomPollerParser.SimpleString:
                                val = rvTrim;
                                entry.IsNumeric = false;
                                break;

                            case CustomPollerParser.NumberWText: // Number w/ Text
                                val = GetEnumValue(cp.PollerEnums, rvTrim);
                                // GetEnumValue returns the trimmed raw value when nothing matches,
                                // so a difference means an enum hit. For example, with "1" mapped
                                // to "active", raw "1" becomes "active (1)" and raw "9" stays "9".
                                if (val != rvTrim)
                                {
                                    val = string.Format("{0} ({1})", val, rvTrim);
                                }
                                entry.IsNumeric = false;
                                break;

                            case CustomPollerParser.MACAddress: // mac address
                                // Text the library can't read as a MAC is shown unchanged.
                                if (!ValteMex.Common.Net.IPHelper.TryParseMAC(rvTrim, out val))
                                {
                                    val = rvTrim;
                                }
                                entry.IsNumeric = false;
                                break;

                            case CustomPollerParser.StringToIPAddress: // Convert to IP address
                                IPAddress ip = null;
                                if (IPAddress.TryParse(rvTrim, out ip))
                                {
                                    val = ip.ToString();
                                }
                                else
                                {
                                    val = rvTrim;
                                }
                                entry.IsNumeric = false;
                                break;

                            case CustomPollerParser.AlsoStringToTrueFalse: // Integer to true/false
                                // GetTrueFalse maps numbers up to 1.5 to true and larger ones to
                                // false. Text that isn't a number gives false. bool.ToString
                                // yields "True" or "False".
                                val = GetTrueFalse(rvTrim).ToString();
                                entry.IsNumeric = false;
                                break;

                            case CustomPollerParser.AlsoStringToTrueFalseFlipped: // Integer to false/true
                                // This is the same mapping inverted: "1" shows False, "2" shows
                                // True and unparsable text shows True.
                                val = (!GetTrueFalse(rvTrim)).ToString();
                                entry.IsNumeric = false;
                                break;

                            case CustomPollerParser.AlsoStringMACToMACString: // MAC to MAC
                                val = IPHelper.CleanMAC(rvTrim);
                                entry.IsNumeric = false;
                                break;

                            case CustomPollerParser.AlsoStringToTimeSeconds: // time (HH:mm:ss)
                                {
                                    int ival;
                                    TimeSpan ts;
                                    if (int.TryParse(rvTrim, out ival))
                                    {
                                        // The raw value counts hundredths of a second, as SNMP
                                        // TimeTicks do, hence 10 ms per unit. For example, 360000
                                        // gives 01:00:00 and 9000000 gives 1 days, 01:00:00.
                                        // Values beyond int range fail TryParse and are shown raw.
                                        ts = TimeSpan.FromMilliseconds(ival * 10d);
                                        if (ts.TotalDays < 1)
                                        {
                                            val = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
                                        }
                                        else
                                        {
                                            val = string.Format("{0:0} days, {1:00}:{2:00}:{3:00}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
                                        }
                                    }
                                    else
                                    {
                                        val = rvTrim;
                                    }
                                    entry.IsNumeric = false;
                                    break;
                                }

                            case CustomPollerParser.StringWTextEnum: // single Enum & raw value 
                            case CustomPollerParser.DeviceOperStatusWText: // Device oper status w/ text 
                                val = GetEnumValue(cp.PollerEnums, rvTrim);
                                // With no enum match the value is read as a status code, so "2"
                                // becomes "Down (2)".
                                if (val != rvTrim)
                                {
                                    val = string.Format("{0} ({1})", val, rvTrim);
                                }
                                else
                                {
                                    val = GetStatus(rvTrim);
                                }
                                entry.IsNumeric = false;
                                break;

                            default:
                                break;
                        }
                    }
                }
                catch (Exception exx)
                {
                    CurrentConfig.Log.Debug("Parse:" + exx.Message + Environment.NewLine + exx.StackTrace);
                }
                // This runs even when the inner parsing failed. FormattedValue is refreshed unless
                // something above the inner try threw.
                UpdateFormatting(entry, entry.NumericValue, val, cp);
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("Parse:" + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Use this if you somehow have updated a SnmpEntry, but you need to update the FormattedValue
        /// with new information, but with the same CustomPoller that it was parsed with before.  Normally,
        /// you don't need to use this, and should instead just call Parse; but, in some circumstances, you
        /// may need to call this method directly.
        /// </summary>
        /// <param name="entry">SnmpEntry to update FormattedValue of, in accordance w/ CustomPoller informatoin.</param>
        /// <param name="numericNewVal">New value that should applied and formatted in accordance w/ given custom poller.</param>
        /// <param name="nonNumericNewValue">New value that should applied and formatted in accordance w/ given custom poller.</param>
        /// <param name="cp">CustomPoller to use for updating FormattedValue of SnmpEntry.</param>
        public static void UpdateFormatting(SnmpEntry entry, double numericNewVal, string nonNumericNewValue, CustomPoller cp)
        {
            try
            {
                if (entry == null || cp == null) { return; }
                string formattedVal = entry.RawValue;
                entry.NumericValue = numericNewVal;
                // Numeric entries are always re-rendered from the number with K/M/G/T scaling, and
                // nonNumericNewValue is then ignored.
                if (entry.IsNumeric)
                {
                    formattedVal = GetFormattedNumericValue(entry.NumericValue);
                }
                else
                {
                    formattedVal = nonNumericNewValue;
                }
                
                // Numeric and Rate pollers append the poller's unit, cut to 12 characters. For
                // example, 1500 with unit "bps" reads "1.5 K bps". An empty value leaves
                // FormattedValue as it was.
                if (cp.PollerType == CustomPollerType.Numeric || cp.PollerType == CustomPollerType.Rate)
                {
                    //the value is just a number w/ a prioritized object's unit
                    if (formattedVal.Trim().Length > 0)
                    {
                        //limit unit since the field is only 15 chars long
                        string unit = cp.Unit.Trim();
                        if (unit.Length > CustomPollerWizard.DefineCustomPoller.MAX_UNIT_LENGTH)
                        {
                            unit = unit.Substring(0, CustomPollerWizard.DefineCustomPoller.MAX_UNIT_LENGTH);
                        }
                        entry.FormattedValue = string.Format("{0} {1}", formattedVal.Trim(), unit);
                        // This Trim drops the trailing space left when the unit is empty.
                        entry.FormattedValue = entry.FormattedValue.Trim();
                    }
                }
                else
                {
                    entry.FormattedValue = formattedVal.Trim();
                }
                //finish the value w/ a prioritized object's time unit
                if (cp.PollerType == CustomPollerType.Numeric && formattedVal.Trim().Length > 0)
                {
                    // Only Numeric pollers with a value get the " per ..." time suffix from
                    // TimeUnit. Rate pollers do not.
                    entry.FormattedValue = entry.FormattedValue + " per " + TimeUnit.GetText(cp.TimeUnitID);
                }
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
        }

        /// <summary>
        /// Empty input and text float.Parse rejects both yield false. The exception is logged, not
        /// raised.
        /// </summary>
        private static bool GetTrueFalse(string val)
        {
            bool t = false;
            if (!string.IsNullOrEmpty(val))
            {
                try
                {
                    val = val.Trim();
                    float f = float.Parse(val);
                    // The threshold sits between 1 and 2, so 1, 0 and negatives read as true, and
                    // 2 or more as false.
                    if (f > 1.5)
                    {
                        t = false;
                    }
                    else
                    {
                        t = true;
                    }
                }
                catch (Exception ex)
                {
                    CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
                }
            }
            return t;
        }

        /// <summary>
        /// Maps status codes 1–3 and 5–7 to names, keeping the code in brackets. Any other value,
        /// including non-numeric text, becomes "Unknown (...)".
        /// </summary>
        private static string GetStatus(string rawValue)
        {
            string formattedValue = rawValue.Trim();
            string key = formattedValue.ToLowerInvariant();
            switch (key)
            {
                case "1":
                    formattedValue = "Up (1)";
                    break;
                case "2":
                    formattedValue = "Down (2)";
                    break;
                case "3":
                    formattedValue = "Testing (3)";
                    break;
                case "5":
                    formattedValue = "Dormant (5)";
                    break;
                case "6":
                    formattedValue = "Not Present (6)";
                    break;
                case "7":
                    formattedValue = "Lower Layer Down (7)";
                    break;
                default:
                    formattedValue = "Unknown (" + formattedValue + ")";
                    break;
            }
            return formattedValue;
        }

        /// <summary>
        /// Looks up the enum text for a raw value after trimming both sides and ignoring case, and
        /// the first match wins. With no match, or with null enums, the trimmed raw value comes
        /// back, which callers use to tell a hit from a miss.
        /// </summary>
        private static string GetEnumValue(CustomPollerEnums enums, string rawValue)
        {
            string enumval = string.Empty;
            try
            {
                enumval = rawValue.Trim(); // as default, return the original value
                string key = enumval.ToLowerInvariant();

                if (enums == null)
                {
                    return enumval;
                }

                string keyVal; // RawValue probably
                foreach (CustomPollerEnum e in enums)
                {
                    keyVal = e.RawValue.Trim().ToLowerInvariant();
                    if (keyVal == key)
                    {
                        // fount a case-insensitive-exact match.  
                        enumval = e.TextValue.Trim();
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            return enumval;
        }

        /// <summary>
        /// Scales by powers of 1000 and appends K, M, G or T, with up to two decimals and group
        /// separators. For example, 1500000 gives "1.5 M", 2345678901 gives "2.35 G", and 999 gives
        /// "999 " with a trailing space. Values under 1000, negatives included, get no suffix.
        /// </summary>
        public static string GetFormattedNumericValue(double bw)
        {
            string formattedValue = string.Empty;
            try
            {
                // This is set first so that a failure below still returns the unscaled number.
                formattedValue = bw.ToString("#,0.##");
                double bitvalue = bw;
                string stringVal = string.Empty;
                if (bw < 1000)
                {
                    bitvalue = bw;
                    stringVal = string.Empty;
                }
                else if (bw < 1000000)
                {
                    bitvalue = bw / 1000.0;
                    stringVal = "K";
                }
                else if (bw < 1000000000)
                {
                    bitvalue = bw / 1000000.0;
                    stringVal = "M";
                }
                else if (bw < 1000000000000)
                {
                    bitvalue = bw / 1000000000.0;
                    stringVal = "G";
                }
                else
                {
                    bitvalue = bw / 1000000000000.0;
                    stringVal = "T";
                }
                formattedValue = string.Format("{0} {1}", bitvalue.ToString("#,0.##"), stringVal);
            }
            catch (Exception ex)
            {
                CurrentConfig.Log.Debug("Exception: " + ex.Message + Environment.NewLine + ex.StackTrace);
            }
            return formattedValue;
        }
    }
}
