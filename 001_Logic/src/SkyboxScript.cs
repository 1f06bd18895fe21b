/*
 * Keeps the skybox object centred on whichever camera is in use, with world-aligned rotation, so
 * the sky never shifts relative to the view.
 */
using UnityEngine;

public class SkyboxScript : MonoBehaviour
{
    private Camera cam;

    private void Start()
    {
        // Without a stage, the main camera is cached once; with a stage, LateUpdate chooses the
        // camera each frame from the stage state.
        if (!StageScript.HasInstance)
        {
            cam = Camera.main;
        }
    }

    private void LateUpdate()
    {
        if (cam != null)
        {
            transform.position = cam.transform.position;
        }
        else if (StageScript.HasInstance)
        {
            // During the boss intro and while treasure is opening, the main camera is followed
            // instead of the player's camera object.
            if (StageScript.Instance.State == StageScript.StageState.BossAppearing ||
                    StageScript.Instance.State == StageScript.StageState.OpeningTreasure)
            {
                transform.position = Camera.main.transform.position;
            }
            else if (StageScript.Instance.PlayerMove.cameraObject != null)
            {
                transform.position = StageScript.Instance.PlayerMove.cameraObject.transform.position;
            }
        }

        transform.rotation = Quaternion.identity;
    }
}
