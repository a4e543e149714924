/*
 * Logs the data path plus "/Scripts" at start. Then, on every frame, it opens LogTrace.text under
 * the data path in append mode, writes a timestamped "welcome" line and a "shsh" line, and closes
 * the file.
 */
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

    public class example : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            Debug.Log("path---->" + Application.dataPath + "/Scripts");
        }

        // Update is called once per frame
        void Update()
        {
            StreamWriter sw = new StreamWriter(Application.dataPath + "/LogTrace.text", true);

            sw.WriteLine("[" + System.DateTime.Now.ToString() + "]" + "welcome");
            sw.WriteLine("shsh");
            sw.Close();

        }
    }
