/*
 * Handles the WebGL network path through NativeWebSocket, using Globe.SocketIp as the WebSocket
 * URL. Each incoming message is decoded from UTF-8 and decrypted with Criptography, then written
 * straight into Globe.jsonMessage and Globe.ServerMessage, with no queue unlike the TCP path.
 * Update pumps the library's message queue so callbacks run on the main thread. A close reloads
 * the active scene, and ResetSocket reloads the whole page.
 */
using NativeWebSocket;
using System.Collections;
using UnityEngine;

public class WebSocketControllerForWEBGL : MonoBehaviour
{
    bool isNetwork = true;
    private bool isConnected = false;
    public static string LoadSceneName;


    async void Start()
    {
    
        Globe.webSocket = new WebSocket(Globe.SocketIp);
        Globe.webSocket.OnOpen += () =>
        {
            Debug.Log("Connection open!");
            isConnected = true;
        };
        Globe.webSocket.OnError += (e) =>
        {
            Debug.Log("Error! " + e);
        };
        Globe.webSocket.OnClose += (e) =>
        {
          
            // Any close, including one from OnApplicationQuit, reloads the current scene in Single
            // mode.
            MainController.Instance.LoadScene(SceneLoader.instance.GetActiveSceneName(), UnityEngine.SceneManagement.LoadSceneMode.Single);
            isConnected = false;

        };
        Globe.webSocket.OnMessage += (bytes) =>
        {
            Debug.Log( "OnMessage!" );
            Debug.Log( bytes);
            // getting the message as a string
            var message = System.Text.Encoding.UTF8.GetString(bytes);
            var decryptedMessage = Criptography.Decrypt(message);
            Debug.Log("OnMessage! " + message);
            Debug.Log("decryptedMessage! " + decryptedMessage);
            // A second message handled in the same frame overwrites this one before other scripts
            // read it.
            Globe.jsonMessage = decryptedMessage;
            Globe.ServerMessage = decryptedMessage;


        };

        // waiting for messages
        await Globe.webSocket.Connect();
    }

  


    void Update()
    {
        // DispatchMessageQueue delivers queued socket events to the handlers above on the main
        // thread.
        Globe.webSocket.DispatchMessageQueue();

    }

    async void SendWebSocketMessage()
    {
        if (Globe.webSocket.State == WebSocketState.Open)
        {
            // Sending bytes
            await Globe.webSocket.Send(new byte[] { 10, 20, 30 });

            // Sending plain text
            await Globe.webSocket.SendText("plain text message");
        }
    }

    private async void OnApplicationQuit()
    {
        // Closes the socket when the application quits.
        await Globe.webSocket.Close();
    }

    public void ResetSocket()
    {
        StartCoroutine(ResetSocketCoroutine());
    }
    private IEnumerator ResetSocketCoroutine()
    {
        Debug.Log("Connection Reconnect!" );

        // Runs the JavaScript in the hosting page to force a reload, which restarts the player;
        // the later Connect only matters if the page is still running after 3 seconds.
        Application.ExternalEval("document.location.reload(true)");
        yield return new WaitForSeconds(3f);
        Globe.webSocket.Connect();
    }





}
