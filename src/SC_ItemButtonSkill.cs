using UnityEngine;
using UnityEngine.UI;

public class SC_ItemButtonSkill : MonoBehaviour
{

    public GameObject activeObj;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Shows or hides activeObj to mark the skill button as active.
    /// </summary>
    public void SetSkillActive(bool isActive)
    {
        activeObj.SetActive(isActive);
    }
}
