/*
 * Start fills a dictionary with two entries and prints one message, and imageRead sets a UI image
 * to a sprite loaded from Resources.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ArrayClass
{
    public string msg;
    public string user_name;

}
public class arraypush : MonoBehaviour
{

    Dictionary<string, ArrayClass> arraypushdeatils = new Dictionary<string, ArrayClass>();

    void Start()
    {
        for (var i = 0; i < 2; i++)
        {
            ArrayClass dataadd = new ArrayClass();
            dataadd.msg = i.ToString() + " msg";
            dataadd.user_name = i.ToString() + " User";
            // Keys are user_name, so "0 User" and "1 User"; Add throws on a duplicate key.
            arraypushdeatils.Add(dataadd.user_name, dataadd);
        }

        // Rebuilds each key from the index and prints only for "1 User", so it logs "1 msg".
        for (var i = 0; i < arraypushdeatils.Count; i++)
        {
            string firstkeystr = i.ToString() + " User";
            if (firstkeystr == "1 User")
            {
                print(arraypushdeatils[firstkeystr].msg);
            }
        }
    }

    void Update()
    {

    }

    public UnityEngine.UI.Image uiImage;
    public void imageRead()
    {
        string imageName = "_0000_BONUS-copy-3";
        // Resources.Load returns null when no sprite exists at ICON/ plus the name inside a
        // Resources folder.
        Sprite newSprite = Resources.Load<Sprite>("ICON/"+imageName);

        if (newSprite != null)
        {
            uiImage.sprite = newSprite;
        }
        else
        {
            Debug.LogError("Image not found!");
        }
    }
}
