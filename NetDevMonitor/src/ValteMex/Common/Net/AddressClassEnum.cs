/*
 * Classes A through E plus ClassUnknown; a zero value means ClassA, not unknown.
 */
namespace ValteMex.Common.Net
{
    public enum AddressClassEnum
    {
        ClassA = 0,
        ClassB = 1,
        ClassC = 2,
        ClassD = 3,
        ClassE = 4,
        ClassUnknown = 5
    }
}
