using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Connection indicator: shows the connected sprite while
/// Globe.socketConnection is connected and the disconnected sprite otherwise.
/// Polls the socket instead of listening for network events.
/// </summary>
[RequireComponent(typeof(Image))]
public class ConnectionIndicator : MonoBehaviour
{
    [Header("Frame 1 / Frame 2 of the AS3 connect clip")]
    [SerializeField] Sprite connectedSprite;
    [SerializeField] Sprite disconnectedSprite;

    [Tooltip("How often to re-check the socket, in seconds.")]
    [SerializeField] float pollSeconds = 0.5f;

    Image img;
    float timer;
    bool? lastState;

    void Awake()
    {
        img = GetComponent<Image>();
    }

    void OnEnable()
    {
        lastState = null;   // force one full apply per enable
        timer = 0f;
        Apply(IsConnected());
    }

    void Update()
    {
        timer -= Time.unscaledDeltaTime;
        if (timer > 0f) return;
        timer = pollSeconds;

        Apply(IsConnected());
    }

    static bool IsConnected()
    {
        System.Net.Sockets.TcpClient socket = Globe.socketConnection;
        if (socket == null) return false;
        try   { return socket.Connected; }
        catch { return false; }              // a torn-down TcpClient may throw
    }

    void Apply(bool connected)
    {
        if (lastState.HasValue && lastState.Value == connected) return;
        lastState = connected;

        if (img == null) img = GetComponent<Image>();
        Sprite sprite = connected ? connectedSprite : disconnectedSprite;
        if (img != null && sprite != null)
            img.sprite = sprite;
    }
}
