using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public class SendServerMsg : MonoBehaviour {
    /// <summary> 	
    /// Send messages to the server. 	
    /// </summary> 	
    public static void SendMsg(string JsonValue) {
        Debug.Log("Send to Server :" + (JsonValue?.Length ?? 0) + " chars");

        if (Globe.socketConnection == null) {
            return;
        }
        try {
            // Get a stream object for writing. 			
            NetworkStream stream = Globe.socketConnection.GetStream();
            if (stream.CanWrite) {
                // Convert string message to byte array.                 
                byte[] clientMessageAsByteArray = Encoding.ASCII.GetBytes(JsonValue + "\n");
                // Write byte array to socketConnection stream.                 
                stream.Write(clientMessageAsByteArray, 0, clientMessageAsByteArray.Length);
                Debug.Log("Client sent his message - should be received by server");
            }
        }
        catch (Exception socketException) when (socketException is SocketException || socketException is IOException || socketException is InvalidOperationException) {
            Debug.Log("Socket exception: " + socketException);

        }
    }
}
