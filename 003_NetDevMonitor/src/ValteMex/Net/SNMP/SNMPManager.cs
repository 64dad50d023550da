namespace ValteMex.Net.SNMP
{
    public class SNMPManager
    {
        public SNMPResponse Query(SNMPRequest req, bool unused)
        {
            SNMPResponse resp = new SNMPResponse();
            resp.ErrorNumber = 203;
            resp.ErrorDescription = "SNMP transport not written yet.";
            return resp;
        }
    }
}
