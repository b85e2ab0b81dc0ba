// Stands in for UnityEngine.WWW: a real HTTP GET through a shared HttpClient; the game loop sees isDone.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		internal static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		byte[] body = new byte[0];
		volatile bool done;

		public WWW(string url)
		{
			Player.Track(Fetch(url));
		}

		async Task Fetch(string url)
		{
			try
			{
				using (HttpResponseMessage res = await Client.GetAsync(url))
				{
					byte[] b = await res.Content.ReadAsByteArrayAsync();
					if (res.IsSuccessStatusCode) body = b;
					else error = ((int)res.StatusCode).ToString();
				}
			}
			catch (Exception e)
			{
				// A failed request is done with an empty body.
				error = e.Message;
			}
			done = true;
		}

		public bool isDone { get { return done; } }
		public string error { get; private set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(body); } }

		// A PNG gives a texture of its IHDR size, anything else an 8x8 one.
		public Texture2D texture
		{
			get
			{
				if (body.Length >= 24 && body[0] == 0x89 && body[1] == 'P' && body[2] == 'N' && body[3] == 'G')
					return new Texture2D(BigEndian(16), BigEndian(20));
				return new Texture2D(8, 8);
			}
		}

		int BigEndian(int i)
		{
			return body[i] << 24 | body[i + 1] << 16 | body[i + 2] << 8 | body[i + 3];
		}

		public void Dispose()
		{
		}
	}
}
