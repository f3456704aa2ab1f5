using UnityEngine;
using UnityEngine.UI;

public class MonsterOut : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Destroys the whole GameObject and its children at the end of the frame.
    /// </summary>
    public void DestroyMonsterOut()
    {
        Destroy(this.gameObject);
    }

}
