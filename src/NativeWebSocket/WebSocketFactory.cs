/*
 * Lets code switch to a background thread with await, and builds WebSocket connections from a URL.
 */
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace NativeWebSocket
{
    public class WaitForBackgroundThread
    {
        public ConfiguredTaskAwaitable.ConfiguredTaskAwaiter GetAwaiter()
        {
            // ConfigureAwait(false) keeps the continuation off the captured context, such as
            // Unity's main thread.
            return Task.Run(() => { }).ConfigureAwait(false).GetAwaiter();
        }
    }

    public static class WebSocketFactory
    {
        public static WebSocket CreateInstance(string url)
        {
			return new WebSocket(url, null);
        }
    }
}
