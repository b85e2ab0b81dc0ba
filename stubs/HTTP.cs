// Stands in for UnityHTTP's HTTP.Request: real HTTP through HttpClient, callback delivered on the game loop.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
	public class Response
	{
		public int status { get; internal set; }
		public string Text { get; internal set; }
	}

	public class Request
	{
		readonly string method;
		readonly string uri;
		readonly byte[] bytes;

		public Response response { get; private set; }
		public Exception exception { get; private set; }
		public bool isDone { get; private set; }

		public Request(string method, string uri) : this(method, uri, null)
		{
		}

		public Request(string method, string uri, byte[] bytes)
		{
			this.method = method;
			this.uri = uri;
			this.bytes = bytes;
		}

		public Request Send(Action<Request> callback)
		{
			Player.Track(Run(callback));
			return this;
		}

		async Task Run(Action<Request> callback)
		{
			Response res = null;
			Exception ex = null;
			try
			{
				var msg = new HttpRequestMessage(new HttpMethod(method), uri);
				if (bytes != null)
				{
					msg.Content = new ByteArrayContent(bytes);
					msg.Content.Headers.ContentType = new MediaTypeHeaderValue("application/json");
				}
				using (HttpResponseMessage r = await WWW.Client.SendAsync(msg))
					res = new Response { status = (int)r.StatusCode, Text = await r.Content.ReadAsStringAsync() };
			}
			catch (Exception e)
			{
				ex = e;
			}
			Player.Invoke(() =>
			{
				response = res;
				exception = ex;
				isDone = true;
				if (callback != null)
					callback(this);
			});
		}
	}
}
