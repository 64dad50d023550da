/*
 * Checks that Threshold computes its status in both comparison directions, that its levels survive
 * a round trip through an XML element, that missing or non-numeric attributes load as unset
 * levels, and that Clone keeps the Enabled flag. SavedAndLoaded serializes into an element and
 * deserializes into a fresh instance, so any test that goes through it exercises Serialize,
 * Deserialize and CalculateStatus together.
 */
using System.Xml;
using NetDevMonitor;
using Xunit;

namespace NetDevMonitor.Tests
{
    public class ThresholdTests
    {
        /// <summary>
        /// The element is created by a new XmlDocument but never added to it; it only carries what
        /// Serialize writes until Deserialize reads it back.
        /// </summary>
        private static Threshold SavedAndLoaded(Threshold t)
        {
            XmlElement elem = new XmlDocument().CreateElement("Threshold");
            t.Serialize(elem);
            Threshold loaded = new Threshold();
            loaded.Deserialize(elem);
            return loaded;
        }

        [Fact]
        public void LevelsGiveWarningAndCriticalOnTheirSide()
        {
            // With the two-argument constructor, values above a level raise the status: 100 is
            // below both levels, 300 passes only the warning level 250, and 600 also passes the
            // critical level 500.
            Threshold greater = new Threshold(250, 500);
            Assert.Equal(Status.Available, greater.CalculateStatus(100));
            Assert.Equal(Status.Warning, greater.CalculateStatus(300));
            Assert.Equal(Status.Critical, greater.CalculateStatus(600));

            // With Less the order flips, so the warning level 20 sits above the critical level 10:
            // 15 warns and 5 is critical. Going through SavedAndLoaded also shows that the
            // operator survives the round trip.
            Threshold less = SavedAndLoaded(new Threshold(20, 10, ThresholdOperator.Less));
            Assert.Equal(Status.Available, less.CalculateStatus(30));
            Assert.Equal(Status.Warning, less.CalculateStatus(15));
            Assert.Equal(Status.Critical, less.CalculateStatus(5));
        }

        [Fact]
        public void UnsetLevelsStayUnsetAfterSaveAndLoad()
        {
            Threshold loaded = SavedAndLoaded(new Threshold());
            Assert.True(loaded.HasNoThresholds);
            Assert.Equal(Status.Available, loaded.CalculateStatus(5));
        }

        [Fact]
        public void MissingOrUnreadableLevelsLoadAsUnset()
        {
            XmlElement elem = new XmlDocument().CreateElement("Threshold");
            elem.SetAttribute("ThresholdOperator", "Greater");
            elem.SetAttribute("WarnLevel", "100");
            // A non-numeric critical level does not stop the load; it leaves a warn-only
            // threshold, so 150 reaches Warning and nothing can reach Critical.
            elem.SetAttribute("CriticalLevel", "high");
            Threshold warnOnly = new Threshold();
            warnOnly.Deserialize(elem);
            Assert.Equal(Status.Available, warnOnly.CalculateStatus(5));
            Assert.Equal(Status.Warning, warnOnly.CalculateStatus(150));

            Threshold none = new Threshold();
            // An element with no attributes at all loads as if no levels had been set.
            none.Deserialize(new XmlDocument().CreateElement("Threshold"));
            Assert.True(none.HasNoThresholds);
            Assert.Equal(Status.Available, none.CalculateStatus(5));
        }

        [Fact]
        public void CloneKeepsDisabled()
        {
            Threshold t = new Threshold(1, 2);
            t.Enabled = false;
            Assert.False(t.Clone().Enabled);
        }
    }
}
