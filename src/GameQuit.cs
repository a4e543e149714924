/*
 * Opens a quit panel on the back key and logs out before quitting. Update polls Escape every
 * frame. QiutPannelOpen places the panel at StartPlace, shows it, and starts a DOTween sequence
 * that moves target through pathPoints. Game_Quit sends a logout_me message with the session key,
 * device and software, then quits.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class GameQuit : MonoBehaviour
{
    public GameObject QuitPannel;
    TextMeshProUGUI DisplayMsg;
    public Transform StartPlace;

    public Transform target;
    public Transform[] pathPoints;
    public float duration;
    public float stopDuration;

    // Start is called before the first frame update
    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {


        // Under the legacy Input system, the Android back button also reports KeyCode.Escape.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Debug.Log("Back button pressed");
            QiutPannelOpen();
        }
    }

    void QiutPannelOpen()
    {
        // Resetting to StartPlace on each press means the panel always starts from the same spot.
        QuitPannel.transform.position = StartPlace.transform.position;
        QuitPannel.SetActive(true);
        MoveWithPauses();




    }

    public void Game_Quit()
    {

        // The logout message is sent before Application.Quit, which is ignored in the Editor.
        SendServerMsg.SendMsg("{\"msg\":\"logout_me\",\"session_key\":\"" + Globe.SessionKey + "\",\"CONNECTIVITY_DEVICE\":\"" + Receiver.connectDevice + "\", \"soft\":\"" + Receiver.Software + "\"}");
        Application.Quit();
    }

    void MoveWithPauses()
    {
        if (pathPoints.Length < 2)
        {
            Debug.LogWarning("Add at least two path points!");
            return;
        }

        Sequence seq = DOTween.Sequence();

        // Each move, the first from where the target stands, gets an equal share of the time: for
        // example, a duration of 3 with 3 points gives 1 second per move, with a pause after each but the last.
        float segmentTime = duration / pathPoints.Length;

        for (int i = 0; i < pathPoints.Length - 1; i++)
        {
            seq.Append(
                target.transform.DOMove(pathPoints[i].position, segmentTime)
                      .SetEase(Ease.OutCubic)
            );
            seq.AppendInterval(stopDuration);
        }

        // --- Final move ---
        seq.Append(
            target.transform.DOMove(pathPoints[pathPoints.Length - 1].position, segmentTime)
                  .SetEase(Ease.OutCubic)
        );

        seq.OnComplete(() => {

        });
    }

}
