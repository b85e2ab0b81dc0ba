/*
 * Fields every request body carries; Tick records creation time in UTC ticks.
 */
using System;

[Serializable]
public class BaseProtocol {

	public bool Valid = false;
	public string Version = "Android_1.0.5";
	const string V = "1.0.5";
    public long Tick = DateTime.UtcNow.Ticks;

}
