// Stand-in (with BcuInterface) for the physical address the bus coupler reports.
namespace BcuInterfacing
{
    /// <summary>
    /// A KNX physical address: area (4 bits), line (4 bits), device (8 bits)
    /// </summary>
    public class PhysicalAddress
    {
        public ushort wAddress;

        public PhysicalAddress(ushort wAddress)
        {
            this.wAddress = wAddress;
        }

        /// <summary>
        /// Area.line.device, e.g. 15.15.255
        /// </summary>
        public override string ToString()
        {
            return (wAddress >> 12) + "." + ((wAddress >> 8) & 0x0F) + "." + (wAddress & 0xFF);
        }
    }
}
