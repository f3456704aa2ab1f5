using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Writes a download straight to a file, in chunks that use a preallocated 4 KB buffer.
/// </summary>
public class CustomAssetBundleDownloadHandler : DownloadHandlerScript
{

	string _targetFilePath;

	System.IO.Stream _fileStream;


	public CustomAssetBundleDownloadHandler(string targetFilePath):base(new byte[1024 * 4])
	{
		_targetFilePath = targetFilePath;
	}


	protected override bool ReceiveData(byte[] data, int dataLength)
	{
		// The file is opened (and an older one emptied) on the first chunk, so a download that
		// delivers no data creates no file.
		if (_fileStream == null)
		{
			_fileStream = System.IO.File.Create(_targetFilePath);
		}

		_fileStream.Write(data, 0, dataLength);
		// Returning true lets the download continue.
		return true;
	}

	protected override void CompleteContent()
	{
		if (_fileStream != null)
		{
			_fileStream.Close();
		}
	}
}


public class MMLoadAssetBundle : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
