/*
 * Pings one host once and turns the reply into display text: a block of reply details on success,
 * or a short timeout or failure line. Any exception thrown by Send is caught and becomes the
 * failure text, and the Ping object is disposed on every path.
 */
using System;
using System.Text;

namespace BLL
{
    public class CmdOrder
    {
        public string GetPing(string host)
        {
            System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping();
            System.Net.NetworkInformation.PingReply pingResult;
            // A host that can't be resolved, or an empty one, throws; it gets the failure message.
            try
            {
                pingResult = ping.Send(host);
            }
            catch (Exception)
            {
                return "请求失败" + Environment.NewLine;
            }
            finally
            {
                ping.Dispose();
            }
            StringBuilder pingStringBld = new StringBuilder();
            // Only a successful reply has its address, round-trip time and options read. Options
            // may be null, and then TTL and don't-fragment print as blank values.
            if (pingResult.Status == System.Net.NetworkInformation.IPStatus.Success)
            {
                pingStringBld.AppendLine(string.Format(
                    "Address: {0} ", pingResult.Address));
                pingStringBld.AppendLine(string.Format(
                    "RoundTrip time: {0} ", pingResult.RoundtripTime));
                pingStringBld.AppendLine(string.Format(
                    "Time to live: {0} ", pingResult.Options?.Ttl));
                pingStringBld.AppendLine(string.Format(
                    "Don't fragment: {0} ", pingResult.Options?.DontFragment));
                pingStringBld.AppendLine(string.Format(
                    "Buffer size: {0} ", pingResult.Buffer.Length));
                pingStringBld.AppendLine("");
                pingStringBld.AppendLine("可以ping通，上面是详情。");
            }
            else if (pingResult.Status == System.Net.NetworkInformation.IPStatus.TimedOut)
            {
                pingStringBld.AppendLine("请求超时");
            }
            else
            {
                // Any status other than success or timeout gets the same text as a thrown
                // exception, so a caller can't tell the two apart.
                pingStringBld.AppendLine("请求失败");
            }
            return pingStringBld.ToString();
        }
    }
}
