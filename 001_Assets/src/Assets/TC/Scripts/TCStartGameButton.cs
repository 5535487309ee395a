/*
 * Forwards to TCSceneGame.DoStartGame on the object named "Canvas", and does nothing if that
 * object or component is missing.
 */
using UnityEngine;

public class TCStartGameButton : MonoBehaviour {
    public void DoStartGame()
    {
        GameObject obj = GameObject.Find("Canvas");
        if (obj != null)
        {
            TCSceneGame scene_game = obj.GetComponent<TCSceneGame>();
            if (scene_game != null)
            {
                scene_game.DoStartGame();
            }
        }
    }
}
