/*
 * Socket contract: open, message, error and close events plus the current state.
 */
namespace NativeWebSocket {
	public interface IWebSocket {
		event WebSocketOpenEventHandler OnOpen;

		event WebSocketMessageEventHandler OnMessage;

		event WebSocketErrorEventHandler OnError;

		event WebSocketCloseEventHandler OnClose;

		WebSocketState State { get; }
	}
}
