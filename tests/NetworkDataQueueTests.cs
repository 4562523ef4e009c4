/*
 * Checks that NetworkDataQueue keeps queued requests across an engine Restart and returns them
 * first in, first out: Get reads the head without removing it, Next drops it, Exsist searches what
 * remains, and Get returns null once the queue is empty.
 */
using Xunit;

public class NetworkDataQueueTests : EngineTest
{
	[Fact]
	public void RequestsComeBackInOrderAfterARestart ()
	{
		NetworkDataQueue.Instance.Put (new NetworkData { ProtocolName = "Protocol_Login", JSONString = "{\"a\":1}" });
		NetworkDataQueue.Instance.Put (new NetworkData { ProtocolName = "Protocol_UpdateRank", JSONString = "{\"b\":2}" });

		Restart ();

		NetworkDataQueue queue = NetworkDataQueue.Instance;
		Assert.True (queue.Exsist ("Protocol_UpdateRank"));
		Assert.Equal ("Protocol_Login", queue.Get ().ProtocolName);
		queue.Next ();
		Assert.False (queue.Exsist ("Protocol_Login"));
		Assert.Equal ("{\"b\":2}", queue.Get ().JSONString);
		queue.Next ();
		Assert.Null (queue.Get ());
		Assert.False (queue.Exsist ("Protocol_UpdateRank"));
	}
}
