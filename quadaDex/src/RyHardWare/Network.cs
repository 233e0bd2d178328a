/*
 * Lists network adapter MAC addresses and sends Wake-on-LAN magic packets over UDP. GetMac parses
 * a MAC string into six bytes. Both wake methods use it to build a 102-byte packet: six 0xFF bytes
 * followed by sixteen copies of the MAC. WakeUp sends the packet to the broadcast address of the
 * given IPv4 subnet, and WakeUpByHostname sends it to a named host and port.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
namespace RyHardWare
{
    public class Network
    {
        public static string GetMacs()
        {
            string str = "";
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in adapters)
            {
                // Each address is followed by "|", the last one included. Adapters without a
                // hardware address contribute an empty string.
                str = str + adapter.GetPhysicalAddress().ToString() + "|";
            }
            return str;
        }

        public static List<string> GetMacByNetworkInterface()
        {
            List<String> list = new List<String>();
            NetworkInterface[] adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in adapters)
            {
                list.Add(adapter.GetPhysicalAddress().ToString());
            }
            return list;
        }

        public static byte[] GetMac(string _mac)
        {
            try
            {
                // Accepts 12 hex digits read two at a time, or 17 characters with a separator
                // after each pair. In the 17-character form, pairs start at every third position,
                // so the separators are skipped: "00-1A-2B-3C-4D-5E" gives the bytes 0x00, 0x1A …
                // 0x5E. Any other length, bad hex or a null input gives null.
                if (_mac.Length == 12)
                {
                    byte[] bMac = new byte[6];
                    for (int i = 0; i < 6; i++)
                    {
                        bMac[i] = Byte.Parse(_mac.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                    }
                    return bMac;
                }
                else if (_mac.Length == 17)
                {
                    byte[] bMac = new byte[6];
                    for (int i = 0; i < 6; i++)
                    {
                        bMac[i] = Byte.Parse(_mac.Substring(i * 3, 2), System.Globalization.NumberStyles.HexNumber);
                    }
                    return bMac;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// 唤醒
        /// </summary>
        /// <param name="_ip">可以直接填改造的标准IP地址192.168.10.1(路由器IP)</param>
        /// <param name="_mac">机器MAC地址</param>
        /// <returns></returns>
        public static int WakeUp(string _ip, string _mac)
        {
            try
            {
                // Loopback is replaced by a fixed private address, so the packet goes to that
                // subnet's broadcast address.
                if (_ip == "127.0.0.1") _ip = "192.168.1.1";
                byte[] bMac = GetMac(_mac);
                if (bMac == null)
                {
                    return -2;
                }
                IPAddress ipAddress = IPAddress.Parse(_ip);
                using UdpClient udp = new UdpClient();
                // The packet goes to the subnet's broadcast address, which the socket must allow.
                udp.EnableBroadcast = true;

                byte[] bIP = ipAddress.GetAddressBytes();
                bIP[bIP.Length - 1] = 255;
                IPAddress B_IP = new IPAddress(bIP);

                // Connect only fixes the default target for UDP Send; nothing is exchanged with
                // the host. Port 7 is the destination.
                udp.Connect(B_IP, 7);
                byte[] bData = new byte[102];
                int iCount;
                for (int i = 0; i < 6; i++) bData[i] = 255;

                // The MAC copies fill offsets 6 to 101: copy i starts at i*6, so copy 16 ends at
                // byte 101.
                for (int i = 1; i <= 16; i++)
                {
                    for (int j = 0; j < 6; j++) bData[i * 6 + j] = bMac[j];
                }

                iCount = udp.Send(bData, bData.Length);
                // Returns 1 when all 102 bytes were sent and 0 on a short send. An unparsable MAC
                // gives -2, and any exception, such as an invalid IP string, gives -1.
                if (iCount != bData.Length)
                {
                    return 0;
                }
                return 1;
            }
            catch
            {
                return -1;
            }
        }

        public static int WakeUpByHostname(string _hostname, int port, string _mac)
        {
            try
            {
                byte[] bMac = GetMac(_mac);
                if (bMac == null)
                {
                    return -2;
                }
                using UdpClient udp = new UdpClient();
                // Unlike WakeUp, the host and port are used as given: no broadcast address is
                // derived and broadcast is not enabled on the socket.
                udp.Connect(_hostname, port);
                byte[] bData = new byte[102];
                int iCount;
                for (int i = 0; i < 6; i++) bData[i] = 255;

                for (int i = 1; i <= 16; i++)
                {
                    for (int j = 0; j < 6; j++) bData[i * 6 + j] = bMac[j];
                }

                iCount = udp.Send(bData, bData.Length);
                if (iCount != bData.Length)
                {
                    return 0;
                }
                return 1;
            }
            catch
            {
                return -1;
            }
        }
    }
}
