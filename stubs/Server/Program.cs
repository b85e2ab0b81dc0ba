// Stands in for the game's time server (GET / -> Unix seconds) and game server (POST /notice -> notice.json, GET /notice.png).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

public static class StandInServer
{
	static HttpListener listener;

	// Starts listening on 127.0.0.1:port on a background thread; returns the base URL.
	public static string Start(int port)
	{
		string url = "http://127.0.0.1:" + port + "/";
		var l = new HttpListener();
		l.Prefixes.Add(url);
		l.Start();
		listener = l;
		new Thread(() => Serve(l, url)) { IsBackground = true }.Start();
		return url;
	}

	public static void Stop()
	{
		if (listener != null)
			listener.Close();
		listener = null;
	}

	static void Serve(HttpListener l, string url)
	{
		while (l.IsListening)
		{
			HttpListenerContext c;
			try { c = l.GetContext(); }
			catch (Exception) { return; }
			try { Answer(c, url); }
			catch (Exception e) { Console.Error.WriteLine(e.Message); }
		}
	}

	static void Answer(HttpListenerContext c, string url)
	{
		string route = c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath;
		string type = "text/plain";
		byte[] body;
		if (route == "GET /")
			body = Encoding.UTF8.GetBytes(DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
		else if (route == "POST /notice")
		{
			body = Encoding.UTF8.GetBytes(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "notice.json")).Replace("{server}", url));
			type = "application/json";
		}
		else if (route == "GET /notice.png")
		{
			body = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "notice.png"));
			type = "image/png";
		}
		else
		{
			c.Response.StatusCode = 404;
			body = Encoding.UTF8.GetBytes("not found");
		}
		c.Response.ContentType = type;
		c.Response.ContentLength64 = body.Length;
		c.Response.OutputStream.Write(body, 0, body.Length);
		c.Response.Close();
	}
}

static class Program
{
	static void Main(string[] args)
	{
		Console.WriteLine("listening on " + StandInServer.Start(int.Parse(args[0])));
		Thread.Sleep(Timeout.Infinite);
	}
}
