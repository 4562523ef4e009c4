/*
 * Caches a downloaded image under the persistent data path. A cached file counts as present only
 * above 100 bytes, and then its path goes straight to the callback. Otherwise the URL is fetched
 * with UniRx, the bytes overwrite the file, and the callback gets the same path.
 */
using UnityEngine;
using UniRx;
using System;
using System.IO;

public class ImagebufferManager : Singleton<ImagebufferManager>
{
	protected ImagebufferManager() {}

	void Start()
	{

	}

	void Update()
	{

	}
    
    public void GetImage(Action<string> callBack, string url, string filename)
    {
        string filePath = Application.persistentDataPath + "/" + filename;
        FileInfo fileInfo = new FileInfo(filePath);
        bool isImg = false;
        if (fileInfo.Exists)
        {
            // A file of 100 bytes or less is treated as missing and downloaded again.
            if(fileInfo.Length > 100) isImg = true;
            else isImg = false;
        }
        else
        {
            isImg = false;
        }

        if (isImg)
        {
            callBack(filePath);
        }
        else
        {
            ObservableWWW.GetWWW(url).Subscribe(www =>
            {
                using (BinaryWriter writer = new BinaryWriter(new FileStream(filePath, FileMode.Create)))
                {
                    writer.Write(www.bytes);
                    writer.Flush();
                }

                callBack(filePath);

            });
        }
    }
}
