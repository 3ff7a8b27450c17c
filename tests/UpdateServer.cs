/*
 * Starts a Python HTTP server for the update tests and stops it on Dispose. A free port is found
 * by binding a TcpListener to port 0 and closing it. That port, the folder and both versions are
 * passed to the script.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Common;

/// <summary>
/// Runs stubs/update_server.py on a free loopback port over the given folder.
/// </summary>
sealed class UpdateServer : IDisposable
{
    readonly Process process;
    public readonly string Url;

    public UpdateServer(string folder, string bigVer, string smallVer)
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        string script = Application.StartupPath + "/../stubs/update_server.py";
        process = Process.Start(new ProcessStartInfo("python3", $"\"{script}\" {port} \"{folder}\" {bigVer} {smallVer}") { UseShellExecute = false });
        // An empty reply means the server is not up yet. After 100 waits of 100 ms, the
        // constructor returns anyway.
        for (int i = 0; i < 100 && FileSystemOperation.GetTxtFromUri(Url + "Itexam/Ver/x", "GB2312") == ""; i++) Thread.Sleep(100);
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
    }
}
