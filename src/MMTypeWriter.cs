/*
 * Reveals a message in txtMessage one character at a time. SetMessage starts the reveal,
 * ShowMessage adds one character on each timer tick, and TouchSkip shows the whole text at once.
 * Both ShowMessage and TouchSkip stop the timer and raise OnTypeWriter_Finished.
 */
using UnityEngine;
using UnityEngine.UI;

public class MMTypeWriter : MonoBehaviour
{
	public delegate void ITypeWriter_Finished();
	public event ITypeWriter_Finished OnTypeWriter_Finished;

	public Text txtMessage;

	string message = "";
	int indexTypeWriter = 0;

    // Use this for initialization
    void Awake()
	{
	}

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

	public void SetMessage(string _message)
	{
		message = _message;

		indexTypeWriter = 0;

		txtMessage.text = "";

        // Cancels any reveal still running, so a new message does not interleave with the old one.
        CancelInvoke("ShowMessage");
        // The first character appears after 0.2 seconds, then one more every 0.01 seconds. The
        // actual rate is limited by the frame rate.
        InvokeRepeating("ShowMessage", 0.2f, 0.01f);
	}


	public void ShowMessage()
	{
		// The finished event fires on the tick after the last character appears. An empty message
		// finishes on the first tick.
		if(indexTypeWriter < message.Length)
		{
			indexTypeWriter++;

			txtMessage.text = message.Substring(0, indexTypeWriter);
		}
		else
		{
			CancelInvoke("ShowMessage");

			if(OnTypeWriter_Finished != null)
			{
				OnTypeWriter_Finished();
			}
		}
	}
		

	public void TouchSkip()
	{
        txtMessage.text = "" + message;

        CancelInvoke("ShowMessage");

        if (OnTypeWriter_Finished != null)
        {
            OnTypeWriter_Finished();
        }
    }

}
