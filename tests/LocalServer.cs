/*
 * Serves one fixed byte body over HTTP on a loopback port found by briefly binding a TcpListener
 * to port 0, and records each request's path and query under a lock. A background task answers
 * requests while the listener is open. Dispose closes it, which makes GetContext throw and ends
 * the loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

/// <summary>An HTTP server on this machine that answers every request with the same bytes.</summary>
public sealed class LocalServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly List<string> Requests = new List<string>();
	public readonly string Url;

	public LocalServer(byte[] body)
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Url = "http://localhost:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		listener.Prefixes.Add(Url);
		listener.Start();
		Task.Run(() =>
		{
			while (listener.IsListening)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); } catch (Exception) { return; }
				lock (Requests) Requests.Add(context.Request.Url.PathAndQuery);
				context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		});
	}

	public void Dispose() { listener.Close(); }
}
