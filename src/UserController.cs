using System;
using UnityEngine;

public class UserController : BaseController
{
	/// <summary>
	/// Game-server address; the host may point it elsewhere.
	/// </summary>
	public static string Server = AppData.SERVER_URL;

	public static void Notice(pNotice param, Action<pNotice> callback)
	{
		Send(Server, "notice", param, (HTTP.Request request) => {
			// A failed request answers an empty notice, whose Valid is false.
			if (request.exception == null && request.response != null && request.response.status == 200)
				callback(JsonUtility.FromJson<pNotice>(request.response.Text));
			else
				callback(new pNotice());
		});
	}
}
