/*
 * Keeps the game's TCP link to Globe.SocketIp on port 20019. A background thread connects and
 * reads, then splits the byte stream into whole JSON objects. Those objects go into a static
 * queue, and LateUpdate hands one per frame to Globe.jsonMessage and Globe.ServerMessage. Update
 * watches the connection; after a drop it brings the MainMenu scene back and retries every second.
 * A SOCKET_RESET event closes the socket and marks the drop as user-initiated, so the
 * internet-lost callback is skipped.
 */
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading;
using UnityEngine;
using System.Net.Sockets;
using GaldaTor.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class SocketController : MonoBehaviour {
    private Thread           clientReceiveThread;
    private NetworkStream    stream;
    public  static string    ActiveGame;
    private bool shouldRun = true;
    private bool isConnected = false;
    /// <summary>
    /// Frame state persists across reads because one JSON object may be split over several chunks;
    /// only the reader thread touches it.
    /// </summary>
    private readonly StringBuilder frame = new StringBuilder();
    private int frameDepth = 0;
    private bool frameInString = false;
    private bool frameEscape = false;
    private const float ReconnectInterval = 1f;
    private float reconnectCountdown = 0f;
    private bool reconnecting = false;
    /// <summary>
    /// Scene fallback and reconnect logging only apply after a first successful connection, while
    /// connection attempts run regardless.
    /// </summary>
    private bool hasBeenConnected = false;
    /// <summary>
    /// Set by ResetSocket and consumed on the next detected drop, so an intentional reset does not
    /// raise OnInternetLost.
    /// </summary>
    private bool userLogout = false;
    private void OnEnable()
    {
        EventDispatcher.Instance.Subscribe("SOCKET_RESET",ResetSocket);
    }
    private void OnDisable()
    {
        EventDispatcher.Instance.Unsubscribe("SOCKET_RESET",ResetSocket);
    }
    void Start() {
        ConnectToTcpServer();
    }
    private void OnDestroy()
    {
        // Clearing shouldRun first lets the reader loop exit on its next pass once the stream is
        // closed.
        shouldRun = false;
        CloseConnection();
    }

    /// <summary> 	
    /// Setup socket connection. 	
    /// </summary> 	
    private void ConnectToTcpServer() {
        // Update calls this every second while disconnected, so this guard means a new reader
        // starts only after the previous thread has finished.
        if (clientReceiveThread != null && clientReceiveThread.IsAlive) return;
        try {
            shouldRun = true;
            clientReceiveThread = new Thread(ListenForData);
            clientReceiveThread.IsBackground = true;
            clientReceiveThread.Start();
        }
        catch (Exception e) {
            Debug.Log("On client connect exception " + e);
        }
    }
    /// <summary> 	
    /// Runs in background clientReceiveThread; Listens for incomming data. 	
    /// </summary>     
    private void ListenForData() {
        try {
            // The TcpClient constructor connects synchronously, which is why it runs on the reader
            // thread instead of blocking the main thread; a failed connect falls into the catch
            // and then the finally.
            Globe.socketConnection = new TcpClient(Globe.SocketIp, 20019);
            stream = Globe.socketConnection.GetStream();
            // Resetting the framing state stops a half-received object from a previous connection
            // from merging with the new stream.
            frame.Length = 0;
            frameDepth = 0;
            frameInString = false;
            frameEscape = false;
            byte[] buf = new byte[2048];
            while (shouldRun) {
                // Polling DataAvailable, rather than a blocking Read, lets the loop check liveness
                // and shouldRun between reads, sleeping 10 ms when idle.
                if (stream.DataAvailable) {
                    int n = stream.Read(buf, 0, buf.Length);
                    if (n > 0) {
                        FrameMessages(Encoding.ASCII.GetString(buf, 0, n));
                        isConnected = true;
                    }
                } else {
                    // Only when no data is pending does the code probe the socket, so an orderly
                    // server close ends the loop.
                    if (!IsSocketAlive(Globe.socketConnection)) {
                        Debug.Log("Disconnected");
                        shouldRun = false;
                        break;
                    }
                    Thread.Sleep(10);
                }
            }
        }
        catch (Exception socketException) {
            Debug.Log("Listen error: " + socketException.Message);
        }
        finally {
            Debug.Log("finally  ");
            // Runs after a normal exit and after an exception alike, so the socket is always
            // released before the thread ends.
            CloseConnection();
        }
    }
    // The server may coalesce several drops into one TCP segment, and may
    // split one JSON object across segments. Re-frame the incoming bytes
    // ourselves: track string/escape state so braces inside JSON string
    // values don't unbalance the depth counter, and emit one queued message
    // per completed top-level object.
    private void FrameMessages(string chunk)
    {
        foreach (char c in chunk)
        {
            // Characters between objects, such as newline separators, are dropped while no object
            // is open. Trace: the chunk {"msg":"a"}\n{"msg": emits the first object, skips the
            // newline, and leaves the second in frame at depth 1 until a later chunk closes it.
            if (frameDepth == 0 && c != '{') continue;
            frame.Append(c);
            if (frameInString)
            {
                if      (frameEscape) frameEscape = false;
                else if (c == '\\')   frameEscape = true;
                else if (c == '"')    frameInString = false;
            }
            else if (c == '"')    frameInString = true;
            else if (c == '{')    frameDepth++;
            else if (c == '}')
            {
                if (--frameDepth == 0)
                {
                    string msg = frame.ToString();
                    frame.Length = 0;
                    Debug.Log("Server Msg : " + msg);
                    // Enqueued from the reader thread; the ConcurrentQueue is the only structure
                    // both threads touch.
                    inbox.Enqueue(msg);
                }
            }
        }
    }
    // Static keeps the queue alive across the MainMenu -> Lobby scene swap:
    // any login/SpecialMessage that lands during the swap stays queued until
    // the new scene's LateUpdate drains it. All Globe.* mutations stay on
    // the main thread — only the queue itself crosses threads.
    private static readonly ConcurrentQueue<string> inbox = new ConcurrentQueue<string>();
    // Drain at most ONE frame per LateUpdate.
    private void LateUpdate()
    {
        // Globe.jsonMessage holds a single string, so assigning a second message in the same frame
        // would replace the first before other scripts read it.
        if (inbox.TryDequeue(out string msg))
        {
            Globe.jsonMessage   = msg;
            Globe.ServerMessage = msg;
        }
    }
    private void CloseConnection() {
        try {
            // Closing the stream before the client makes a reader blocked in that stream fail and
            // leave its loop.
            if (stream != null) stream.Close();
            if (Globe.socketConnection != null) Globe.socketConnection.Close();
        }
        catch (Exception e) {
            Debug.Log("Error closing connection: " + e);
        }
    }

    public void ResetSocket() {
        // Must be set before the socket closes, because Update may detect the drop on the very
        // next frame.
        userLogout = true;
        StartCoroutine(ResetSocketCoroutine());
    }
    private IEnumerator ResetSocketCoroutine() {
        Debug.Log("stream.DataAvailable " + (stream != null && stream.CanRead && stream.DataAvailable));
        // Closing the client makes the reader's liveness check or Read fail, which ends its
        // thread. Update then refuses to start a new reader until WaitWhile sees the old one gone.
        Globe.socketConnection?.Close();
        Globe.socketConnection?.Dispose();
        Thread reader = clientReceiveThread;
        if (reader != null)
            yield return new WaitWhile(() => reader.IsAlive);
        yield return new WaitForSeconds(3f);
    }
    private void Update()
    {
        // TcpClient.Connected reflects the last socket operation, so a dead link is seen here only
        // after the reader has closed the client.
        if (Globe.socketConnection != null && Globe.socketConnection.Connected)
        {
            hasBeenConnected = true;
            if (reconnecting)
            {
                reconnecting = false;
                userLogout = false;
                Debug.Log("Socket reconnected.");
            }
            return;
        }

        // The reconnecting flag makes this block run once per drop; it clears when Connected
        // becomes true again.
        if (!reconnecting && hasBeenConnected)
        {
            reconnecting = true;
            reconnectCountdown = 0f;
            isConnected = false;
            Debug.Log("Conection Closed Update ");
            if (ActiveGame != "MainMenu")
            {
                Scene mainMenuScene = SceneManager.GetSceneByName("MainMenu");
                // The MainMenu scene is loaded additively only when it is not already present, and
                // the game scene is unloaded only if it is still loaded.
                if (!mainMenuScene.IsValid())
                {
                    if (SceneManager.GetSceneByName(ActiveGame).isLoaded)
                        MainController.Instance.UnloadSceneAsync(ActiveGame);
                    MainController.Instance.LoadScene("MainMenu", LoadSceneMode.Additive);
                    if (!userLogout) InternetChecker.Instance.OnInternetLost?.Invoke();
                }
            }
            userLogout = false;
        }

        // With the countdown reset to 0 on a drop, the first attempt happens on the same frame.
        // After that, attempts come every ReconnectInterval of unscaled time, for example about
        // every 60 frames at 60 fps, and each attempt is ignored while a reader is alive.
        reconnectCountdown -= Time.unscaledDeltaTime;
        if (reconnectCountdown > 0f) return;
        reconnectCountdown = ReconnectInterval;
        ConnectToTcpServer();
    }

    /// <summary>
    /// Poll with SelectRead returns true when data is waiting or the peer has closed. A one-byte
    /// Peek that returns 0 separates an orderly close from pending data without consuming any
    /// bytes. Any exception is treated as dead.
    /// </summary>
    public bool IsSocketAlive(TcpClient tcpClient) {
        try {
            if (tcpClient == null || tcpClient.Client == null) {
                return false;
            }
            if (!tcpClient.Client.Connected) {
                return false;
            }
            if (tcpClient.Client.Poll(0, SelectMode.SelectRead)) {
                byte[] buff = new byte[1];
                if (tcpClient.Client.Receive(buff, SocketFlags.Peek) == 0) {
                    return false;
                }
            }
            return true;
        }
        catch {
            return false;
        }
    }
}
