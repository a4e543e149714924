// Stand-in for the NativeWebSocket library's WebSocket class (not that library): a System.Net.WebSockets client whose
// events are queued on the network task and raised on the main thread by DispatchMessageQueue().
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Net = System.Net.WebSockets;

namespace NativeWebSocket
{
    public class WebSocket : IWebSocket
    {
        readonly Uri uri;
        readonly Dictionary<string, string> headers;
        readonly Queue<Action> queue = new Queue<Action>();
        readonly SemaphoreSlim sendLock = new SemaphoreSlim(1, 1);
        Net.ClientWebSocket socket;
        CancellationTokenSource cancel;

        public event WebSocketOpenEventHandler OnOpen;
        public event WebSocketMessageEventHandler OnMessage;
        public event WebSocketErrorEventHandler OnError;
        public event WebSocketCloseEventHandler OnClose;

        public WebSocket(string url) : this(url, null) { }

        public WebSocket(string url, Dictionary<string, string> headers)
        {
            uri = new Uri(url);
            this.headers = headers;
            if (uri.Scheme != "ws" && uri.Scheme != "wss") throw new ArgumentException("Unsupported protocol: " + uri.Scheme);
        }

        public WebSocketState State
        {
            get
            {
                var s = socket;
                if (s == null) return WebSocketState.Closed;
                switch (s.State)
                {
                    case Net.WebSocketState.None:
                    case Net.WebSocketState.Connecting: return WebSocketState.Connecting;
                    case Net.WebSocketState.Open: return WebSocketState.Open;
                    case Net.WebSocketState.CloseSent:
                    case Net.WebSocketState.CloseReceived: return WebSocketState.Closing;
                    default: return WebSocketState.Closed;
                }
            }
        }

        void Enqueue(Action a) { lock (queue) queue.Enqueue(a); }

        // Connects, then receives until the socket closes; the task ends when the connection is over.
        public async Task Connect()
        {
            try
            {
                cancel?.Cancel();
                cancel = new CancellationTokenSource();
                socket = new Net.ClientWebSocket();
                if (headers != null)
                    foreach (var h in headers) socket.Options.SetRequestHeader(h.Key, h.Value);
                await socket.ConnectAsync(uri, cancel.Token).ConfigureAwait(false);
                // Unlike NativeWebSocket, which raises OnOpen, OnError and OnClose directly and
                // queues only messages, this stub queues all four events. So an open, error or
                // close is not seen until DispatchMessageQueue runs, and it arrives in order with
                // the messages.
                Enqueue(() => OnOpen?.Invoke());
                await Receive(socket, cancel.Token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Enqueue(() => OnError?.Invoke(e.Message));
                Enqueue(() => OnClose?.Invoke(WebSocketCloseCode.Abnormal));
            }
            finally
            {
                socket?.Dispose();
            }
        }

        async Task Receive(Net.ClientWebSocket ws, CancellationToken token)
        {
            var buffer = new byte[8192];
            var closeCode = WebSocketCloseCode.Abnormal;
            try
            {
                while (ws.State == Net.WebSocketState.Open)
                {
                    using var message = new MemoryStream();
                    Net.WebSocketReceiveResult r;
                    do
                    {
                        r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), token).ConfigureAwait(false);
                        message.Write(buffer, 0, r.Count);
                    } while (!r.EndOfMessage && r.MessageType != Net.WebSocketMessageType.Close);

                    if (r.MessageType == Net.WebSocketMessageType.Close)
                    {
                        closeCode = r.CloseStatus.HasValue ? (WebSocketCloseCode)(int)r.CloseStatus.Value : WebSocketCloseCode.NoStatus;
                        if (ws.State == Net.WebSocketState.CloseReceived)
                            await ws.CloseOutputAsync(Net.WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).ConfigureAwait(false);
                        break;
                    }
                    var data = message.ToArray();
                    Enqueue(() => OnMessage?.Invoke(data));
                }
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
                Enqueue(() => OnError?.Invoke(e.Message));
            }
            catch (OperationCanceledException) { closeCode = WebSocketCloseCode.Normal; }
            if (ws.CloseStatus.HasValue && closeCode == WebSocketCloseCode.Abnormal) closeCode = (WebSocketCloseCode)(int)ws.CloseStatus.Value;
            var code = closeCode;
            Enqueue(() => OnClose?.Invoke(code));
        }

        public Task Send(byte[] bytes) { return SendFrame(bytes, Net.WebSocketMessageType.Binary); }
        public Task SendText(string message) { return SendFrame(Encoding.UTF8.GetBytes(message ?? ""), Net.WebSocketMessageType.Text); }

        async Task SendFrame(byte[] bytes, Net.WebSocketMessageType type)
        {
            var ws = socket;
            if (ws == null || ws.State != Net.WebSocketState.Open) return;
            await sendLock.WaitAsync().ConfigureAwait(false);
            try { await ws.SendAsync(new ArraySegment<byte>(bytes), type, true, CancellationToken.None).ConfigureAwait(false); }
            catch (Exception e) { Enqueue(() => OnError?.Invoke(e.Message)); }
            finally { sendLock.Release(); }
        }

        public async Task Close()
        {
            var ws = socket;
            if (ws == null) return;
            try
            {
                // Sends the close frame; the receive loop then reads the server's reply and raises OnClose.
                if (ws.State == Net.WebSocketState.Open)
                    await ws.CloseOutputAsync(Net.WebSocketCloseStatus.NormalClosure, "", CancellationToken.None).ConfigureAwait(false);
            }
            catch (Exception) { cancel?.Cancel(); }
        }


        // Raises the queued open / message / error / close events on the calling (main) thread, in arrival order.
        public void DispatchMessageQueue()
        {
            while (true)
            {
                Action a;
                lock (queue) { if (queue.Count == 0) return; a = queue.Dequeue(); }
                a();
            }
        }
    }
}
