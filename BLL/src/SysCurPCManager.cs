/*
 * Gathers this machine's identity into a SysPC: its name, the first IPv4 address its host name
 * resolves to, the first non-empty MAC address of a non-loopback adapter, and the two registration
 * codes read back from the registry under SysRegInfo.RegKey.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Models;
using Common;

namespace BLL
{
    public class SysCurPCManager
    {
        /// <summary>
        /// This machine's name, IPv4 address and MAC, and the codes that WriteRegCC stored.
        /// </summary>
        public SysPC GetPCInfo()
        {
            SysPC pc = new SysPC();
            pc.pcName = Environment.MachineName;
            foreach (IPAddress ip in Dns.GetHostAddresses(Dns.GetHostName()))
            {
                // IPv6 entries are skipped and only the first IPv4 address is kept; pcIP stays
                // unset when there is none.
                if (ip.AddressFamily == AddressFamily.InterNetwork) { pc.pcIP = ip.ToString(); break; }
            }
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                pc.pcMac = ni.GetPhysicalAddress().ToString();
                // An adapter with no hardware address gives "", so the search goes on to the next
                // adapter.
                if (pc.pcMac != "") break;
            }
            pc.pcStrZcm = new OpertionRegedit().GetRegistry(SysRegInfo.RegKey + ",pcStrZcm");
            pc.pcNumZcm = new OpertionRegedit().GetRegistry(SysRegInfo.RegKey + ",pcNumZcm");
            return pc;
        }
    }
}
