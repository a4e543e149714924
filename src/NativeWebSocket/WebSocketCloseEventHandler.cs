/*
 * Handlers for a closed socket receive the close code as an enum.
 */
namespace NativeWebSocket {
	public delegate void WebSocketCloseEventHandler(WebSocketCloseCode closeCode);
}
