/*
 * Opens a second, on-demand TCP connection to Globe.SocketIp on port 24000 for the bet-history
 * service. StartServer starts a background thread that connects, reads without stopping, and
 * splits the stream into whole JSON objects. Each object is written into
 * Spin95TimerHistoryReceiver.jsonMessage for that class's Update to pick up. SendMsg writes
 * newline-terminated ASCII requests on the same client. ConnectionStop closes the link and waits
 * for the reader thread to end.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

public class Spin95SocketControllerHistory : MonoBehaviour
{
    private Thread                 clientReceiveHistoryThread;
    public TcpClient               socketConnection;


    #region private members 	
    private NetworkStream stream; 	
    #endregion 	

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one this property returns.
    /// </summary>
    public static Spin95SocketControllerHistory instance { get; set; }
    private void Awake()
    {
        instance = this;
    }
    public void StartServer()
    {
        ConnectToTcpServerHistory();
    }
    private void ConnectToTcpServerHistory()
    {
        try
        {
            // Each call starts a fresh thread and TcpClient; nothing here stops an earlier reader
            // when a new one starts.
            clientReceiveHistoryThread = new Thread(ListenForDataHistory);
            clientReceiveHistoryThread.IsBackground = true;
            clientReceiveHistoryThread.Start();
        }
        catch (Exception e)
        {
            Debug.Log("On client connect exception " + e);
        }
    }
    /// <summary> 	
    /// Runs in background clientReceiveHistoryThread; Listens for incomming data. 	
    /// </summary>     
    private void ListenForDataHistory()
    {
     
        try
        {
            // Connects synchronously on the reader thread; until this completes socketConnection
            // is null and SendMsg returns without sending.
            socketConnection = new TcpClient(Globe.SocketIp, 24000);
            Byte[] bytes = new Byte[1024];
            var frame = new StringBuilder();   // a reply may span reads, or two may share one
            int depth = 0;
            bool inString = false, escape = false;

            while (true)
            {
                // Get a stream object for reading 				
                if (clientReceiveHistoryThread != null)
                {
                    // The stream is also stored in the field so that ConnectionStop, running on
                    // the main thread, can close it under a blocked Read.
                    using (NetworkStream stream = this.stream = socketConnection.GetStream())
                    {
                        int length;
                        // Read incomming stream into byte arrary. 						
                        while ((length = stream.Read(bytes, 0, bytes.Length)) != 0)
                        {
                            var incommingData = new byte[length];
                            System.Array.Copy(bytes, 0, incommingData, 0, length);
                            // Convert byte array to string message. 						
                            string serverMessage = Encoding.ASCII.GetString(incommingData);
                            Debug.Log(serverMessage);
                            // The escape flag is checked before inString, so the character after a
                            // backslash is taken as plain text. Trace through "a\"b": the
                            // backslash sets escape, the quote only clears escape, and the final
                            // quote ends the string.
                            foreach (char c in serverMessage)   // hand on each whole top-level object
                            {
                                if (depth == 0 && c != '{') continue;
                                frame.Append(c);
                                if (escape) escape = false;
                                else if (inString) { escape = c == '\\'; inString = c != '"'; }
                                else if (c == '"') inString = true;
                                else if (c == '{') depth++;
                                else if (c == '}' && --depth == 0)
                                {
                                    // Handed over through a static string rather than a queue, so
                                    // an object that completes before Update consumes this one
                                    // replaces it.
                                    Spin95TimerHistoryReceiver.jsonMessage = frame.ToString();
                                    frame.Length = 0;
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)   // ConnectionStop closes the stream under Read (IOException), which would end the process
        {
            Debug.Log("Socket exception: " + e);
           
        }
    }

    public void ConnectionStop()
    {
        // Order matters: closing the stream and client first makes the blocked Read throw and ends
        // the thread, and Join then blocks the caller until that thread has exited.
        stream?.Close(); 	
        socketConnection?.Close();
        socketConnection?.Dispose();
        clientReceiveHistoryThread?.Join();

    }
   


    /// <summary> 	
    /// Send message to server using socket connection. 	
    /// </summary> 	
    public void SendMsg(string JsonValue)
    {
        
        Debug.Log("Send to Server :" + JsonValue);
       
        if (socketConnection == null)
        {
            return;
        }
        try
        {
            // Get a stream object for writing. 			
            NetworkStream stream = socketConnection.GetStream();
            if (stream.CanWrite)
            {
    
                // Convert string message to byte array.                 
                byte[] clientMessageAsByteArray = Encoding.ASCII.GetBytes(JsonValue + "\n");
                // Write byte array to socketConnection stream.                 
                stream.Write(clientMessageAsByteArray, 0, clientMessageAsByteArray.Length);
                Debug.Log("Client sent his message - should be received by server");
            }
        }
        catch (Exception socketException) when (socketException is SocketException || socketException is System.IO.IOException || socketException is InvalidOperationException)
        {
            Debug.Log("Socket exception: " + socketException);

        }
    }

}
