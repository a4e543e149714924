/*
 * An unset field of this type reads Connecting, the zero value.
 */
namespace NativeWebSocket {
	public enum WebSocketState {
		Connecting,
		Open,
		Closing,
		Closed
	}
}
