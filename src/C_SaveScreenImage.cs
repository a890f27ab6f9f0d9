/*
 * Each left mouse press starts a coroutine that yields once, then saves a JPG screenshot under
 * persistentDataPath/image, named by local time to the millisecond and by frame count.
 */
using UnityEngine;
using System.Collections;

public class C_SaveScreenImage : MonoBehaviour
{

    public Texture2D texture;

    // Use this for initialization
    void Start()
    {
        texture = new Texture2D(Screen.width, Screen.height);
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            StartCoroutine(I_mmm());

        }
    }

    IEnumerator I_mmm()
    {
        yield return new WaitForSeconds(0);
        ScreenCapture.CaptureScreenshot(string.Format("{0}/image/ss_{1}_{2}.jpg", Application.persistentDataPath, System.DateTime.Now.ToString("yyyy.MM.dd-HH.mm.ss.fff"), Time.frameCount));
    }
}
