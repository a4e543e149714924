/*
 * Handlers for an opened socket take no arguments, return nothing.
 */
namespace NativeWebSocket {
	public delegate void WebSocketOpenEventHandler();
}
