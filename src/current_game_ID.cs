/*
 * A MonoBehaviour component whose Start and Update contain no statements.
 */
using UnityEngine;

public class current_game_ID : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
