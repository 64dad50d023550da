/*
 * Holds a warning level, a critical level and a comparison operator, and turns a measured value
 * into a Status by checking the critical level first and then the warning level. A level at
 * double.MaxValue or double.MinValue counts as not set, and DefaultLevel gives the unset level for
 * each operator. Levels are compared with a small tolerance counted in adjacent doubles rather
 * than by exact equality. Clone copies every field, and Serialize and Deserialize write and read
 * the same XML attribute names.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.Xml;

namespace NetDevMonitor
{
    [Serializable]
    [System.Runtime.Serialization.DataContractAttribute(Name="Threshold", Namespace="http://schemas.valtemex.com/2007/08/APM")]
    public class Threshold
    {
        /// <summary>
        /// Number of adjacent representable doubles within which Compare treats two values as
        /// equal.
        /// </summary>
        private const int TOLERANCE = 10;
        [System.Runtime.Serialization.DataMemberAttribute(Name="Name", Order=1)] 
        string name;
        [System.Runtime.Serialization.DataMemberAttribute(Name="Enabled", Order=2)]
        bool enabled = true;
        [System.Runtime.Serialization.DataMemberAttribute(Name="WarnLevel", Order=1)]
        double warnLevel;
        [System.Runtime.Serialization.DataMemberAttribute(Name="CriticalLevel", Order=1)]
        double criticalLevel;
        [System.Runtime.Serialization.DataMemberAttribute(Name="IsForTemplate", Order=1)]
        bool isForTemplate;
        [System.Runtime.Serialization.DataMemberAttribute(Name="ThresholdOperator", Order=2)]
        ThresholdOperator thresholdOperator;
        
        /// <summary>
        /// Chains through the other constructors, so both levels are double.MaxValue (unset), the
        /// name is String.Empty, the operator is Greater and the threshold is enabled.
        /// </summary>
        public Threshold()
            : this(double.MaxValue, double.MaxValue)
        {
        }

        /// <summary>
        /// Both levels get the operator's unset value, for example MinValue for Less; the name
        /// stays null and the threshold starts enabled.
        /// </summary>
        public Threshold(ThresholdOperator oper)
        {
            this.warnLevel = DefaultLevel(oper);
            this.criticalLevel = warnLevel;
            this.thresholdOperator = oper;
        }

        public Threshold(double warnLevel, double criticalLevel)
            : this(warnLevel, criticalLevel, String.Empty, false)
        {
        }

        public Threshold(double warnLevel, double criticalLevel, ThresholdOperator oper)
            : this(warnLevel, criticalLevel, String.Empty, false, oper)
        {
        }

        public Threshold(double warnLevel, double criticalLevel, string name, bool isForTemplate)
            : this(warnLevel, criticalLevel, name, isForTemplate, ThresholdOperator.Greater)
        {
        }

        public Threshold(double warnLevel, double criticalLevel, string name, bool isForTemplate, ThresholdOperator oper)
        {
            this.warnLevel = warnLevel;
            this.criticalLevel = criticalLevel;
            this.isForTemplate = isForTemplate;

            this.name = name;
            this.thresholdOperator = oper;

        }

        public Threshold Clone()
        {
            // Starts from the default instance and overwrites every field, so the copy shares only
            // the name string reference with this one.
            Threshold clonedThreshold = new Threshold();
            clonedThreshold.warnLevel = this.warnLevel;
            clonedThreshold.criticalLevel = this.criticalLevel;
            clonedThreshold.thresholdOperator = this.thresholdOperator;
            clonedThreshold.isForTemplate = this.isForTemplate;
            clonedThreshold.name = this.name;
            clonedThreshold.enabled = this.enabled;
            return clonedThreshold;
        }

        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        public double WarnLevel 
        {
            get { return this.warnLevel; }
            set { this.warnLevel = value; }
        }

        public double CriticalLevel 
        {
            get { return this.criticalLevel; }
            set { this.criticalLevel = value; }
        }

        public bool IsForTemplate
        {
            get { return this.isForTemplate; }
            set { this.isForTemplate = value; }
        }

        public ThresholdOperator ThresholdOperator
        {
            get { return this.thresholdOperator; }
            set { this.thresholdOperator = value; }
        }

        public bool HasCriticalThreshold
        {
            // Either extreme counts as unset whatever the operator is, so a level of 0, which is
            // Equal's default, counts as set.
            get { return this.criticalLevel != double.MinValue && this.criticalLevel != double.MaxValue; }
        }

        public bool HasWarningThreshold
        {
            get { return this.warnLevel != double.MinValue && this.warnLevel != double.MaxValue; }
        }

        public bool HasNoThresholds
        {
            get { return !this.HasCriticalThreshold && !this.HasWarningThreshold; }
        }

        public void Serialize(System.Xml.XmlElement elem)
        {
            // Doubles use the "R" format in the invariant culture so Deserialize parses back the
            // identical value on any machine culture; booleans come out as "True" or "False",
            // which bool.TryParse accepts.
            elem.SetAttribute("Name", this.name);
            elem.SetAttribute("WarnLevel", this.warnLevel.ToString("R", CultureInfo.InvariantCulture));
            elem.SetAttribute("CriticalLevel", this.criticalLevel.ToString("R", CultureInfo.InvariantCulture));
            elem.SetAttribute("IsForTemplate", this.isForTemplate.ToString());
            elem.SetAttribute("ThresholdOperator", this.thresholdOperator.ToString());
            elem.SetAttribute("Enabled", this.enabled.ToString());
        }

        public void Deserialize(System.Xml.XmlElement elem)
        {
            string attr = elem.GetAttribute("Name");
            this.name = attr;

            // The operator is read before the levels because the fallback for a missing level
            // depends on it; a missing attribute comes back as an empty string, which Enum.Parse
            // rejects, so the operator falls back to Greater.
            attr = elem.GetAttribute("ThresholdOperator");
            try
            {
                this.thresholdOperator = (ThresholdOperator)Enum.Parse(typeof(ThresholdOperator), attr);
            }
            catch (Exception)
            {
                this.thresholdOperator = ThresholdOperator.Greater;
            }

            attr = elem.GetAttribute("WarnLevel");
            // Levels are written round-trip in the invariant culture, so an unset level
            // (double.MaxValue) reads back as unset. A missing or unparsable level is unset on
            // the operator's side, as ThresholdEditor reads a blank one: Equal's default 0 is a
            // real level, so Equal takes MaxValue.
            double unset = this.thresholdOperator == ThresholdOperator.Equal ? double.MaxValue : DefaultLevel(this.thresholdOperator);
            if (!double.TryParse(attr, NumberStyles.Float, CultureInfo.InvariantCulture, out this.warnLevel))
            {
                this.warnLevel = unset;
            }

            attr = elem.GetAttribute("CriticalLevel");
            if (!double.TryParse(attr, NumberStyles.Float, CultureInfo.InvariantCulture, out this.criticalLevel))
            {
                this.criticalLevel = unset;
            }

            attr = elem.GetAttribute("IsForTemplate");
            if (!bool.TryParse(attr, out this.isForTemplate))
            {
                this.isForTemplate = false;
            }

            attr = elem.GetAttribute("Enabled");
            // A missing or malformed Enabled attribute leaves the threshold disabled, whereas a
            // newly constructed one starts enabled.
            if (!bool.TryParse(attr, out this.enabled))
            {
                this.enabled = false;
            }
        }

        /// <summary>
        /// Critical takes precedence over warning. With Greater, warn 80 and critical 90: 95 gives
        /// Critical, 85 gives Warning, and 80 gives Available because an equal value does not
        /// exceed the level.
        /// </summary>
        public Status CalculateStatus(double currentValue)
        {
            if (this.IsWorseThan(currentValue, this.CriticalLevel))
                return Status.Critical;

            if (this.IsWorseThan(currentValue, this.WarnLevel))
                return Status.Warning;
            
            return Status.Available;
        }

        private bool IsWorseThan(double currentValue, double threshhold)
        {
            // Maps the three-way result of Compare through the operator; under Greater, an unset
            // level of double.MaxValue cannot be exceeded by any finite value, so it never reports
            // worse.
            int compResult = Compare(currentValue, threshhold);
            switch (this.thresholdOperator)
            {
                case ThresholdOperator.Greater: return compResult > 0;
                case ThresholdOperator.GreaterOrEqual: return compResult >= 0;
                case ThresholdOperator.Equal: return compResult == 0;
                case ThresholdOperator.LessOrEqual: return compResult <= 0;
                case ThresholdOperator.Less: return compResult < 0;
                default: throw new InvalidOperationException("Unexpected threshhold operator: " + thresholdOperator);
            }
        }

        public static double DefaultLevel(ThresholdOperator oper)
        {
            // Returns the level that HasWarningThreshold and HasCriticalThreshold treat as unset:
            // the top of the range for the greater operators and the bottom for the less ones.
            // Equal gets 0, which those properties still treat as set.
            switch (oper)
            {
                case ThresholdOperator.Greater:
                case ThresholdOperator.GreaterOrEqual:
                    return double.MaxValue;
                case ThresholdOperator.Equal:
                    return 0;
                case ThresholdOperator.LessOrEqual:
                case ThresholdOperator.Less:
                    return double.MinValue;
                default: throw new InvalidOperationException("Unexpected threshhold operator: " + oper);
            }
        }

        /// <summary>
        /// TOLERANCE-tolerant comparison of numbers by lexicographic ordering
        /// </summary>
        private static int Compare(double currentValue, double threshhold)
        {
            // Reinterprets the IEEE 754 bits as integers; for non-negative doubles the integer
            // order matches numeric order, and neighbouring doubles differ by 1.
            long aInt = BitConverter.DoubleToInt64Bits(currentValue);
            long bInt = BitConverter.DoubleToInt64Bits(threshhold);

            // Negative doubles have the sign bit set and their integers rise toward zero as
            // magnitude grows, so subtracting from Int64.MinValue mirrors them below zero. For
            // example, -2.0 then sorts below -1.0, and -0.0 maps to 0, the same as +0.0.
            if (aInt < 0) aInt = Int64.MinValue - aInt;
            if (bInt < 0) bInt = Int64.MinValue - bInt;

            // Values within TOLERANCE steps of each other compare as 0, so 80 and the double just
            // above it are equal, and Greater trips only once the value is more than ten steps
            // above the threshold.
            if (aInt > bInt + TOLERANCE) return 1;
            if (aInt < bInt - TOLERANCE) return -1; 
            return 0;
        }
    }
}
