/*
 * Handlers for socket errors receive the error as a text message.
 */
namespace NativeWebSocket {
	public delegate void WebSocketErrorEventHandler(string errorMsg);
}
