using UnityEngine;
using UnityEngine.UI;

public class ButtonActiveSkillEffect : MonoBehaviour
{
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // Called when the glow effect on the active skill button finishes
    public void FinishedActiveSkillEffect(){
        // Deactivating lets the button switch the glow back on later.
        this.gameObject.SetActive (false);
    }
}
