/*
 * Persistent rate prompt that starts hidden. ShowRate5 shows it only while the stored rate5 flag
 * is 0. TouchRate5 opens the store page and sets the flag to 1, so the prompt stays hidden in
 * later sessions because PlayerPrefs persists.
 */
using UnityEngine;

public class Rate5Popup : MonoBehaviour
{
    public const string RATE5 = "rate5";

    private static Rate5Popup instance;

    public static Rate5Popup Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // The first instance wins: later copies destroy themselves. Every copy still hides itself
        // on the line after.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;

            DontDestroyOnLoad(gameObject);
        }

        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void Ok()
    {
        gameObject.SetActive(false);
    }
        
    public int GetRate5()
    {
        return PlayerPrefs.GetInt(RATE5, 0);
    }

    public void SetRate5()
    {
        PlayerPrefs.SetInt (RATE5, 1);
    }

    public void ShowRate5()
    {
        if(GetRate5() == 0)
        {
            gameObject.SetActive(true);
        }
    }

    public void TouchRate5()
    {
        Application.OpenURL("market://details?id=" + "com.example.game");

        SetRate5();
    }

}
