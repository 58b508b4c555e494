/*
 * Holds the serial number and description string of one device as the driver lists it. Both start
 * empty rather than null, and ToString joins them for display.
 */
namespace USBFTDI
{
    /// <summary>
    /// Serial and description stuff about USB stuff.
    /// </summary>
    public class USBDeviceInfo
    {
        string serialNumber = string.Empty;
        string description = string.Empty;

        public USBDeviceInfo()
        {
        }

        /// <summary>
        /// Stores the arguments as given, so passing null leaves the matching property null.
        /// </summary>
        public USBDeviceInfo(string serialNumber, string description)
        {
            this.serialNumber = serialNumber;
            this.description = description;
        }

        public string SerialNumber
        {
            get
            {
                return this.serialNumber;
            }
            set
            {
                this.serialNumber = value;
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
            }
        }

        public override string ToString()
        {
            // A description "FT232R USB UART" and serial "A1B2" give "FT232R USB UART (A1B2)".
            return this.description + " (" + serialNumber + ")";
        }
    }
}
