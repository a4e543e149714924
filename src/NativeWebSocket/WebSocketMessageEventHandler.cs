/*
 * Handlers for socket messages receive each payload as raw bytes.
 */
namespace NativeWebSocket {
	public delegate void WebSocketMessageEventHandler(byte[] data);
}
