/*
 * Posts protocol objects to the game server as JSON and passes the finished request to the
 * caller's callback. Subclasses call one of the two protected Send overloads, which differ only in
 * whether AppData.ServerURL builds the address from a path alone or from a server name plus a
 * path.
 */
using System;
using UnityEngine;

public class BaseController {

	public delegate void OnProtocolResponseHandler(BaseProtocol response);
	public delegate void OnObjectResponseHandler(System.Object response);

    protected static void Send(string url, BaseProtocol param, Action<HTTP.Request> callback) {
        
        // A null param sends the POST with no body; otherwise JsonUtility writes the object's
        // public serializable fields, such as Valid, Version and Tick, as UTF-8 JSON.
        if(param != null) {
            string json = JsonUtility.ToJson(param);
            HTTP.Request request = new HTTP.Request("POST", AppData.ServerURL(url), System.Text.Encoding.UTF8.GetBytes(json));
            request.Send(callback);
        }else {
            HTTP.Request request = new HTTP.Request("POST", AppData.ServerURL(url));
            request.Send(callback);
        }

    }

    protected static void Send(string server, string url, BaseProtocol param, Action<HTTP.Request> callback) {
        
        if(param != null) {
            string json = JsonUtility.ToJson(param);
            HTTP.Request request = new HTTP.Request("POST", AppData.ServerURL(server, url), System.Text.Encoding.UTF8.GetBytes(json));
            request.Send(callback);
        }else {
            HTTP.Request request = new HTTP.Request("POST", AppData.ServerURL(server, url));
            request.Send(callback);
        }

    }
}
