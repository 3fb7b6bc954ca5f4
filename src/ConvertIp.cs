using System;
using System.Globalization;

namespace Lorvolin.Bus.AdminConsole.AcFileIO
{
    /// <summary>
    /// Converts IP addresses between their text and their numeric forms.
    /// </summary>
    public static class ConvertIp
    {
        /// <summary>
        /// Converts dotted IPv4 text to the Int32 whose bytes, in memory order, are the four octets.
        /// Text that is no such address throws FormatException or OverflowException.
        /// </summary>
        public static int ToInt(string ipAddress)
        {
            string[] octets = ipAddress.Split('.');
            if (octets.Length != 4)
            {
                throw new FormatException("Not a dotted IPv4 address: " + ipAddress);
            }
            byte[] addressBytes = new byte[4];
            for (int i = 0; i < 4; i++)
            {
                addressBytes[i] = Byte.Parse(octets[i], NumberStyles.None, CultureInfo.InvariantCulture);
            }
            return BitConverter.ToInt32(addressBytes, 0);
        }
    }
}
