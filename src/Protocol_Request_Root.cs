using UnityEngine;

/** 프로토콜 루트 클래스 */
public class Protocol_Request_Root  {
	/// <summary>
	/// Envelope for a request: protocol kind and its JSON body.
	/// </summary>
	public DefineType.Protocol ProtocolType;
	public string JSONProtocol;
}
