using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{

    /// <summary>
    /// Public so other components can read and write the score.
    /// </summary>
    public float currentScore;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
