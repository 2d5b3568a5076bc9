/*
 * Captures one full-screen frame into a texture by running a coroutine on a temporary host
 * GameObject, which is destroyed once the pixels are read. Callers poll isFinished before using
 * texture or SaveToFile, and own the texture until Dispose.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class ScreenCapture
{
    private class CaptureBehaviour : MonoBehaviour
    {
    }

    private MonoBehaviour behaviour;

    public ScreenCapture()
    {
        behaviour = new GameObject("Capture Behaviour").AddComponent<CaptureBehaviour>();
        behaviour.StartCoroutine(CaptureRoutine());
        isFinished = false;
	}

    public bool isFinished { get; private set; }
    public Texture2D texture { get; private set; }

    public string SaveToFile(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName + ".png";
        byte[] buf = texture.EncodeToPNG();
        File.WriteAllBytes(path, buf);
        buf = null;
        return path;
    }

    public void Dispose()
    {
        GameObject.Destroy(texture);
	}

    IEnumerator CaptureRoutine()
    {
        // Pixels can only be read once rendering is complete, so the capture waits for the end of
        // the frame.
        yield return new WaitForEndOfFrame();
        texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0f, 0f, Screen.width, Screen.height), 0, 0);
        texture.Apply();
		GameObject.Destroy(behaviour.gameObject);
        isFinished = true;
	}
}
