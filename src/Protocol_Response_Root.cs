using UnityEngine;



public class Protocol_Response_Root
{
	/** 응답 코드. */
	public DefineType.ResponseCode rCode;

	/** 메세지 데이터. */
	public string JSONProtocol;

	/// <summary>
	/// Alongside the response code and message JSON, carries any error text.
	/// </summary>
	public string Error;
}
