/*
 * Public fields of a serializable notice message built on BaseProtocol.
 */
using System;

[Serializable]
public class pNotice : BaseProtocol {

	public string[] Image;
	public string[] Link;
	public string Notice;

}
